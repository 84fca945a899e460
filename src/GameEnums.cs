/// <summary>
/// Integer-backed enumerations for AI, battle and game modes, weapons, effects, buffs, items,
/// skills, lottery draws, mail, pickups and role attributes. Every member has an explicit value, so
/// its number stays fixed wherever it is listed. Several enums start at 1 or skip numbers. For
/// those, default(T) or a cast from an unlisted int gives a value with no name, and Enum.IsDefined
/// returns false for it.
/// </summary>
public enum AIState : int
{
    AIState_Go_Around = 0,
    AIState_EsCape = 1,
    AIState_Attack = 2,
}

/// <summary>
/// No member is 0, so default(AIType) has no name.
/// </summary>
public enum AIType : int
{
    AITYPE_ZHUDONG = 1,
    AIState_FANJI = 2,
    AIState_BEIDONG = 3,
}

public enum AWARDTYPE : int
{
    AWARDTYPE_ENM_COIN = 0,
}

public enum AccountType : int
{
    ANONYMOUS = 0,
    REGISTERED = 1,
    SINA_WEIBO = 2,
    QQ = 3,
    QQ_WEIBO = 4,
    ND91 = 5,
    /// <summary>
    /// TYPE1 through TYPE10 sit at 11 to 20, so TYPEn equals n + 10, and 6 to 10 have no member.
    /// </summary>
    TYPE1 = 11,
    TYPE2 = 12,
    TYPE3 = 13,
    TYPE4 = 14,
    TYPE5 = 15,
    TYPE6 = 16,
    TYPE7 = 17,
    TYPE8 = 18,
    TYPE9 = 19,
    TYPE10 = 20,
}

public enum ActivityId : int
{
    ENM_ACT_SHOUCHONG = 1,
    ENM_ACT_DAILY_LOGIN = 2,
    ENM_ACT_SEVENDAY = 3,
}

/// <summary>
/// Values 5, 8 and 9 equal the ItemType members of the same names, and 11 to 14 hold the same
/// numbers as the bullet entries 11 to 14 of ENMEFFECTTYPE.
/// </summary>
public enum ArmsType : int
{
    EQUIP_JIQIANG = 5,
    EQUIP_PENZI = 8,
    EQUIP_PENHUOQIANG = 9,
    EQUIP_ICE_PENZI = 10,
    EQUIP_BLIND_BULLET = 11,
    EQUIP_BURN_BULLET = 12,
    EQUIP_STUN_BULLET = 13,
    EQUIP_CONFUSE_BULLET = 14,
}

/// <summary>
/// Battle item ids the AI folds together: a BOMB_DING pickup is kept as BOMB_DIAN (item 6), the bomb
/// whose level Bomb reads.
/// </summary>
public enum BATTLE_SKILL_ID : int
{
    BOMB_DIAN = 6,
    BOMB_DING = 12,
}

public enum BattleTipType : int
{
    ENM_BATTLE_TIP_KILL = 0,
    ENM_BATTLE_TIP_HELP_KILL = 1,
    ENM_BATTLE_TIP_DIE = 2,
}

public enum BattleType : int
{
    BattleType_Classic = 1,
    BattleType_Tower = 2,
    BattleType_Paiwei = 3,
    BattleType_ChijiPre = 4,
    BattleType_Chiji = 5,
}

/// <summary>
/// Members are listed out of numeric order and 1 and 3 are unused. Enum.GetValues returns them
/// sorted by value, so KUANGBAO (2) comes before XUEBAO (4).
/// </summary>
public enum BuffType : int
{
    ENM_BUFFTYPE_XUEBAO = 4,
    ENM_BUFFTYPE_KUANGBAO = 2,
    ENM_BUFFTYPE_ICE = 5,
    ENM_BUFFTYPE_BURN = 6,
    ENM_BUFFTYPE_BLIND = 7,
    ENM_BUFFTYPE_STUN = 8,
    ENM_BUFFTYPE_CONFUSE = 9,
    ENM_BUFFTYPE_WUDI = 10,
}

/// <summary>
/// Starts at 1, so an uninitialised ChijiGameStatus field holds 0, which matches neither member.
/// </summary>
public enum CharaAction : int
{
    IDLE = 0,
    Move = 1,
}

public enum ChijiGameStatus : int
{
    ChijiGameStatus_Baoming = 1,
    ChijiGameStatus_PRE_GAME = 2,
}

