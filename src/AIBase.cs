/*
 * Drives a computer-controlled player each frame: it wanders between random arena positions, takes
 * targets from a queue filled through Addtarget, chases them within ChaseRange, and attacks within
 * AttAckRange after a random reaction delay. Movement goes through both the NavMeshAgent
 * (destinations) and PlayerCtrl (joystick and attack parameters), so the two are set together. Low
 * health switches to wandering only, and death stops Update until the RebornSelf coroutine
 * respawns the bot and clears DieFlag. Collected battle items are used at most one per ItemUseSpan
 * while attacking.
 */
using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SocketIO;
using JALTEVIO;
using JALTEVIO.Framework;
using EVBEZA;
using XX_cont;
public class AIBase : MonoBehaviour {

    private NavMeshAgent m_navAgent;
    private PlayerCtrl m_pc;
    public AiConfig m_cfgInfo;
    public RobotInfo m_robotInfo;
    public List<GameObject> targetQueue = new List<GameObject>();
    public GameObject Target;
    private AIState CurState;
    private Transform m_transfornm;
    private Vector3 OffsetPos = Vector3.zero;
    public Vector3 CurPath;
    public List<int> battleitemList = new List<int>();
    private bool DieFlag = false;
    private bool GangFuhuo = false;
    public bool BeginGame = false;
    public float timeToUseItem;
    private BuffManager m_buffManager;
    private SkillManager skillManager;
    private EVBEZA.RoleAttribute m_attrbute;

    // Use this for initialization
    void Start() {
        // m_robotInfo must be assigned before Start, because InitRobotInfo reads its aiId to load
        // the AI config.
        m_transfornm = GetComponent<Transform>();
        m_navAgent = this.GetComponent<NavMeshAgent>();
        if (m_navAgent == null)
            m_navAgent = gameObject.AddComponent<NavMeshAgent>();
        m_pc = GetComponent<PlayerCtrl>();
        CurPath = GameKernel.Get<IBattlesys>().GetRandomPos();
        m_navAgent.speed = m_pc.moveSpeed;
        // A very large angular speed makes the agent turn almost instantly toward its path.
        m_navAgent.angularSpeed = 99999;
        m_navAgent.acceleration = 100;   
        m_navAgent.updateRotation = true;
        InitRobotInfo();
        // If the match is already running when this object starts, the AI is active without a
        // StartAI call.
        BeginGame = UIFight.Instance.GameBegin;
    }
    public void StartAI()
    {
        m_navAgent.SetDestination(CurPath);
        m_pc.SetMoveparam(getCurJoystickRotation(m_transfornm.eulerAngles.y),1);
        BeginGame = true;
    }
    private void InitRobotInfo(){
        m_cfgInfo = GameKernel.Get<IResBindata>().GetAiCfgInfo(m_robotInfo.aiId);
        DieFlag = false;
        timeToUseItem = m_cfgInfo.ItemUseSpan;
        // The first reaction delay is random in [0, ReactionTime), so bots spawned together do not
        // all react at once.
        timeToReact = UnityEngine.Random.Range(0.0f, m_cfgInfo.ReactionTime);
    }

    public float timeToReact;
    public float timeToMiss;
    public float MissAngle;
	// Update is called once per frame
	void Update () {
        // The timers count down before the death and start checks, so they keep running while the
        // bot is dead or waiting.
        timeToUseItem -= Time.deltaTime;
        timeToReact -= Time.deltaTime;
        timeToMiss -= Time.deltaTime;
        if (DieFlag) return;
        if (!BeginGame) return;
        // Low health overrides everything else: the bot only wanders and never chases or attacks.
        if (IfLowHp == true)
        {
            SetRandomPath();
        }
        else if (m_cfgInfo.AIType == 1)
        {
            // The chain only goes forward when a usable target exists, it is still within
            // ChaseRange, and then within AttAckRange; otherwise the bot wanders.
            if (CheckIfTargetIsNull())
            {
                if (CheckChaseRange())
                {
                    if (CheckIfInAttackRange())
                    {
                        // Attacks wait for the reaction timer, which is reset whenever a new
                        // target is taken from the queue.
                        if (timeToReact <= 0)
                        {
                            AttackOffset();
                            UseItem();
                            DoMissRate();
                            AttackTarget();
                        }
                        else
                        {
                            m_pc.SetMoveparam(getCurJoystickRotation(m_transfornm.eulerAngles.y), 1);
                        }
                    }
                    else {
                        m_pc.SetMoveparam(getCurJoystickRotation(m_transfornm.eulerAngles.y), 1);
                        m_navAgent.SetDestination(Target.transform.position);
                    }
                }
            }
            else
            {
                SetRandomPath();
                m_pc.SetMoveparam(getCurJoystickRotation(m_transfornm.eulerAngles.y), 1);
            }
        }
    }
    private bool IfLowHp=false;
    private Transform AttackFinalTransform = null;

