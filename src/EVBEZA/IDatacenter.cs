using UnityEngine;
using EVBEZA;
using XX_cont;

namespace EVBEZA
{
	public interface IDatacenter
	{
		roleData GetTheRoleData();
		void BuildSelfAttribute();
		RoleAttribute BuildAttribute(roleInfo mInfo, itemInfo itemInfo ,bool isRobot);
		
		RoleAttribute BuildAttribute(roleInfo mInfo, System.Collections.Generic.List<itemInfo> battleItemInfoList);
		RoleAttribute BuildAttribute(roleInfo mInfo);

		uint GetBattleItemLevel(uint id);
	}
}
