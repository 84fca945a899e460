/*
 * Plain data classes with public fields that hold server message payloads, named after request
 * replies (REQ_) and pushed notices (NOTIFY_). MailSystem maps a reply's data object onto
 * CsREQ_MAIL_LIST and CsREQ_READ_MAIL with LitJson's JsonMapper, which pairs JSON keys with public
 * fields by name. For that reason each field keeps its key's exact spelling, and renaming a field
 * breaks the mapping. The only behaviour in these classes is CsNOTIFY_END_MATCH.Init, which copies
 * its arguments into fields.
 */
using System.Collections.Generic;
using XXBDT;
/// <summary>
/// Login reply holding the player's base data, items, roles and current role, talents, head icon,
/// ranking and fashion list in one object.
/// </summary>
public class CsLoginBack
{
public playerBaseInfo playerBaseInfo;
public List<itemInfo> item_list;
public List<roleInfo> role_list;
public roleInfo cur_role;
/// <summary>
/// Both flags arrive as JSON booleans, not numbers.
/// </summary>
public bool if_new_comer;
public bool if_bind_wx;
public List<RoleTalentInfo> role_talent_list;
public int head_icon_id;
public CompetitionRanking rankinfo;
public List<CSFashionInfo> fashion_list;
}

public class CsREQ_ROOM_INFOBack
{
public List<RoomInfo> room_info_List;
public string room_rule;
}

public class CsNOTIFY_ENTER_RANDOM_MATCH
{
/// <summary>
/// Room IDs are ulong here but int in the ranking and chiji classes, so each field's type must fit
/// the values its own message carries.
/// </summary>
public ulong room_id;
public List<RobotInfo> robot_list;
public int scene_id;
}

public class CsREQ_ENTER_RANDOM_MATCH_READY
{
public int time_to_start;
/// <summary>
/// Each entry pairs a player's PvP data with a PosDouble position and an in-room flag.
/// </summary>
public List<PvpPlayerInfo> list;
}

public class CsNOTIFY_OTHER_ENTER_RANDOM_MATCH
{
public playerPvpInfo playerPvPInfo;
public Position position;
}

public class CsNOTIFY_END_MATCH
{
public List<RoomResultInfo> result_list;
public int match_ranking;
public int match_score;
public int match_result;
public List<AwardInfo> awardList;

/// <summary>
/// Stores the given lists by reference, not as copies, so later changes the caller makes to them
/// show through these fields.
/// </summary>
public void Init(List<RoomResultInfo> _result_list, int _match_ranking, int _match_score, int _match_result, List<AwardInfo> _awardList)
{
    this.result_list = _result_list;
    this.match_ranking = _match_ranking;
    this.match_score = _match_score;
    this.match_result = _match_result;
    this.awardList = _awardList;
}
}

public class CsNOTIFY_OTHERS_OPERATIONS
{
public ulong user_id;
/// <summary>
/// The only double timestamp among these payloads.
/// </summary>
public double m_outTimeStamp;
public List<RecordData> OperData;
}

public class CsNOTIFY_DAMAGE_IN_ROOM
{
/// <summary>
/// Caster and target are user IDs of the same ulong type used elsewhere in this file.
/// </summary>
public ulong caster_id;
public ulong target_id;
public int hp_damage;
/// <summary>
/// Each effect flag is separate, so one damage notice can report several effects at once.
/// </summary>
public bool if_crit;
public bool if_burn;
public bool if_ice;
public bool if_blind;
public bool if_stun;
public bool if_confuse;
public bool if_fly_back;
public int target_current_hp;
public int caster_bullet_num;
}

public class CsNOTIFY_DIE_IN_ROOM
{
public ulong user_id;
public ulong kill_id;
public bool if_only_die;
/// <summary>
/// Helper IDs are int, while user_id and kill_id are ulong.
/// </summary>
public List<int> help_kill_id_list;
}

public class CsNOTIFY_REBORN_IN_ROOM
{
public ulong user_id;
public Position position;
}

public class CsNOTIFY_BUILD_BATTLE_ITEM
{
public int item_id;
public Position position;
/// <summary>
/// The key is the single letter i, so the field keeps that name.
/// </summary>
public int i;
}

