/*
 * Plain data records that the client fills from the game server or sends back to it, with only a
 * few copy and init helpers. Shown payloads are mapped by field name with LitJson's JsonMapper,
 * including nested types such as CompetitionRanking. Public field names and types must therefore
 * match the JSON keys exactly, and a type needs a public parameterless constructor to be built
 * from JSON. Battle samples nest AnimatorData and ItemData inside RecordData, and CSRecordData
 * gathers them into a list. Many records reuse AwardInfo, roleInfo, itemInfo and
 * CompetitionRanking as building blocks.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using EVBEZA;
using JALTEVIO.Framework;
/// <summary>
/// 玩家基本信息数据结构
/// </summary>

public class playerBaseInfo
{
    public ulong id;                                //玩家Id
    public string name;                             //玩家名字
    public string diamond;                          //玩家钻石数量
    public string gold;                             //玩家金币数量
    public string cur_role;                         //玩家当前使用角色id
    /// <summary>
    /// Unlike gold and diamond above, which are strings, these two are numeric, so JSON for this
    /// record must carry them as numbers.
    /// </summary>
    public uint zuanshi;
	public uint yuanbao;
}
public class PlayerBaseInfo_Client
{
    public ulong id;                             // 用户ID, 仅用作与本地玩家的匹配, 不与服务器通信,客户端主动生成
    public Vector3 position;                     // 位置
	public string name;							 //名字
    public byte   roleType;                      // 角色类型
    public RoleAttribute m_roleAttr;               //角色属性

    /// <summary>
    /// The parameter order (position, role type, id, attribute, name) differs from the field order,
    /// so callers must pass the id third.
    /// </summary>
    public PlayerBaseInfo_Client(Vector3 position,byte RoleType,ulong id,RoleAttribute attr,string name)
    {
        this.position = position;
        this.roleType = RoleType;
        this.id = id;
        this.m_roleAttr = attr;
		this.name = name;
    }
}
/// <summary>
/// 战场玩家的数据结构
/// </summary>
public class playerPvpInfo
{
    public ulong id;
    public string name;
    public roleInfo cur_role;
    public itemInfo cur_weapon;
    public int campId;
    /// <summary>
    /// A record built from JSON that lacks this key keeps the list null rather than empty, so
    /// readers should check for null before iterating.
    /// </summary>
    public List<int> fashion_list;   
}
/// <summary>
/// 战斗结束后发送给服务器的数据结构
/// </summary>
public class CSRecordData
{
    public ulong user_id;
    public int room_id;
    public double m_outTimeStamp;
    public List<RecordData> OperData;
}
/// <summary>
/// 战斗过程数据结构
/// </summary>

public class RecordData
{
    public AnimatorData m_animatorData;
    public ItemData m_Itemdata;
    /// <summary>
    /// Facing direction, position and move direction are stored as one double per axis, each a
    /// plain JSON number; rebuild vectors the way Position.ToVector3 does.
    /// </summary>
    public double m_Dirx;
    public double m_Diry;
    public double m_Dirz;
    public double m_Posx;
    public double m_Posy;
    public double m_Posz;
    public double m_MoveDirx;
    public double m_MoveDiry;
    public double m_MoveDirz;
    public double m_fTimesStamp;
}
/// <summary>
/// 动画数据
/// </summary>
public class AnimatorData
{
    public int Speed;
    public int AtkType;
    public int Die;
}
/// <summary>
/// 物品数据结构
/// </summary>
public class ItemData
{
    public int m_ItemType;
    public double m_Dirx;
    public double m_Diry;
    public double m_Dirz;
    public double m_Posx;
    public double m_Posy;
    public double m_Posz;
    /// <summary>
    /// Copies all seven value fields one by one, so the new record can change without touching the
    /// source; the empty constructor below lets JSON mapping create instances.
    /// </summary>
    public ItemData(ItemData item)
    {
        m_ItemType = item.m_ItemType;
        m_Dirx = item.m_Dirx;
        m_Diry = item.m_Diry;
        m_Dirz = item.m_Dirz;
        m_Posx = item.m_Posx;
        m_Posy = item.m_Posy;
        m_Posz = item.m_Posz;
    }
    public ItemData()
    {

    }
}
/// <summary>
/// 角色基本信息结构
/// </summary>
public class roleInfo
{
    public int id;
    public uint level;
    
}
public class Position
{
    public double x;
    public double y;
    public double z;
    /// <summary>
    /// Each double is narrowed to float, so precision beyond about seven significant digits is
    /// lost; for example, x = 1.23456789 becomes roughly 1.234568f.
    /// </summary>
    public Vector3 ToVector3()
    {
        return new Vector3((float)x,(float)y,(float)z);
    }
}
public class itemInfo
{
    public uint id;
    public uint level;
}
/// <summary>
/// 排行榜 单个
/// </summary>
public class AwardInfo
{
    public int m_awardType;
    public int m_awardNum;
}
/// <summary>
/// 排行榜 单个
/// </summary>
public class RankingAwardInfo
{
    public int m_rangking;
    public List<AwardInfo> m_awardList;
}
/// <summary>
/// 房间类型
/// </summary>
public class RoomInfo
{
    public GAMETYPE m_gameType;
    public int m_roomId;
    public string m_roomTitle;
    public string m_room_icon;
    public string m_room_desc;
    public string m_room_desc_add;
    public int m_numOfMatch;
    public int m_room_price;
    public List<RankingAwardInfo> m_rangkingawardList;
}
/// <summary>
/// 排行榜信息
/// </summary>
public class Rankinfo
{
	public int ranking;
	public ulong uid;
	public string userName;
	public int score;
    /// <summary>
    /// Overwrites all four fields in one call, so a single instance can be refilled in place.
    /// </summary>
    public void Init(int _ranking, ulong _uid, string _username, int _score)
    {
        ranking = _ranking;
        uid = _uid;
        userName = _username;
        score = _score;
    }
}
public class RoomResultInfo
{
	public ulong uid;
	public int ranking;
	public string userName;
	public int killNum;
	public int helpKillNum;
	public int dieNum;
	public int score;
}
public class RankingRoomResultInfo
{
    public ulong uid;
    public int headIconId;
    public CompetitionRanking rankinfo;
	public string name;
	public int killNum;
	public int helpKillNum;
	public int dieNum;
	public int score;
    public List<int> skillList;
}
public class RobotInfo
{
    public ulong uid;
    public int aiId;
    public string name;
    public string headIconUrl;
    public roleInfo curRoleInfo;
    public List<itemInfo> battleItemInfoList;
    public int campId;
    public List<int> fashion_list;
}
public class ExChangeItemInfo
{
	public int Id;
	public string name;
	public string IconPath;
	/// <summary>
	/// price and status arrive as strings, not numbers, so callers must parse them before doing
	/// arithmetic.
	/// </summary>
	public string price;
	public string status;
}
public class ExChangeItemRemainInfo
{
	public int Id;
	/// <summary>
	/// Stock and the daily maximum are strings, while the remaining count is an int, so JSON must
	/// send RemainValueOfDay as a number.
	/// </summary>
	public string Stock;
	public string MaxValueOfDay;
	public int RemainValueOfDay;
}
public class ShopItemInfo
{
	public int Id;
	public string name;
	public string IconPath;
	public bool is_show;
	public string price;
	public string status;
	public bool ifShuangbei;
	public double donateNum;
	public float shopItemType;
}
public class mailInfo
{
	public int MailId;
	public int mailType;
	public string Title;
	public string ShortDesc;
	public string Content;
	public string DeadLineTime;

    public List<AwardInfo> AwardList;
}
public class ActivityInfo
{
	public string ActivityId;
	public string IfPopUpWindow;
	public string IfShowInMainMenu;
	public string name;
	public string begin_time;
	public string end_time;
	public List<AwardInfo> award;
}
public class PlayerHpInfo
{
	public ulong user_id;
	public int user_hp;

}
public class TalentInfo
{
	public int TalentId;
	public bool IfUnlock;
	public bool IfEquipe;
	public int pieceNum;
}
public class RoleTalentInfo
{
	public int RoleId;
	public int RoleLevel;
	public int TalenPoint;
	public List<TalentInfo> TalentList;

}
public class CsTaskInfo
{
	public int taskId;
	public int totalSchedule;
	public int curSchedule;
	public int taskStatus;
}
public class CsActiveBoxInfo
{
	public int boxId;
	public int boxStatus;
}
public class CsFriendBaseInfo
{
	public int uid;
	public int headIconId;
	public string name;
	public string LastLogin;
    public CompetitionRanking rankinfo;
    /// <summary>
    /// Builds the local player's own entry from datacenter role data, fetching it once per field;
    /// UID is narrowed to int to fit uid, and LastLogin gets the fixed display text 在线 (online)
    /// instead of a login time.
    /// </summary>
    public void InitSelfCsFriendInfo()
    {
        uid = (int)GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
        headIconId = GameKernel.Get<IDatacenter>().GetTheRoleData().headIconId;
        name = GameKernel.Get<IDatacenter>().GetTheRoleData().m_strName;
        LastLogin = "在线";
        rankinfo = GameKernel.Get<IDatacenter>().GetTheRoleData().m_CompetitionRanking;
    }
}
public class CsFriendChatInfo
{
	public int uid;
	public int headIconId;
    public CompetitionRanking rankinfo;
	public string name;
	public int if_login;
	public List<CsP2PMsgInfo> chatMsgList;
}
public class CsP2PMsgInfo
{
	public int uid;
	public string msgInfo;
}
public class CompetitionRanking
{
    public int rankingType;
    public int rankinglevel;
    /// <summary>
    /// Builds a rank in code; the empty constructor below lets JsonMapper create instances when the
    /// ranking notification carries a CompetitionRanking.
    /// </summary>
    public CompetitionRanking(int k_type, int k_level)
    {
        rankingType = k_type;
        rankinglevel = k_level;
    }
    public CompetitionRanking()
    {
    }
}
public class CSFashionInfo
{
	public int fashionId;
	public int fashionStatus;
	public int LastTime;
	
}
public class CSAnteInfo
{
	public int anteType;
	public int anteValue;
	
}
public class WeixinAdInfo
{
	public string id;
	public string IconUrl;
	public string Name;
	public string Desc;
	/// <summary>
	/// Award_1 through Award_15 are separate ints; WeixinAdTaskInfo repeats them and adds a
	/// matching AwardStatus_ field for each, plus cur_scedule and ifInReview.
	/// </summary>
	public int Award_1;
	public int Award_3;
	public int Award_7;
	public int Award_15;
}
public class WeixinAdTaskInfo
{
	public string id;
	public string IconUrl;
	public string Name;
	public string Desc;
	public int Award_1;
	public int Award_3;
	public int Award_7;
	public int Award_15;
	public int AwardStatus_1;
	public int AwardStatus_3;
	public int AwardStatus_7;
	public int AwardStatus_15;
	public int cur_scedule;
	public bool ifInReview;
}