    /// <summary>
    /// Returns true only when Target holds a usable target. A target with zero scale counts as gone
    /// and is dropped. When a new target is taken from the queue, it returns false for that frame
    /// and restarts the reaction timer.
    /// </summary>
    bool CheckIfTargetIsNull()
    {
        if (Target != null && Target.transform.localScale == Vector3.zero)
        {
            Removetarget(Target);
        }
        else if (Target == null && targetQueue.Count > 0)
        {
            Target = targetQueue[0];
            timeToReact = UnityEngine.Random.Range(0.0f, m_cfgInfo.ReactionTime);
            return false;
        }
        if (Target == null) return false;
        return true;
    }

    bool CheckIfInAttackRange()
    {
        return (Vector3.Distance(this.transform.position, Target.transform.position) < m_cfgInfo.AttAckRange);
    }

    bool CheckChaseRange()
    {
        // A target beyond ChaseRange is dropped from the queue, and the next queued one becomes
        // the target.
        if (Vector3.Distance(this.transform.position, Target.transform.position) > m_cfgInfo.ChaseRange)
        {
            Removetarget(Target);
            return false;
        }
        return true;
    }

    void UseItem()
    {
        // The span is reset as soon as an item is tried, so at most one item is used per
        // ItemUseSpan.
        if (timeToUseItem < 0 && battleitemList.Count > 0)
        {
            timeToUseItem = m_cfgInfo.ItemUseSpan;
            for (int i = 0; i < battleitemList.Count; i++)
            {
                BattleItemInfo itemCfgInfo = GameKernel.Get<IResBindata>().GetBattleItemCfgInfo((uint)battleitemList[i]);
                // The level defaults to 1 when the robot's item list has no entry for this id.
                uint itemLevel = 1;
                for (int j = 0; j < m_robotInfo.battleItemInfoList.Count; j++)
                {
                    if(battleitemList[i] == (int)m_robotInfo.battleItemInfoList[j].id)
                    {
                        itemLevel = m_robotInfo.battleItemInfoList[j].level;
                        break;
                    }
                }
                // Type 1 items apply a buff to the bot. BuffManager is added on first use.
                if (itemCfgInfo.ItemType == 1)
                {
                    BuffInfo buffCfgInfo = GameKernel.Get<IResBindata>().GetBuffCfgInfo(itemCfgInfo.ItemRelatedId, itemLevel);
                    if (m_buffManager == null)
                        m_buffManager = this.gameObject.AddComponent<BuffManager>();
                    m_buffManager.AddBuff(buffCfgInfo);
                    battleitemList.RemoveAt(i);
                    break;
                }
                else if (itemCfgInfo.ItemType == 2)
                {
                    // Type 2 items need a target; without one the loop moves on to the next item
                    // instead of stopping.
                    if(Target == null) continue;
                    switch (itemCfgInfo.ID)
                    {
                        case 6:
                            XX_cont.EquipInfo equipconfig = GameKernel.Get<IResBindata>().GetEquipAttrCfgInfo(itemCfgInfo.ItemRelatedId, itemLevel);
                            // RangeParam1 is scaled by 5 to get the distance threshold for the
                            // aimed release.
                            if (Vector3.Distance( Target.transform.position , this.transform.position) < equipconfig.RangeParam1*5)
                            {
                                m_pc.ReleaseSkill(Vector3.Normalize(Target.transform.position - this.transform.position), Target.transform.position, battleitemList[i]);
                            }
                            m_pc.ReleaseSkill(new Vector3(0.01f, 0, 0), this.transform.position, battleitemList[i]);
                           
                            battleitemList.RemoveAt(i);
                            break;
                        case 7: //掷炸弹
                            m_pc.ReleaseSkill(Vector3.Normalize(Target.transform.position - this.transform.position), Target.transform.position, battleitemList[i]);
                            m_pc.ReleaseSkill(new Vector3(0.01f, 0, 0), this.transform.position, battleitemList[i]);
                            battleitemList.RemoveAt(i);
                            break;
                        case 11: //瞬移技能类型
                            m_pc.ReleaseSkill(new Vector3(0.01f, 0, 0), this.transform.position, battleitemList[i]);
                            battleitemList.RemoveAt(i);
                            break;
                        
                    }
                    // Any type 2 item ends the loop, even when its ID matches no case and it stays
                    // in the list.
                    break;
                }
            }
        }

    }

