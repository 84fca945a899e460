/*
 * Data-type tag with a single member, RoleDate, which is equal to zero.
 */
namespace EVBEZA
{
	public enum EnmDataType
	{
		RoleDate = 0,
	}
}
