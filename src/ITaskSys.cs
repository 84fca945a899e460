/// <summary>
/// Task contract: claiming task or box awards by id, and Tiaozhuan by jumpType.
/// </summary>
public interface ITaskSys
{
    void GetTaskAward(int TaskId);
    void GetBoxAward(int BoxId);
    void Tiaozhuan(int jumpType);
}