public class CsREQ_PICK_BATTLE_ITEM
{
public ulong user_id;
public int item_type;
}

public class CsNOTIFY_ADD_BUFF
{
public ulong user_id;
public int buff_id;
public int buff_level;
}

public class CsNOTIFY_SCORE_CHANGE
{
public List<Rankinfo> ranking_list;
public Rankinfo self_ranking;
public int self_killNum;
public int self_helpKillNum;
public int self_dieNum;
}

public class CsNOTIFY_CHANGE_ATTR
{
public ulong user_id;
/// <summary>
/// The attribute is chosen by an int code, and its value always arrives as a string whatever the
/// attribute.
/// </summary>
public int attr_name;
public string attr_value;
}

public class CsREQ_EXCHANGE_LIST
{
public List<ExChangeItemInfo> exchange_info_list;
}

public class CsREQ_EXCHANGE_REMAIN_INFO
{
public ExChangeItemRemainInfo exchange_remain_info;
}

public class CsREQ_SHOP_ITEM_LIST
{
public List<ShopItemInfo> shop_info_list;
}

public class CsREQ_MAIL_LIST
{
public List<mailInfo> mail_list;
}

public class CsREQ_BUY_SHOP_ITEM
{
/// <summary>
/// Order parameters returned by the purchase request, kept under the payload's own key names;
/// timestamp is the only non-string field.
/// </summary>
public string appid;
public string partnerid;
public string prepayid;
public string package;
public string noncestr;
public int timestamp;
public string sign;
}

public class CsREQ_ACT_LIST
{
public List<ActivityInfo> activity_list;
}

public class CsREQ_SEVEN_DAY_INFO
{
public List<AwardInfo> award_list;
public int whichDay;
public bool today_login;
}

public class CsREQ_ZHUANPAN_INFO
{
/// <summary>
/// Here the awards are plain strings, while CsREQ_ZHUANPAN_AWARD returns AwardInfo objects.
/// </summary>
public int zhuanpan_type;
public int free_num;
public int zhuanpan_price;
public List<string> award_info_list;
}

public class CsREQ_ZHUANPAN_AWARD
{
public List<AwardInfo> award;
public int free_num;
/// <summary>
/// Returned together with the award and the updated free count and price.
/// </summary>
public int index;
public int zhuanpan_price;
}

public class CsREQ_READ_MAIL
{
public List<AwardInfo> award_list;
}

public class CsNOTIFY_OTHERS_Add_Skill
{
public ulong user_id;
public int room_id;
public int skill_id;
}

public class CsREQ_UPDATE_HP
{
public List<PlayerHpInfo> player_hp_list;
}

public class CsREQ_jiujijin
{
public List<AwardInfo> award_list;
}

public class CsREQ_SEND_COMMON_MSG
{
/// <summary>
/// A reply can carry two chat messages plus the horn count.
/// </summary>
public CSCommonMsg chat_msg1;
public CSCommonMsg chat_msg2;
public int horn_num;
}

/// <summary>
/// Unlike its neighbours, this class name has no Cs prefix.
/// </summary>
public class NOTIFY_COMMON_MSG
{
public CSCommonMsg chat_msg;
public bool if_top;
public bool if_system;
}

public class CsREQ_UPDATE_ROLE
{
public RoleTalentInfo role_talent_info;
}

public class CsREQ_UNLOCK_TALENT
{
public List<RoleTalentInfo> role_talent_list;
}

public class CsREQ_CHANGE_TALENT
{
public RoleTalentInfo role_talent_info;
}

public class CsREQ_TASK_LIST
{
public List<CsTaskInfo> task_list;
public int cur_active_point;
/// <summary>
/// Holds the task list, the current active points and the active-box states in one reply.
/// </summary>
public List<CsActiveBoxInfo> active_box_list;
}

public class CsREQ_TASK_AWARD
{
public List<AwardInfo> award_list;
}

public class CsREQ_ACTIVEBOX_AWARD
{
public List<AwardInfo> award_list;
}

public class CsREQ_RES_POINT
{
/// <summary>
/// A list of int codes, one per entry.
/// </summary>
public List<int> red_list;
}