    void DoMissRate()
    {
        // A new roll happens only once the previous miss window ends. A missed roll sets MissAngle
        // to 0 without resetting the timer, so the roll repeats every frame until one hits.
        if(timeToMiss <= 0)
        {
            if (UnityEngine.Random.Range(0.0f, 1.0f) < m_cfgInfo.MissRate)
            {
                timeToMiss = UnityEngine.Random.Range(0.5f, 1.5f);
                // The integer overload of Random.Range gives a whole angle from -20 to 24, held
                // for 0.5–1.5 s.
                MissAngle = UnityEngine.Random.Range(-20, 25);
            }
            else {
                MissAngle = 0;
            }
        }
    }

    void AttackTarget () {
        this.transform.LookAt(Target.transform);
        // Only the yaw is kept after LookAt, and MissAngle is added to it. For example, a yaw of
        // 90 with a MissAngle of 12 aims at 102.
        this.transform.rotation = Quaternion.Euler(0, this.transform.rotation.eulerAngles.y + MissAngle, 0);
        m_pc.setAtkparam(Vector3.Normalize(Target.transform.position - this.transform.position), 1, true);
    }

    /// <summary>
    /// A new destination is chosen only when the bot is within 2 units of CurPath and CurPath is
    /// not zero. Draws repeat until a position at least 2 units away and not zero comes up.
    /// </summary>
    public void SetRandomPath()
    {
        if(Vector3.Distance(CurPath, this.transform.position) > 2 || Vector3.zero == CurPath){
            return;
        }
        do
        {
            CurPath = GameKernel.Get<IBattlesys>().GetRandomPos();
            m_navAgent.SetDestination(CurPath);
        } while (Vector3.Distance(CurPath, this.transform.position) < 2 || CurPath == Vector3.zero);
    }

    /// <summary>
    /// 是否进行攻击偏移
    /// </summary>
    public void AttackOffset()
    {
        // The distance here equals OffsetPos's length. A chosen offset has components of 1 or 2
        // (length at least about 1.41), so this branch runs only while OffsetPos is still zero.
        if (OffsetPos == Vector3.zero || Vector3.Distance(OffsetPos + this.transform.position, this.transform.position) < (0.5f))
        {
            // There is an even chance to stand still or to step to a small random offset while
            // attacking.
            if (UnityEngine.Random.Range(0.0f, 1.0f) > 0.5f)
            {
                if (m_navAgent.enabled)
                {
                    m_navAgent.Stop();
                }
                m_pc.SetMoveparam(Vector3.zero, 0);
            }
            else
            {
                OffsetPos = new Vector3(UnityEngine.Random.Range(1, 3), 0, UnityEngine.Random.Range(1, 3));
                m_navAgent.SetDestination(OffsetPos + this.transform.position);
                m_pc.setAtkparam(m_transfornm.eulerAngles, 0, true);
                m_pc.SetMoveparam(getCurJoystickRotation(m_transfornm.eulerAngles.y), 1);
            }
        }
    }

    public void SetLowHp(bool flag)
    {
        // Only the change from normal to low health clears targets and sends the bot to a new
        // random position. Repeated calls with true do nothing more.
        if(IfLowHp != flag && flag == true)
        {
            Target = null;
            targetQueue.Clear();
            CurPath = GameKernel.Get<IBattlesys>().GetRandomPos();
            m_navAgent.SetDestination(CurPath);
        }
        IfLowHp = flag;
    }


    public void AddBattleItem(int i)
    {
        // BOMB_DING is stored as BOMB_DIAN, so both pickups take the same item path.
        if (i == (int)BATTLE_SKILL_ID.BOMB_DING)
        {
            i = (int)BATTLE_SKILL_ID.BOMB_DIAN;
        }
        // The check runs before adding, so the list can hold up to four items.
        if (battleitemList.Count > 3) return;
        battleitemList.Add(i);
    }

    public void ChecktargetList()
    {
        if (Target != null)
        {
           
            // A dead target is dropped. A living one is attacked if in AttAckRange and dropped
            // otherwise.
            if (Target.GetComponent<PlayerCtrl>().Die == 1)
            {
                Removetarget(Target);
            }
            else
            {
                if (Vector3.Distance(this.transform.position, Target.transform.position) < m_cfgInfo.AttAckRange)
                {
                    AttackTarget();
                }
                else
                {
                    Removetarget(Target);
                }
            }
        }       
    }

    public void Addtarget(GameObject go)
    {
        if(!targetQueue.Contains(go))
            targetQueue.Add(go);
    }

