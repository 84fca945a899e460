/*
 * Tracks a fighter's in-match level and the skills it picks up. AddExp adds experience, and each
 * level-up grants a skill point that GetRandomSkill spends by drawing three different ids from
 * SkillIdCanGetList. The player chooses among them through the fight UI, while other fighters take
 * the first draw at once via AddSkill. AddSkill raises that skill's level in SkillInfoMap, drops
 * maxed skills from the pool, applies the effect through DealWithNewSkill and, for the player or a
 * robot, reports it to the server. InitSkiilManager must run before experience or skills are
 * handled, because it sets the level, the experience cap and the pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EVBEZA;
using JALTEVIO.Framework;
using LitJson;
using SocketIO;

public class SkillManager : MonoBehaviour
{
    /// <summary>
    /// Replaced in Start by the skill-system config value, so 50 only holds until then.
    /// </summary>
    public int EXP_ADD = 50;
    public float EXP_Sub;
    int CurLevel;
    int CurExp;
    /// <summary>
    /// Experience needed to pass CurLevel, read from the level table on init and on each level-up.
    /// </summary>
    int CurExpMax;
    public float BodyScale = 0;

    BuffManager m_buffmanager;
    PlayerAttribute m_playerAttr;
	PlayerCtrl m_playerCtrl;
    StatusBar m_statusBar;
    /// <summary>
    /// Pool of skill ids that can still be drawn. AddSkill removes an id once it reaches its max
    /// level.
    /// </summary>
    List<int> SkillIdCanGetList;
    public float ExpAddScale = 0;
    public float DieTimeScale = 0;
    public float DieLoseExpScale = 0;

    /// 信息聚合
    public Dictionary<int, int> SkillInfoMap = new Dictionary<int, int>();
    bool isPlayer;
    bool isRobot;
    /// <summary>
    /// Earned once per level-up below 45 and spent once per three-way draw in GetRandomSkill.
    /// </summary>
    int SkillPoints = 0;
    ulong Uid;
    // Use this for initialization
    void Start()
    {
        EXP_ADD = (int)(GameKernel.Get<ISkillsys>().getSkillSystemCfg().ExpAdd);
        EXP_Sub = GameKernel.Get<ISkillsys>().getSkillSystemCfg().SubExpOnDie;
    }

    /// <summary>
    /// Resets to level 1 with no experience. The pool comes from the role's equipped talents, but a
    /// RobotPlayer replaces it with the role config's related skill ids and gets a draw radius of
    /// 2.
    /// </summary>
    public void InitSkiilManager(int RoleId, ulong kUid)
    {
        CurLevel = 1;
        CurExp = 0;
        CurExpMax = GameKernel.Get<IResBindata>().GetCurLevelMax(CurLevel).ExpNeed;
        isPlayer = this.gameObject.CompareTag("Player");
        SkillIdCanGetList = GameKernel.Get<ISkillsys>().GetEquipedTalentByRoleId(RoleId);
        BodyScale = 0;
        if (this.CompareTag("RobotPlayer"))
        {
            isRobot = true;
            if (m_playerCtrl == null)
            {
                m_playerCtrl = this.GetComponent<PlayerCtrl>();
            }
            m_playerCtrl.DrawJingyan.radius = 2f;
            SkillIdCanGetList = StringUtility.ParseMulIntString(
               StringUtility.UTF8BytesToString(ref GameKernel.Get<IResBindata>().GetRoleAttrCfgInfo(RoleId).ReleatedSkillID));
        }
        Uid = kUid;
    }



    public void AddExp()
    {
        // Example with EXP_ADD 50, CurExp 80 and CurExpMax 100: 130 passes 100, the level rises
        // and CurExp carries 30 into the next level. Only one level is gained per call, however
        // large the excess.
        CurExp += EXP_ADD;
        // Strictly greater, so reaching exactly CurExpMax does not level up; level 45 is the last.
        if (CurExp > CurExpMax && CurLevel < 45)
        {
            CurLevel++;
            if (m_statusBar == null)
            {
                m_statusBar = this.GetComponent<StatusBar>();
            }
            if (m_statusBar != null)
            {
                m_statusBar.SetLevelLabel(CurLevel);
            }
            GameObject shengji = EffectPool.instance.GetbulletFrompool(ENMEFFECTTYPE.SHENGJI_GUANGSHU);
            if (shengji != null)
            {
                shengji.SetActive(true);
                shengji.transform.localScale = Vector3.one;
                shengji.transform.rotation = Quaternion.Euler(0, 140.5f, 0);
                shengji.GetComponent<EffectGensui>().Init(2.0f, ENMEFFECTTYPE.SHENGJI_GUANGSHU, transform);
            }

            // Level 45 is the level table's last row: reaching it restarts experience at 0 with no
            // skill point, and the test above keeps the level from rising further.
            if (CurLevel >= 45)
            {
                CurExp = 0;
                if (isPlayer == true && UIComponent<UIFight>.HasInstance)
                {
                    UIComponent<UIFight>.Instance.OnExpAdd(CurLevel, CurExp, CurExpMax);
                }
                return;
            }
            // The overflow carries over, and the next cap is read for the new level.
            CurExp = CurExp - CurExpMax;
            CurExpMax = GameKernel.Get<IResBindata>().GetCurLevelMax(CurLevel).ExpNeed;
            SkillPoints++;

            if (isPlayer)
            {
                if (UIComponent<UIFight>.HasInstance)
                {
                    UIComponent<UIFight>.Instance.CheckSkillRoll();
                }
            }
            else
            {
                //机器人随机选一个吧
                GetRandomSkill();
            }
        }


        // The UI is refreshed on every call, whether or not a level was gained.
        if (isPlayer == true && UIComponent<UIFight>.HasInstance)
        {
            UIComponent<UIFight>.Instance.OnExpAdd(CurLevel, CurExp, CurExpMax);

        }
    }

    public void SubExp()
    {

        // Keeps EXP_Sub of the experience plus half of the rest. With EXP_Sub 0.5 and CurExp 100
        // this gives 50 + 25 = 75, and the level is never lowered.
        CurExp = (int)((EXP_Sub * CurExp)) + (int)(((1.0f - EXP_Sub) * 0.5f * CurExp));

        if (isPlayer == true && UIComponent<UIFight>.HasInstance)
        {
            UIComponent<UIFight>.Instance.OnExpAdd(CurLevel, CurExp, CurExpMax);

        }
    }
	////玩家 升级时  显示的 获取技能的  id 
    public void GetRandomSkill()
    {
		// Three distinct choices are needed, so with fewer than three ids the point stays unspent
		// and the selection panel is hidden.
		if (SkillIdCanGetList.Count < 3)
		{
			//当前可用图标不足，则不再弹出图标选择界面
			if (isPlayer && UIComponent<UIFight>.HasInstance)
			{
				UIComponent<UIFight>.Instance.RoleItemAnimation.gameObject.SetActive(false);
			}
			return;
		}
		int[] rollIds = new int[3];
		rollIds[0] = SkillIdCanGetList[Random.Range(0, SkillIdCanGetList.Count)];
		// Each later draw is repeated until it differs from the earlier ones, so the three ids are
		// distinct.
		do
		{
			rollIds[1] = SkillIdCanGetList[Random.Range(0, SkillIdCanGetList.Count)];
		} while (rollIds[0] == rollIds[1]);
		do
		{
			rollIds[2] = SkillIdCanGetList[Random.Range(0, SkillIdCanGetList.Count)];
		} while (rollIds[2] == rollIds[1] || rollIds[2] == rollIds[0]);


        SkillPoints--;
        if (isPlayer)
        {
            if (UIComponent<UIFight>.HasInstance) {

                UIComponent<UIFight>.Instance.OnSkillRoll(rollIds);
            }
        }
        else
        {
            // Non-players skip the choice and take the first draw.
            AddSkill(rollIds[0]);
        }
    }
    public void AddSkill(int i)
    {
        // A first pick stores level 1, and each repeat pick adds one level.
        if (SkillInfoMap.ContainsKey(i) == true)
        {
            SkillInfoMap[i]++;
        }
        else
        {
            SkillInfoMap.Add(i, 1);
        }
        XX_cont.SkillInfo m_info = GameKernel.Get<IResBindata>().GetSkillInfo(i, SkillInfoMap[i]);
        // A skill at or above its max level leaves the pool, so it can no longer be drawn.
        if (m_info.SkillMaxLevel <= SkillInfoMap[i])
        {
            SkillIdCanGetList.Remove(i);
        }
        if (isPlayer)
        {
            UIComponent<UIFight>.Instance.ShowSkillTip(StringUtility.UTF8BytesToString(ref m_info.SkillName) +
                ":" + StringUtility.UTF8BytesToString(ref m_info.SkillBattleDesc));
            // Banked points from earlier level-ups roll again straight away. The panel is hidden
            // only once none remain.
            if (SkillPoints > 0)
            {
                GetRandomSkill();
            }
            else
            {
                UIComponent<UIFight>.Instance.RoleItemAnimation.gameObject.SetActive(false);
            }

        }

        //技能内容执行 
        DealWithNewSkill(m_info);
        if (isPlayer == true || isRobot == true)
        {
            // Only sent when the skill system is in PVP mode.
            ReqAddSkill(i);
        }
    }

    
    /// <summary>
    /// Applies a skill's effect according to SkillID, using SkillPara1 and SkillPara2 as that case
    /// reads them. An unlisted id changes nothing. PlayerAttribute and PlayerCtrl are fetched
    /// lazily and cached for later calls.
    /// </summary>
    public void DealWithNewSkill(XX_cont.SkillInfo m_info)
    {
        if (m_playerAttr == null)
        {

            m_playerAttr = GetComponent<PlayerAttribute>();
        }
		if (m_playerCtrl == null)
		{
			
			m_playerCtrl = GetComponent<PlayerCtrl>();
		}
        GameObject t = null;

        /*
         *   theme id 
         * 
         *   1 hp restore and buff//恢复buff
         *   7 big body //改变体型
         *   2 hu  yan xian // 火焰线
         *   10 atk add
		 *   11 move speed add //增益buff速度
         */
        switch (m_info.SkillID)
        {

            case 1:
                {
                   t = ResourceSystem.Instance.GetCachedGo("Prefabs/Fight/Texiao/skill_heal") as GameObject;
                    t = Instantiate(t, transform.position, Quaternion.identity) as GameObject;
                    t.transform.SetParent(this.transform);
                    t.transform.localPosition = Vector3.zero;
                    t.transform.localRotation = Quaternion.identity;
                    // The BuffManager is found or added once and then reused, the same way
                    // OnYiliaobaoEat gets it.
                    if (m_buffmanager == null)
                    {
                        m_buffmanager = this.GetComponent<BuffManager>();
                        if (m_buffmanager == null)
                        {
                            m_buffmanager = this.gameObject.AddComponent<BuffManager>();
                        }
                    }
                    m_buffmanager.InitHuixueqiu(m_info.SkillPara1, m_info.SkillPara2);
                    if (gameObject.CompareTag("Player"))
                        AudioSystem.Instance.Play("Audio/BUFF1", this.transform.position);
                }
                break;

            case 7:
                {
                    BodyScale = 0.5f;
                    // Scales the body by 1.5 and shrinks the character controller to match. For
                    // the player, the camera then widens by 0.1 per frame for 13 frames, 1.3 in
                    // total.
                    this.transform.localScale = Vector3.one * 1.5f;
                    this.transform.GetComponent<CharacterController>().center = new Vector3(0, 0.27f, 0);
                    this.transform.GetComponent<CharacterController>().height = 0.7f;

                    if (isPlayer)
                    {
                        StartCoroutine(BigCamera(13));
                    }
                    m_playerAttr.SetAttributeValue_(ROLE_ATTR_TYPE.BODY_HP_SCALE, m_info.SkillPara1);
                    m_playerAttr.SetAttributeValue_(ROLE_ATTR_TYPE.BODY_ATK_SCALE, m_info.SkillPara2);

                }
                if (gameObject.CompareTag("Player"))
                    AudioSystem.Instance.Play("Audio/BUFF1", this.transform.position);
                break;

            case 8:
                BuildAttrUp();
                
                // Each pick multiplies the draw radius, so the effect compounds. For example, 2 ×
                // (1 + 0.2) = 2.4, and a second pick gives 2.88.
                m_playerCtrl.DrawJingyan.radius *= (1.0f + m_info.SkillPara1);
                break;

            case 2:



                t = ResourceSystem.Instance.GetCachedGo("Prefabs/Fight/quedingshiyong/HuoyanXianji") as GameObject;
                t = Instantiate(t, transform.position, Quaternion.identity) as GameObject;
                t.transform.SetParent(this.transform);
                t.transform.localScale = Vector3.one;
                t.transform.localPosition = new Vector3(0, 0.1f, 0);
                t.transform.localRotation = Quaternion.identity;
                // The fire line is parented to the fighter. Its damage is the current final attack
                // times SkillPara2, fixed at the moment of the pick.
                t.GetComponentInChildren<CommonDamageTrigger>().InitCommonDamageTrigger(this.gameObject, m_info.SkillPara1, m_playerAttr.GetFinalAtk() * m_info.SkillPara2, null, false);
                if (gameObject.CompareTag("Player"))
                    AudioSystem.Instance.Play("Audio/BUFF1", this.transform.position);
                break;



            case 10:
                BuildAttrUp();
                m_playerAttr.SetAttributeValue_(ROLE_ATTR_TYPE.SKILL_ATK_SCALE, m_info.SkillPara1);
                break;

            case 14:
                BuildAttrUp();
                m_playerAttr.SetAttributeValue_(ROLE_ATTR_TYPE.SKILL_ATKSPEED_SCALE, m_info.SkillPara1);
                break;

            case 13:
                BuildAttrUp();
                m_playerAttr.SetAttributeValue_(ROLE_ATTR_TYPE.SKILL_BULLETMAN_SCALE, m_info.SkillPara1);
                // After raising the magazine scale, the current bullets are refilled to the new
                // maximum.
                m_playerAttr.SetAttributeValue_(ROLE_ATTR_TYPE.Bullet_CURRENT,m_playerAttr.GetFinalMaxBullet());
                break;

            case 12:
                BuildAttrUp();
                m_playerAttr.SetAttributeValue_(ROLE_ATTR_TYPE.SKILL_CRIT_SCALE, m_info.SkillPara1);
                break;
            case 9:
                BuildAttrUp();
                m_playerAttr.SetAttributeValue_(ROLE_ATTR_TYPE.SKILL_HP_SCALE, m_info.SkillPara1);
                break;
            case 11:
                BuildAttrUp();
                m_playerAttr.SetAttributeValue_(ROLE_ATTR_TYPE.SKILL_MOVESPEED_SCALE, m_info.SkillPara1);
                break;

            //攻击型 技能
            case 3:
                {
                   // Equipment row 7 at the fighter's current level becomes the weapon. Cases 19
                   // to 22 do the same with rows 8 to 11 but stop if the row is missing.
                   var armsInfo = GameKernel.Get<IResBindata>().GetEquipAttrCfgInfo(7, m_playerAttr.level);
                    m_playerAttr.UpdateNewEquip(armsInfo);
                    m_playerCtrl.SetArmsType(ArmsType.EQUIP_ICE_PENZI, armsInfo);
                    m_playerCtrl.SetArmsSkillInfo(m_info);
                    if (gameObject.CompareTag("Player"))
                        AudioSystem.Instance.Play("Audio/BUFF1", this.transform.position);
                }
                break;

            case 6:
                BuildAttrUp();
                // Weapon count is the skill level plus one, so level 1 gives two.
                m_playerCtrl.SetArmsNum(m_info.SkillLevel + 1);
                break;

            case 5:
            case 17:
            case 18:
                m_playerCtrl.m_weaponCtrl.AddSkillOnAttack(m_info);
                if (gameObject.CompareTag("Player"))
                    AudioSystem.Instance.Play("Audio/BUFF1", this.transform.position);
                break;

            case 4:
                m_playerCtrl.m_weaponCtrl.fenlieSkillInfo = m_info;
                if (gameObject.CompareTag("Player"))
                    AudioSystem.Instance.Play("Audio/BUFF1", this.transform.position);
                break;

            //添加吸血功能
            case 15:
                t = EffectPool.instance.GetbulletFrompool(ENMEFFECTTYPE.BLOOD);
                if (t != null)
                {
                    t.SetActive(true);
                    t.transform.SetParent(transform);
                    t.transform.localScale = Vector3.one;
                    t.transform.localPosition = Vector3.zero;
                    t.transform.rotation = Quaternion.Euler(0, 154.0182f, 0);
                    t.GetComponent<EffectGensui>().Init(2.0f, ENMEFFECTTYPE.BLOOD, transform);
                }
                m_playerCtrl.m_weaponCtrl.AddSkillOnCalculateDamage(m_info);
                if (gameObject.CompareTag("Player"))
                    AudioSystem.Instance.Play("Audio/BUFF1", this.transform.position);
                break;
            case 16:
                t = EffectPool.instance.GetbulletFrompool(ENMEFFECTTYPE.DEMON);
                if (t != null)
                {
                    t.SetActive(true);
                    t.transform.localScale = Vector3.one;
                    t.transform.localPosition = Vector3.zero;
                    t.transform.rotation = Quaternion.Euler(0, -52.3f, 0);
                    t.GetComponent<EffectGensui>().Init(1.0f, ENMEFFECTTYPE.DEMON, transform);

                }
                // Fixed values, so taking this skill again changes nothing more.
                DieTimeScale = 0.4f;
                DieLoseExpScale = 0.5f;
                if (gameObject.CompareTag("Player"))
                    AudioSystem.Instance.Play("Audio/BUFF1", this.transform.position);
                break;

            case 23:
                 BuildAttrUp();
                 ExpAddScale = m_info.SkillPara1;
                break;




            case 19:
                var bullArmsInfo = GameKernel.Get<IResBindata>().GetEquipAttrCfgInfo(8, m_playerAttr.level);
                if (bullArmsInfo == null)
                {
                    break;
                }
                    m_playerAttr.UpdateNewEquip(bullArmsInfo);
                    m_playerCtrl.SetArmsType(ArmsType.EQUIP_BLIND_BULLET, bullArmsInfo);
                    m_playerCtrl.SetArmsSkillInfo(m_info);
                    if (gameObject.CompareTag("Player"))
                        AudioSystem.Instance.Play("Audio/BUFF1", this.transform.position);
                break;
            case 20:
                var burnArmsInfo = GameKernel.Get<IResBindata>().GetEquipAttrCfgInfo(9, m_playerAttr.level);
                if (burnArmsInfo == null)
                    break;
                  m_playerAttr.UpdateNewEquip(burnArmsInfo);
                    m_playerCtrl.SetArmsType(ArmsType.EQUIP_BURN_BULLET, burnArmsInfo);
                    m_playerCtrl.SetArmsSkillInfo(m_info);
                    if (gameObject.CompareTag("Player"))
                        AudioSystem.Instance.Play("Audio/BUFF1", this.transform.position);
                break;
            case 21:
                var stunArmsInfo = GameKernel.Get<IResBindata>().GetEquipAttrCfgInfo(10, m_playerAttr.level);
                    if (stunArmsInfo == null)
                        break;
                    m_playerAttr.UpdateNewEquip(stunArmsInfo);
                    m_playerCtrl.SetArmsType(ArmsType.EQUIP_STUN_BULLET, stunArmsInfo);
                    m_playerCtrl.SetArmsSkillInfo(m_info);
                    if (gameObject.CompareTag("Player"))
                        AudioSystem.Instance.Play("Audio/BUFF1", this.transform.position);
                break;
            case 22:
                var confArmsInfo = GameKernel.Get<IResBindata>().GetEquipAttrCfgInfo(11, m_playerAttr.level);
                    if (confArmsInfo == null)
                        break;
                    m_playerAttr.UpdateNewEquip(confArmsInfo);
                    m_playerCtrl.SetArmsType(ArmsType.EQUIP_CONFUSE_BULLET, confArmsInfo);
                    m_playerCtrl.SetArmsSkillInfo(m_info);
                    if (gameObject.CompareTag("Player"))
                        AudioSystem.Instance.Play("Audio/BUFF1", this.transform.position);
                break;


            case 25:
                BuildAttrUp();
                if (isPlayer)
                {
                    // Widens the camera by 0.1 for each of SkillPara1 frames.
                    StartCoroutine(BigCamera((int)m_info.SkillPara1));
                }
                break;
            case 26:
                BuildAttrUp();
                m_playerAttr.SetAttributeValue_(ROLE_ATTR_TYPE.SKILL_CRIT_DAMAGE_SCALE, m_info.SkillPara1);

                break;
            case 27:
                BuildAttrUp();
                m_playerAttr.SetAttributeValue_(ROLE_ATTR_TYPE.SKILL_BULLET_AUTO_REFILL, m_info.SkillPara1);//奖弹夹单子均匀分布在里面 
                break;
            case 24:
                BuildAttrUp();
                m_playerAttr.SetAttributeValue_(ROLE_ATTR_TYPE.SKILL_CRIT_DAMAGE_SCALE, m_info.SkillPara1); 
                break;

        }
    }

    //speed Item
    //SpeedBtn有用
    public void DealWithTowerSkill(XX_cont.TowerSoldierSkillConfig m_info)
    {
        // Only the id and two parameters are copied. Other SkillInfo fields keep whatever a new
        // SkillInfo holds, which matters for cases such as 6 that read SkillLevel.
        XX_cont.SkillInfo t_info = new XX_cont.SkillInfo();
        t_info.SkillID = m_info.SkillID;
        t_info.SkillPara1 = m_info.SkillPara1;
        t_info.SkillPara2 = m_info.SkillPara2;
        DealWithNewSkill(t_info);
    }




    /// <summary>
    /// 升级属性特效
    /// </summary>
    public void BuildAttrUp()
    {
        // The sound plays for the Player tag even when the pool has no effect to give.
        GameObject ff = EffectPool.instance.GetbulletFrompool(ENMEFFECTTYPE.ATTR_UP);
        if (gameObject.CompareTag("Player"))
            AudioSystem.Instance.Play("Audio/BUFF3", this.transform.position);
        if (ff != null)
        {
            ff.SetActive(true);
            ff.transform.localScale = Vector3.one;
            ff.transform.localPosition = Vector3.zero;
            ff.GetComponent<EffectGensui>().Init(1.0f, ENMEFFECTTYPE.ATTR_UP, transform);
        }
    }

    /// <summary>
    /// Runs one step per frame, adding 0.1 to the main camera's orthographic size each time, and
    /// never shrinks it back.
    /// </summary>
    IEnumerator BigCamera(int n)
    {
        for (int i = 0; i < n; i++)
        {
            Camera.main.orthographicSize += 0.1f;
            yield return null;
        }
    }
    public void DoOnCalculateDamage()
    {

    }

    //请求 获取技能
    public void ReqAddSkill(int skillId)
    {
        if (GameKernel.Get<ISkillsys>().GetPVPFlag())
        {
            JsonData ReqData = new JsonData();
            // The uid is sent as a double.
            ReqData["user_id"] = (double)Uid;


            ReqData["room_id"] = GameKernel.Get<IBattlesys>().getCurRoomId();
            ReqData["skill_id"] = skillId;
            SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_Add_Skill, ReqData);
        }
    }


    public void  OnYiliaobaoEat()
    {
        if (m_buffmanager == null)
        {
            m_buffmanager = this.GetComponent<BuffManager>();
            if (m_buffmanager == null)
            {
                m_buffmanager = this.gameObject.AddComponent<BuffManager>();
            }
        }
        // Shares the lazily created BuffManager with skill case 1.
        m_buffmanager.OnPickyiliaoxiang();

    }
}