public class CsREQ_LOTTERY_INFO
{
public int free_coin_time;
public int free_diamond_time;
public int next_prize_coin_num;
/// <summary>
/// The lottery result repeats these four fields alongside award_list.
/// </summary>
public int next_diamond_coin_num;
}

public class CsREQ_MAKE_LOTTERY
{
public List<AwardInfo> award_list;
public int free_coin_time;
public int free_diamond_time;
public int next_prize_coin_num;
public int next_diamond_coin_num;
}

public class CsREQ_CDK_AWARD
{
public List<AwardInfo> award_list;
}

public class CsREQ_CHANGE_NAME_INFO
{
public bool if_free;
public int cost_diamond;
}

public class CsREQ_CHANGE_HEAD_ICON_INFO
{
public int cur_headicon;
public List<int> owned_headicon_list;
public List<int> unlocked_headicon_list;
}

public class CsREQ_FRIEND_LIST
{
public List<CsFriendBaseInfo> friend_info_list;
}

/// <summary>
/// The class name keeps the spelling FRIEDN.
/// </summary>
public class CsREQ_FRIEDN_INFO
{
public CsFriendBaseInfo friend_info;
public int role_id;
public List<int> skill_list;
}

public class CsREQ_CHAT_INFO_LIST
{
public List<CsFriendChatInfo> friend_chat_info_list;
}

public class CsREQ_SEND_CHAT_MSG
{
public CsP2PMsgInfo msginfo;
}

public class CsNOTIFY_NEW_CHAT_MSG
{
public CsP2PMsgInfo msginfo;
}

public class CsREQ_SERCHFRIEND_BY_ID
{
public CsFriendBaseInfo friend_info;
}

public class CsNOTIFY_NEW_FRIEND_APPLY
{
public CsFriendBaseInfo friend_info;
}

public class CsREQ_RECOMMEND_FRIEND
{
public List<CsFriendBaseInfo> friend_info_list;
}

public class CsNOTIFY_ADD_FRIEND
{
public CsFriendBaseInfo friend_info;
}

public class CsREQ_FRIEND_APPLY_LIST
{
public List<CsFriendBaseInfo> friend_info_list;
}

public class CsREQ_BUILD_NEW_TEAM
{
public int team_id;
/// <summary>
/// Recommended members and friends arrive as two separate lists.
/// </summary>
public List<CsFriendBaseInfo> tuijian_team_member_list;
public List<CsFriendBaseInfo> friend_team_list;
}

public class CsNOTIFY_DELETE_FRIEND
{
public int friend_id;
}

public class CsNOTIFY_TEAM_INVITE
{
public CsFriendBaseInfo inviter_info;
public int team_id;
public string team_target;
}

public class CsREQ_JOIN_TEAM
{
public int team_leader_id;
public List<CsFriendBaseInfo> tuijian_team_member_list;
public List<CsFriendBaseInfo> friend_team_list;
/// <summary>
/// Same two lists as for a new team, plus the current members and the leader's ID.
/// </summary>
public List<CsFriendBaseInfo> team_member_list;
}

public class CsREQ_REFRESH_TUIJIAN_TEAM_MEMBER
{
public List<CsFriendBaseInfo> tuijian_team_member_list;
}

public class CsNOTIFY_REFUSE_TEAM_INVITE
{
public string refuse_name;
}

public class CsNOTIFY_NEW_TEAM_MEMBER
{
public CsFriendBaseInfo new_team_member;
}

public class CsNOTIFY_TEAM_MEMBER_LEAVE
{
public int user_id;
}

public class CsNOTIFY_NEW_TEAM_LEADER
{
public int team_new_leader_id;
}

public class CsNOTIFY_RANKING_CHANGE
{
public CompetitionRanking new_rankinfo;
}

public class CsREQ_RANKING_AWARD_INFO
{
public List<AwardInfo> award_list;
public int cur_schedule;
}

public class CsNOTIFY_ENTER_RANKING_GAME_ROOM
{
public int room_id;
public List<RobotInfo> robot_list;
public int scene_id;
/// <summary>
/// camelCase, unlike the snake_case fields around it, because the key is spelled that way.
/// </summary>
public int campId;
}

