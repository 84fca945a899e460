/// <summary>
/// Kinds of tip, with NORMAL at zero, so an unset value defaults to it.
/// </summary>
public enum TipsType
{
	NORMAL = 0,
	HEAL = 1,
	CRIT = 2,
	Self = 3,
}