public enum ENMEFFECTTYPE : int
{
    NONE = 0,
    BULLET = 1,
    BOMB = 2,
    HUOJIAN = 3,
    GUANGSHU = 4,
    SANDAN = 5,
    MINGZHONG = 6,
    PENHUO = 7,
    JINGYANQIU = 8,
    LONGJUANFENG = 9,
    FENLIEDAN = 10,
    BLIND_BULLET = 11,
    BURN_BULLET = 12,
    STUN_BULLET = 13,
    HUNLUAN_BULLET = 14,
    SHENGJI_GUANGSHU = 15,
    YILIAOBAO = 16,
    DILEI = 17,
    ATTR_UP = 18,
    BLOOD = 19,
    DEMON = 20,
    PLAYER_MAN = 21,
    PLAYER_76 = 22,
    PLAYER_GIRL = 23,
    ICE_BOMB = 24,
    FISH_HUOJIAN = 25,
}

public enum EnmCommonErrorType : int
{
    SUCCESS = 0,
}

public enum EnmPropType : int
{
    BUFF = 1,
    EQUIP = 2,
}

/// <summary>
/// Compared with AiConfig.AIType next to AIType's 1..3; a boss never lets a target go.
/// </summary>
public enum EnumAIType : int
{
    EATTYPE_BOSS = 4,
}

public enum EnumGuideType : int
{
    NONE = 0,
    EnumGuideType_jingdianmoshi = 1,
    EnumGuideType_diyichangzhandou = 2,
    EnumGuideType_duihuan = 3,
    EnumGuideType_RoleLevelUp = 4,
    EnumGuideType_Talent = 5,
}

/// <summary>
/// There is no member for 3, so the named slots run 0, 1, 2, 4, 5 and a cast from 3 yields an
/// unnamed FashionType.
/// </summary>
public enum FashionType : int
{
    FASHION_BODY = 0,
    FASHION_CHIBANG = 1,
    FASHION_JIAOYIN = 2,
    FASHION_WUQI = 4,
    FASHION_CHONGWU = 5,
}

/// <summary>
/// Values climb one step per phase: waves on 1, 3 and 5, waits on 2 and 4. Adding 1 to Wave_1 gives
/// Wait_Time_1, and End (6) is the largest.
/// </summary>
public enum ForgStatus : int
{
    ForgStatus_Start = 0,
    ForgStatus_Wave_1 = 1,
    ForgStatus_Wait_Time_1 = 2,
    ForgStatus_Wave_2 = 3,
    ForgStatus_Wait_Time_2 = 4,
    ForgStatus_Wave_3 = 5,
    ForgStatus_End = 6,
}

public enum GAMETYPE : int
{
    NONE = 0,
    GAMETYPE_ENM_CLASSIC = 1,
    GAMETYPE_ENM_COIN = 2,
    GAMETYPE_ENM_COMPETETION = 3,
}

public enum Gender : int
{
    UNKNOW = 0,
    MALE = 1,
    FEMALE = 2,
}

/// <summary>
/// 10 is skipped, and 11 here is EQUIP_DILEI while ArmsType uses 11 for EQUIP_BLIND_BULLET, so only
/// 5, 8 and 9 share both name and number.
/// </summary>
public enum ItemType : int
{
    ELSE_HUOJIAN = 1,
    ELSE_ZHADAN = 2,
    ELSE_LONGJUANFENG = 3,
    BUFF_XUEPING = 4,
    EQUIP_JIQIANG = 5,
    EQUIP_ZHADAN = 6,
    EQUIP_HUOJIAN = 7,
    EQUIP_PENZI = 8,
    EQUIP_PENHUOQIANG = 9,
    EQUIP_DILEI = 11,
}

public enum ItemUpdateStatus : int
{
    ItemUpdateStatus_Lock = 0,
    ItemUpdateStatus_Update = 1,
    ItemUpdateStatus_Max = 2,
}

public enum JoyStickType : int
{
    JoyStickType_Move = 0,
    JoyStickType_Attack = 1,
    JoyStickType_Skill = 2,
}

/// <summary>
/// Coin draws take 1 to 3 and diamond draws 4 to 6 in the same order, so a coin value plus 3 gives
/// its diamond counterpart, e.g. COIN_TEN 3 becomes DIAMOND_TEN 6.
/// </summary>
public enum LotteryType : int
{
    LotteryType_COIN_ONE = 1,
    LotteryType_COIN_ONE_FREE = 2,
    LotteryType_COIN_TEN = 3,
    LotteryType_DIAMOND_ONE = 4,
    LotteryType_DIAMOND_ONE_FREE = 5,
    LotteryType_DIAMOND_TEN = 6,
}

public enum MailType : int
{
    MailType_System = 0,
    MailType_Player = 1,
    MailType_Jiangquan = 2,
}

/// <summary>
/// Values run without gaps from NONE 0 to 43, so an array of length 44 indexed by the cast value
/// covers every member.
/// </summary>
/// <summary>
/// LittleBlood (4) and Yiliaobao (2) are PickItemConfig ids, the counters of the box and the medkit on
/// the map. The others are battle item ids that a pickup turns into another item; none of them is in
/// the item table, so the swaps only apply to such items.
/// </summary>
public enum MapItemType : int
{
    MapItemType_Yiliaobao = 2,
    MapItemType_LittleBlood = 4,
    MapItemType_EquipmentUFO = 13,
    MapItemType_TWOSPEEDUP = 14,
    MapItemType_ATKDPWN = 15,
    MapItemType_EquipmentMonster = 16,
    MapItemType_CDDOWN10 = 17,
    MapItemType_ATKUPMaxTWOTIMES = 18,
    MapItemType_Shoot = 19,
}