public class CsNOTIFY_RANKING_GAME_SCORE_CHANGE
{
public List<Rankinfo> ranking_list;
public Rankinfo self_ranking;
public int self_killNum;
public int self_helpKillNum;
public int self_dieNum;
public int camp1_score;
/// <summary>
/// Extends the normal score-change fields with both camps' scores.
/// </summary>
public int camp2_score;
}

public class CsNOTIFY_RANKING_GAME_OVER
{
public int camp1_score;
public int camp2_score;
/// <summary>
/// Each camp's results come in its own list.
/// </summary>
public List<RankingRoomResultInfo> camp1_result_list;
public List<RankingRoomResultInfo> camp2_result_list;
}

public class CsREQ_TOWER_BATTLE_INFO
{
public int free_num;
public int diamond_cost;
public int coin_got_max;
}

public class CsREQ_TOWER_BATTLE_END
{
public List<AwardInfo> award_list;
}

public class CsREQ_CHIJI_INFO
{
public List<AwardInfo> chiji_award;
public int chiji_game_status;
public int chiji_wait_time;
/// <summary>
/// Game status and wait time are ints; queue membership is a boolean.
/// </summary>
public bool if_in_chiji_queue;
public int coin_got_max;
public List<int> item_list;
}

public class CsREQ_ENTER_PRE_CHIJI
{
public int room_id;
}

public class CsNOTIFY_ENTER_PRE_CHIJI
{
public int room_id;
}

public class CsNOTIFY_ENTER_CHIJI
{
public int room_id;
}

public class CsREQ_CHIJI_BATTLE_INFO
{
public int plan_id;
public int person_num;
/// <summary>
/// The only float field in these payloads.
/// </summary>
public float time_to_end;
}

public class CsREQ_CHIJI_BATTLE_AWARD
{
public int kill_num;
public int gold_num;
public int ranking;
}

public class CsNOTIFY_CHIJI_PERSON_DIE
{
public string killer_name;
public string dead_name;
public int person_num;
public int dead_id;
}

public class CSCommonMsg
{
public string nameStr;
public string msgStr;
public int headIconId;
public int id;
public CompetitionRanking rankinfo;
}

public class CSREQ_SHUIGUOJI_INFO
{
/// <summary>
/// The field keeps the key's spelling ante_lisy.
/// </summary>
public List<CSAnteInfo> ante_lisy;
public int size_yuanbao_num;
}

public class CSREQ_YAZHU_SHUIGUOJI
{
public int ante_value;
}

public class CSREQ_START_SHUIGUOJI
{
public int yuanbao_award;
/// <summary>
/// The end index arrives as a string, not a number.
/// </summary>
public string end_index;
}

public class CSREQ_START_BIDAXIAO
{
public int yuanbao_award;
public bool result;
}

public class CsREQ_CHIJI_ZHUANPAN
{
public int item_id;
}

public class CsREQ_ADTASK_MAIN_INFO
{
public int whole_ad_page_num;
public int whole_task_page_num;
public int all_concerned_ad_num;
/// <summary>
/// Double, unlike the int counters in the same reply.
/// </summary>
public double cur_addtion;
}

public class CsREQ_AD_PAGE_INFO
{
public List<WeixinAdInfo> ad_List;
}

public class CsREQ_SHARE_WX
{
public string WX_url;
}

public class CsREQ_AD_TASK_PAGE_INFO
{
public List<WeixinAdTaskInfo> ad_List;
}

public class CsREQ_AD_TASK_AWARD
{
public List<AwardInfo> m_awardList;
}

public class CsREQ_ALL_TALENT
{
public List<RoleTalentInfo> role_talent_list;
}

public class PvpPlayerInfo
{
public playerPvpInfo playerPvPInfo;
/// <summary>
/// Uses PosDouble, while other payloads use Position.
/// </summary>
public PosDouble position;
public bool IfInRoom;
}

/// <summary>
/// Three double coordinates, used by PvpPlayerInfo.
/// </summary>
public class PosDouble
{
public double x;
public double y;
public double z;
}
