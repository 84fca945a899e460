/// <summary>
/// 角色系统接口
/// </summary>
public interface IRolesys
{
    void ConstructCurAttribute();
}