    //如果删除的是target，执行下一个，然后重置反应
    public void Removetarget(GameObject go)
    {
        // Removing the current target moves to the next queued one and restarts the reaction
        // timer. The attack input is cleared and the agent goes back to CurPath in either case.
        if(targetQueue.Contains(go)){
            targetQueue.Remove(go);
            if (Target == go && targetQueue.Count >0) { 

                Target = targetQueue[0];
                timeToReact = UnityEngine.Random.Range(0.0f, m_cfgInfo.ReactionTime);
            }
            m_pc.setAtkparam(Vector3.zero, 0, true);
            m_navAgent.SetDestination(CurPath);

        }else if(Target == go)
        {
            Target = null;
        }
        // An empty queue always clears Target, including when the removed object was the current
        // target.
        if(targetQueue.Count <= 0)
        {
            Target = null;
        }
    }

    /// <summary>
    /// 人物死亡 初始ai
    /// </summary>

    public void OnPersonDie()
    {
        // DieFlag stops Update at once. It is cleared only at the end of RebornSelf.
        DieFlag = true;
        if (m_navAgent.enabled)
        {
            m_navAgent.Stop();
        }
        targetQueue.Clear();
        this.gameObject.SetActive(true);
        StartCoroutine(RebornSelf());
    }

    private IEnumerator RebornSelf()
    {
        if (skillManager == null)
        {
            skillManager = GetComponent<SkillManager>();
        }
        // The respawn delay shrinks with DieTimeScale. For example, 0.2 gives 5 × 0.8 = 4 seconds.
        yield return new WaitForSeconds(5 * (1 - skillManager.DieTimeScale));  // 5秒后重生
        GetComponent<PlayerCtrl>().OnDieParamChange(0);
        GetComponent<Animator>().Play("Idle");
        GetComponent<PlayerCtrl>().m_animator.SetInteger("DieStete", 0);
        // The bot is moved to a random position before health is restored and the reborn request
        // is sent.
        this.m_transfornm.position = GameKernel.Get<IBattlesys>().GetRandomPos();
        yield return new WaitForSeconds(0.5f);
        if (GetComponent<PlayerAttribute>() != null)
        {
            int TotalHp = GetComponent<PlayerAttribute>().GetFinalMaxHp();
            GetComponent<PlayerAttribute>().SetAttributeValue_(ROLE_ATTR_TYPE.HP_CURRENT, TotalHp); // 恢复血量
        }
        OnReqRebornSelf();
        CurPath = GameKernel.Get<IBattlesys>().GetRandomPos();
        m_navAgent.SetDestination(CurPath);
        m_pc.OnReborn();
        // The short wait after OnReborn comes before AI control starts again.
        yield return new WaitForSeconds(0.1f);     
        this.DieFlag = false;
    }

    public void OnReqRebornSelf()
    {
        if (UIFight.HasInstance)
        {
            UIFight.Instance.m_mapctrl.OnPointActiveChange(this.gameObject, true);
        }
        // The minimap marker is always restored, but the server is only notified in PVP.
        if (!GameKernel.Get<ISkillsys>().GetPVPFlag())
            return;
        JsonData position = new JsonData();
        position["x"] = (double)m_transfornm.position.x;
        position["y"] = (double)m_transfornm.position.y;
        position["z"] = (double)m_transfornm.position.z;
        JsonData data = new JsonData();
        data["user_id"] = (double)GetComponent<PlayerAttribute>().uid;
        data["room_id"] = GameKernel.Get<IBattlesys>().getCurRoomId();
        data["position"] = position;
        SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_REBORN_IN_ROOM, data, null, false);
    }

    public uint GetAiItemLevel(uint id)
    {
        if (m_robotInfo.battleItemInfoList != null)
        {
            // Looks up the level of the first entry whose id matches.
            int index = m_robotInfo.battleItemInfoList.FindIndex((itemInfo item) =>
            {
                return item.id == id;
            });
            if (index >= 0)
                return m_robotInfo.battleItemInfoList[index].level;
        }
        return 1;
    }
    public uint GetAiLevel(){
        return m_robotInfo.curRoleInfo.level;
    }

    public Vector3 getCurJoystickRotation(float y)
    {
        // Negative yaw is shifted by 360. Sine and cosine of the value, converted to radians,
        // give the x and z of the joystick direction.
        if (y < 0)
        {
            y += 360;
        }
        Vector3 joystickdir = new Vector3(Mathf.Sin(y * Mathf.Deg2Rad), 0, Mathf.Cos(y * Mathf.Deg2Rad));
        return joystickdir;
    }
}