public enum ROLE_ATTR_TYPE : int
{
    NONE = 0,
    ATK = 1,
    ATK_SCALE = 2,
    HP_MAX = 3,
    HP_MAX_EQUIP_ADD = 4,
    HP_CURRENT = 5,
    HP_SCALE = 6,
    Bullet_MAX = 7,
    Bullet_CURRENT = 8,
    Move_Speed = 9,
    Move_Speed_EQUIP_ADD = 10,
    Move_Speed_Scale = 11,
    ATK_SPEED = 12,
    ATK_SPEED_SCALE = 13,
    DEFENCE = 14,
    CRIT_RATIO = 15,
    CRIT_DAMAGE = 16,
    RELOAD_BULLET_TIME = 17,
    RELOAD_BULLET_TIME_SCALE = 18,
    BULLET_AUTO_REFILL = 19,
    IS_PASS_WALL = 20,
    IS_HIT_BACK = 21,
    BUFF_HP_ADD = 22,
    BUFF_ATK_ADD = 23,
    BUFF_MOVE_SPEED_ADD = 24,
    BUFF_ATK_SPEED_ADD = 25,
    BUFF_BULLET_RELOAD_TIME_ADD = 26,
    SKILL_HP_SCALE = 27,
    SKILL_ATK_SCALE = 28,
    SKILL_MOVESPEED_SCALE = 29,
    SKILL_CRIT_SCALE = 30,
    SKILL_BULLETMAN_SCALE = 31,
    SKILL_ATKSPEED_SCALE = 32,
    BODY_ATK_SCALE = 33,
    BODY_HP_SCALE = 34,
    DEBUFF_MOVESPEED_SCALE = 35,
    DEBUFF_STUN = 36,
    SKILL_CRIT_DAMAGE_SCALE = 37,
    SKILL_BULLET_AUTO_REFILL = 38,
    SKILL_DAMAGE_REDUCTION = 39,
    FASHION_ATK_Scale = 40,
    FASHION_CRIT_CRIT_RATIO = 41,
    FASHION_HP_SCALE = 42,
    FASHION_Move_Speed_Scale = 43,
}

public enum RangeType : int
{
    Stright = 1,
    CIRCLE = 2,
    SECTOR = 3,
    COMMON_BULLET = 4,
    DILEI = 5,
}

public enum RedPointType : int
{
    RED_TASK = 1,
}

public enum SkillBtnTpe : int
{
    NONE = 0,
    BTN = 1,
    JOYSTICK = 2,
    Dilei = 3,
    DileiSkillBtn = 11,
}

public enum SkillType : int
{
    SkillType_HUIXUEQIU = 1,
    SkillType_HUOQUAN = 2,
    SkillType_BINGPENZI = 3,
    SkillType_JIQIANGFENLIE = 4,
    SkillType_HUOQIANGLONGJUANFENG = 5,
    SkillType_DUOCHONGSHEJI = 6,
    SkillType_JUHUA = 7,
    SkillType_XITIESHI = 8,
    SkillType_BaseAttr_Hp = 9,
    SkillType_BaseAttr_Atk = 10,
    SkillType_BaseAttr_MovSpeed = 11,
    SkillType_BaseAttr_CritScale = 12,
    SkillType_BaseAttr_BulletMax = 13,
    SkillType_BaseAttr_AtkSpeed = 14,
    SkillType_Blood_Draw = 15,
    SkillType_SIWANGKANGJU = 16,
    SkillType_May_Huojian = 17,
    SkillType_May_Shoulei = 18,
    SkillType_BLIND_BULLET = 19,
    SkillType_BURN_BULLET = 20,
    SkillType_STUN_BULLET = 21,
    SkillType_Confuse_BULLET = 22,
    SkillType_MORE_EXP = 23,
    SkillType_BaseAttr_JIANSHANG = 24,
    SkillType_BaseAttr_YINGYAN = 25,
    SkillType_BaseAttr_BAOSHANG = 26,
    SkillType_BaseAttr_ZIDANHUIFU = 27,
}

/// <summary>
/// Level_Max is 3, the highest value, so Level_1 &lt; Level_2 &lt; Level_Max holds under integer
/// comparison.
/// </summary>
public enum Solider_Status : int
{
    Solider_Status_None = 0,
    Solider_Status_Level_1 = 1,
    Solider_Status_Level_2 = 2,
    Solider_Status_Level_Max = 3,
}
