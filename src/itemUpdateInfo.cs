/// <summary>
/// 道具升级界面一行的数据：道具id、锁定/可升级/满级状态、等级、名称、图标、当前与下一级描述、价格
/// </summary>
public class itemUpdateInfo
{
    public uint BattleItemId;
    /// <summary>
    /// Not a flag but a status: Lock shows ItemUpdateElement's unlock button, and Max shows its max
    /// mark and hides the price.
    /// </summary>
    public ItemUpdateStatus IfLocked;
    public uint level;
    public string name;
    public string iconPath;
    public string CurLvDescLabel;
    public string NextLevelLabel;
    public int Priice;
}
