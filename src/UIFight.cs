/*
 * Drives the in-match HUD for several battle modes and forwards player actions and timers to the
 * battle systems reached through GameKernel. Start picks the mode from the current game state, and
 * Update then sends each frame to one mode's routine: the classic and ranked timer loop,
 * TowerUpdate, UpdatePreChiji or UpdateChiji. Match time comes from wall-clock timestamps taken in
 * SetMatchTime or InitTower, while the wait overlay, the ping and the HP-sync cooldowns count down
 * on Time.deltaTime. Skill buttons, buff icons, kill banners and kill-feed tips are filled by
 * external callers, and queues and coroutines spread the banners and tips out over time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JALTEVIO;
using JALTEVIO.Framework;
using EVBEZA;
using XX_cont;
using System;

public class UIFight : UIComponent<UIFight>
{
    /// <summary>
    /// Seconds of countdown before each tower wave. It is loaded into TowerWaitMonsterTime when the
    /// tower mode starts and again at the end of each wave.
    /// </summary>
    private const float DelyMonsterBurnTime = 10f;
    private BattleType m_battleType;
    public bool GameBegin = false;
    public Joystick m_joystic;
    public UILabel RebornTime;
    /// <summary>
    /// -999 is a sentinel meaning SetMatchTime has not run yet. Until it runs, the classic loop
    /// leaves LastTime untouched.
    /// </summary>
    private int startTimeStamp = -999;
    public GameObject ChangeBulletTime;
    public Joystick[] m_SkillJoytick;
    private PlayerCtrl m_pc;
    public SkillBtn[] m_skillBtn;
    public GameObject m_BuffElementPrefab;
    public UIGrid BuffContainer;
    public Transform BuffUnusedContainer;
    public GameObject zhezhao;
    public UILabel TimeLabel;
    public UILabel zhezhaoLabel;
    /// <summary>
    /// Match length, in the same units as the timestamp difference held in LastTime. The remaining
    /// time shown on screen is curMatchTime minus LastTime.
    /// </summary>
    private float curMatchTime;
    public int LastTime;
    /// <summary>
    /// Wait-overlay countdown in seconds. SetWaitTime sets it, and Update lowers it each frame
    /// until the match begins locally.
    /// </summary>
    private float curWaitTime;
    public Animator TexiaoAnimator;
    public MapCtrl m_mapctrl;
    public UILabel[] Skillnames;
    public GameObject GoDaojishi;
    public GameObject paihangbangGo;
    public GameObject TimeGo;
    public GameObject MapGo;
    public UILabel DamageReqLabel;
    public UILabel DamageNotifyLabel;
    public UILabel OperationReqLabel;
    public UILabel OperationNotifyLabel;
    private int damageReq;
    private int damageNotify;
    private int OperationReq;
    private int OperationNotify;
    /// <summary>
    /// Cooldown between signal-icon refreshes. It starts at 0, so the first classic-mode frame
    /// refreshes the icon at once and later refreshes come every 2 seconds.
    /// </summary>
    private float SinaleCd;
    /// <summary>
    /// Cooldown between HP-sync requests. It starts at 0, so the first eligible frame sends a
    /// request, and after that a request goes out about once per second.
    /// </summary>
    private float HpUpdateCd;
    public UISprite signalSprit;
    private string singanal;
    private string singanalStr;
    public GameObject BuffTip;
    public ScoreElement selfScore;
    /// <summary>
    /// Five ranking rows. OnScoreChange and OnRankingScoreChange index the incoming list by these
    /// rows, so that list must hold at least this many entries.
    /// </summary>
    public ScoreElement[] m_ranklist = new ScoreElement[5];
    public UILabel killNumLabel;
    public UILabel DieNumLabel;
    public UILabel HelpKillNum;
    public GameObject GobattleTip;
    public UILabel Levellabel;
    public UISprite ExpSprit;
    private SkillManager mSkillManager;
    public Animation RoleItemAnimation;
    private int[] curSkillIdArray;
    public UITexture BlindZhezhao;
    public GameObject SkillTip;
    public Animator JishaAnim;
    /// <summary>
    /// Pending kill-banner numbers. EnqueueJishatexiao creates the queue lazily, and ShowJishaAnim
    /// drains it one item every 2 seconds.
    /// </summary>
    public Queue<int> JishaQueue;
    public GameObject Golast30;
    /// <summary>
    /// The three showLast flags make each time warning fire once. The handler that reacts to a flag
    /// clears it.
    /// </summary>
    private bool showLast5 = true;
    private bool showLast60 = true;
    private bool showLast30 = true;
    /// <summary>
    /// 通天塔
    /// </summary>
    public GameObject TowerContainer;
    private bool TowerGameBegin;
    private bool TowerWaitMons;
    private int curLoop;
    private float TowerWaitMonsterTime;
    public UILabel LabelMonsterComing;
    public UILabel LabelCurLoop;
    public int TowerHp;
    public int CurGold;
    public int MaxLoopNum;
    public UILabel LabelTowerHp;
    public UILabel LabelCurScore;
    public UILabel LabelCurGold;
    public UILabel towerTimeLabel;
    public UILabel fashionAddLabel;
    public int CurScore = 200;
    public GameObject RankingContainer;
    public UILabel camp1Score;
    public UILabel camp2Score;
    //吃鸡预约赛模式
    public GameObject ChijiContainer;
    public GameObject PreChijiContainer;

    public UILabel LabelPrechijiTime;
    private string timeStr;
    public UILabel LabelChijiStatus;
    /// <summary>
    /// Read and written only through GetTowerClick and SetTowerClick.
    /// </summary>
    private bool HasTowerClick = true;
    private int prechijiLastTim;
    public GameObject damageGo;
    public bool chijiBegin;
    public UILabel CunhuoLabel;
    public UILabel JishaLabel;
    public UILabel TipsLabel;
    private int jishaNum;
    /// <summary>
    /// Pending kill-feed lines for the chiji mode. initChiji creates it, so OnDieNotify depends on
    /// initChiji having run first.
    /// </summary>
    private Queue<string> JishaMsgQueue;
    /// <summary>
    /// Increments one of four debug counters and shows it on that counter's label. Type values
    /// outside 1 to 4 change nothing.
    /// </summary>
    public void SetTestLabel(int type)
    {
        switch (type)
        {
            case 1:
                this.damageReq++;
                this.DamageReqLabel.text = "伤害上报" + this.damageReq;
                break;
            case 2:
                this.damageNotify++;
                this.DamageNotifyLabel.text = "伤害下发" + this.damageNotify;
                break;
            case 3:
                this.OperationReq++;
                this.OperationReqLabel.text = "动作上报" + this.OperationReq;
                break;
            case 4:
                this.OperationNotify++;
                this.OperationNotifyLabel.text = "动作下发" + this.OperationNotify;
                break;
        }
    }
    /// <summary>
    /// InitBattleType must run first, because Update branches on m_battleType from the next frame.
    /// After that, a match-start event is sent to TalkingDataGA carrying the role UID, the local
    /// time and the battle name.
    /// </summary>
    private void Start()
    {
        InitBattleType();
        //统计玩家进入对战模式
        Dictionary<string, object> dataDic = new Dictionary<string, object>();
        dataDic.Add("BattleInfo", "用户" + GameKernel.Get<IDatacenter>().GetTheRoleData().UID + "在时间" + System.DateTime.Now.ToLocalTime().ToString() + "开启了一局名为" + GameKernel.Get<IBattlesys>().GetBattleName() + "的比赛");
        TalkingDataGA.OnEvent("玩家开启一场比赛", dataDic);
    }

    public UIFight()
    {
    }
    private void Update()
    {
        // Classic and ranked modes share this loop: signal refresh, elapsed-time update, warnings,
        // HP sync, end of match, timeout and the wait overlay.
        if (m_battleType == BattleType.BattleType_Classic || m_battleType == BattleType.BattleType_Paiwei)
        {
            SinaleCd -= Time.deltaTime;
            if (SinaleCd < 0)
            {
                SetSignal();
                SinaleCd = 2;
            }
            if (startTimeStamp != -999)
            {
                // The elapsed time comes from wall-clock stamps, not from deltaTime, so it stays
                // correct after the app pauses.
                this.LastTime = StringUtility.GetTimeStampint() - startTimeStamp;
            }
            if (GameBegin)
            {
                // Worked example: with curMatchTime 300 and LastTime 250, the label shows 50
                // remaining. That is under 60, so the red tween starts, but it is not yet under
                // 30.
                if (this.LastTime <= curMatchTime)
                {
                    TimeLabel.text = StringUtility.SecondsToHMS((int)(curMatchTime - this.LastTime));

                    if (showLast60)
                    {
                        if (curMatchTime - this.LastTime < 60f)
                        {
                            TimeLabel.color = Color.red;
                            BeginTweenTimeLabel();

                        }
                    }

                    if (showLast30)
                    {
                        if (curMatchTime - this.LastTime < 30f)
                        {
                            ShowLast30();
                        }
                    }

                    if (showLast5)
                    {
                        // The check is against 6 rather than 5 so that the countdown starts within
                        // the last whole seconds. Daojishi clears showLast5 before its first
                        // yield, which is why it cannot be started twice.
                        if (curMatchTime - this.LastTime < 6f)
                        {
                            StartCoroutine(Daojishi());
                        }
                    }

                    // Only PvP matches sync HP with the battle system, throttled by HpUpdateCd.
                    if (GameKernel.Get<ISkillsys>().GetPVPFlag())
                    {
                        this.HpUpdateCd -= Time.deltaTime;
                        if (this.HpUpdateCd < 0)
                        {
                            GameKernel.Get<IBattlesys>().OnReqUpdateHp();
                            this.HpUpdateCd = 1f;
                        }
                    }
                }
                else
                {
                    //结束父子关系                    
                    foreach (KeyValuePair<ulong, GameObject> pointer in GameKernel.Get<IBattlesys>().GetPlayerCenter().m_mapPlayer)
                    {
                        pointer.Value.SetActive(false);
                    }
                    UISystem.Instance.CreateTheUIByName("UIZhezhao");
                    GameBegin = false;
                    if (!GameKernel.Get<ISkillsys>().GetPVPFlag())
                    {
                        GameKernel.Get<IBattlesys>().DealwithPveEnd();
                    }
                }
            }
            // This check runs whether or not GameBegin is set. Once elapsed time passes the match
            // length by more than 30, for example LastTime 331 against curMatchTime 300, the UI
            // shows the network-loss panel, where either button requests the match end, and this
            // HUD is destroyed.
            if (this.curMatchTime - this.LastTime < -30)
            {
                UISystem.Instance.DestroyTheUIByName("UIZhezhao");
                ChoosePanel.ChooseOkHandle ok = delegate()
                {
                    GameKernel.Get<IBattlesys>().ReqMatchEnd();
                };
                ChoosePanel.ChooseCancelHandle cancel = delegate()
                {
                    GameKernel.Get<IBattlesys>().ReqMatchEnd();
                };
                UISystem.Instance.showChoosePanel(ok, cancel, "网络不佳，断开连接。请点击回到主界面");
                UISystem.Instance.DestroyTheUIByName("UIFight");
            }

            // The wait overlay counts down on deltaTime; the first frame it drops to zero or below hides
            // the overlay and starts the match locally. A value that starts at or below zero never
            // enters this block.
            if (this.curWaitTime > 0)
            {
                this.curWaitTime -= Time.deltaTime;
                zhezhaoLabel.text = StringUtility.SecondsToHMS((int)this.curWaitTime);
                if (this.curWaitTime <= 0)
                {
                    zhezhao.SetActive(false);
                    GameKernel.Get<IBattlesys>().MatchBeginSelf();
                }
            }
        }
        else if (m_battleType == BattleType.BattleType_Tower)
        {
            TowerUpdate();
        }
        else if(m_battleType == BattleType.BattleType_ChijiPre)
        {
            UpdatePreChiji();
        }
        else if (m_battleType == BattleType.BattleType_Chiji)
        {
            UpdateChiji();
        }
    }
    /// <summary>
    /// Only the states listed here set m_battleType, and the ranked, pre-chiji and chiji modes also
    /// build their own widgets here. The tower mode is entered through InitTower, not from the game
    /// state.
    /// </summary>
    private void InitBattleType()
    {
        EnmGameState nCurstate = GameKernel.Get<IGameState>().GetCurGameState();
        switch (nCurstate)
        {
            case EnmGameState.GS_BATTLE_GONGCHANG:
            case EnmGameState.GS_BATTLE_SENLIN:
                m_battleType = GameKernel.Get<EVBEZA.IBattlesys>().GetTheBattleType();
                if (m_battleType == BattleType.BattleType_Paiwei)
                {
                    this.initRanking();
                }
                break;
            case EnmGameState.GS_PRECHIJI:
                m_battleType = BattleType.BattleType_ChijiPre;
                initChijiPre();
                break;
            case EnmGameState.GS_CHIJI:
                m_battleType = BattleType.BattleType_Chiji;
                initChiji();
                break;
        }
    }
    /// <summary>
    /// Converts the SDK signal string into a sprite name. The part after the slash selects the wifi
    /// sprite set (1) or the 4G set (0), and any unrecognised string falls back to the lowest wifi
    /// sprite.
    /// </summary>
    private void SetSignal()
    {
        singanal = SdkManager.Instance.GetSignal();
        switch (singanal)
        {
            case "0/1": //wifi 满
            case "1/1":
                singanalStr = "xinhao-3";
                break;
            case "0/0": // 4G 满
            case "1/0":
                singanalStr = "4G-3";
                break;
            case "2/1": // wifi 中
                singanalStr = "xinhao-2";
                break;
            case "2/0": // 4G 中
                singanalStr = "4G-2";
                break;
            case "4/1": // wifi 低
            case "3/1":
                singanalStr = "xinhao-1";
                break;
            case "4/0": // 4G 低
            case "3/0":
                singanalStr = "4G-1";
                break;
            default:
                singanalStr = "xinhao-1";
                break;
        }
        signalSprit.spriteName = singanalStr;
    }
    private void OnDisable()
    {
    }
    /// <summary>
    /// Records the start stamp that all later LastTime values are measured from. It also runs the
    /// first-battle guide check, so calling this more than once would register guide skills again.
    /// </summary>
    public void SetMatchTime(float time)
    {
        this.startTimeStamp = StringUtility.GetTimeStampint();
        this.curMatchTime = time;
        DoFiestBattle();
    }
    /// <summary>
    /// A non-positive time becomes 5. That keeps the overlay countdown in Update running, so
    /// MatchBeginSelf is still reached.
    /// </summary>
    public void SetWaitTime(float time)
    {
        if (time <= 0)
        {
            time = 5;
        }
        this.curWaitTime = time;
    }
    public void SetzhezhaoLabel(string txtZhezhao)
    {
        this.zhezhaoLabel.text = txtZhezhao;
    }
    private void DoFiestBattle()
    {

        // In the first-battle guide, skills 1, 6 and 2 go into the first three unlocked buttons in
        // that order before the guide UI starts.
        if (GameKernel.Get<IGuidesys>().GetEnumGuideType() == EnumGuideType.EnumGuideType_diyichangzhandou)
        {
            RegistSkill(1);
            RegistSkill(6);
            RegistSkill(2);

            UISystem.Instance.CreateTheUIByName("UILead", false);
            UIComponent<UILead>.Instance.InitFirstBattle();
        }

    }
    /// <summary>
    /// 复活
    /// </summary>
    /// <param name="i"></param>
    public void ReBornUI(int i)
    {
        this.StartCoroutine(this.WaitForReborn(i));
    }
    /// <summary>
    /// Counts down from k, one second per step. For example, k = 3 shows 3, 2 and 1, and the player
    /// is reborn after about 3 seconds. If k is 0 or less, the player is reborn at once with no
    /// countdown.
    /// </summary>
    IEnumerator WaitForReborn(int k)
    {
        this.RebornTime.transform.parent.gameObject.SetActive(true);
        for (int i = k; i > 0; i--)
        {
            this.RebornTime.text = "[00ff00]" + i + "[-]秒之后复活";
            yield return new WaitForSeconds(1);
        }
        GameKernel.Get<IBattlesys>().RebornPlayer();
        this.RebornTime.transform.parent.gameObject.SetActive(false);

    }
    private void Joystick_On_JoystickHolding(Joystick joystick)
    {
        if (joystick.m_JoyStickType == JoyStickType.JoyStickType_Skill)
        {
            if (joystick.m_attachedBtn != null)
            {
                SkillBtnTpe skillType = joystick.m_attachedBtn.skillbtnType;
            }
        }

    }

    private void Joystick_On_JoystickMoveEnd(Joystick joystick)
    {
        if (joystick.m_JoyStickType == JoyStickType.JoyStickType_Skill)
        {
            if (joystick.m_attachedBtn != null)
            {
                SkillBtnTpe skillType = joystick.m_attachedBtn.skillbtnType;
            }
        }
    }

    public void QuitMatch()
    {
        GameKernel.Get<IBattlesys>().OnQuitRoom();
    }

    /// <summary>
    /// Skill id 5 is remapped to 6 before binding. The skill goes into the first unlocked button,
    /// which is then locked. If every button is already locked, the skill is not bound anywhere.
    /// </summary>
    public void RegistSkill(int SkillId)
    {
        //dash
        if (SkillId == 5)
        {
            SkillId = 6;
        }
        for (int i = 0; i < m_skillBtn.Length; i++)
        {
            if (m_skillBtn[i].isLocked == false)
            {
                m_skillBtn[i].isLocked = true;
                m_skillBtn[i].InitSkillBtn(SkillId);
                break;
            }
        }
    }

    /// <summary>
    /// Buffs shown on screen, keyed by their BuffItemInfo. Removed elements are parked under
    /// BuffUnusedContainer so they can be reused.
    /// </summary>
    private Dictionary<BuffItemInfo, BuffElement> m_BuffDic = new Dictionary<BuffItemInfo, BuffElement>();
    public void RegistBuff(BuffItemInfo m_buffInfo)
    {
        // Deactivating the tip and then reactivating it, with both tweens reset, replays the tip
        // animation even while it is still showing.
        if (BuffTip.activeSelf)
        {
            BuffTip.SetActive(false);
        }

        BuffTip.GetComponent<UILabel>().text = m_buffInfo.name;
        BuffTip.SetActive(true);
        BuffTip.GetComponent<TweenPosition>().ResetToBeginning();
        BuffTip.GetComponent<TweenPosition>().PlayForward();
        BuffTip.GetComponent<TweenAlpha>().ResetToBeginning();
        BuffTip.GetComponent<TweenAlpha>().PlayForward();

        BuffElement tempBuffElement;
        // If the same buff key is already shown, its element is refilled and no new icon is added.
        if (m_BuffDic.TryGetValue(m_buffInfo, out tempBuffElement))
        {
            tempBuffElement.ReFillbuff(m_buffInfo);
            return;
        }
        GameObject go;
        // An element is taken from the unused pool when one is there, and instantiated only when
        // the pool is empty. A pooled element was scaled to zero on removal, so setting the scale
        // to one makes it visible again.
        if (this.BuffUnusedContainer.childCount == 0)
        {
            go = UnityEngine.Object.Instantiate(this.m_BuffElementPrefab) as GameObject;
        }
        else
        {
            go = this.BuffUnusedContainer.GetChild(0).gameObject;
        }
        tempBuffElement = go.GetComponent<BuffElement>();
        tempBuffElement.AttachBuff(m_buffInfo);
        tempBuffElement.transform.SetParent(this.BuffContainer.transform);
        tempBuffElement.transform.localScale = Vector3.one;
        BuffContainer.Reposition();
        // Reposition runs after reparenting so the grid closes the gap left by the moved element.
        m_BuffDic.Add(m_buffInfo, tempBuffElement);
    }

    public void OnBuffTipEnd()
    {
        BuffTip.SetActive(false);
    }

    /// <summary>
    /// Hides an element by moving it to the unused container and scaling it to zero, so it can be
    /// reused later. A key that is not registered is ignored.
    /// </summary>
    public void UnRegistBuff(BuffItemInfo m_buffInfo)
    {
        BuffElement tempBuffElement;
        if (m_BuffDic.TryGetValue(m_buffInfo, out tempBuffElement))
        {
            tempBuffElement.transform.SetParent(this.BuffUnusedContainer);
            tempBuffElement.transform.localScale = Vector3.zero;
            BuffContainer.Reposition();
            m_BuffDic.Remove(m_buffInfo);
        }
    }

    public void OnScoreChange(List<Rankinfo> curRanklist, Rankinfo selfRankinfo, int killNum, int DieNum, int helpKillNum)
    {
        for (int i = 0; i < m_ranklist.Length; i++)
        {
            // A row is highlighted as the player's own when its ranking value matches the player's
            // ranking.
            m_ranklist[i].OnScoreChange(curRanklist[i], curRanklist[i].ranking == selfRankinfo.ranking);
        }
        selfScore.OnScoreChange(selfRankinfo, true);
        killNumLabel.text = killNum.ToString();
        DieNumLabel.text = DieNum.ToString();
        HelpKillNum.text = helpKillNum.ToString();
    }

    public void ShowBattleTip(BattleTipType type, string playerName, bool ifOnlyDie)
    {

    }

    public void OnExpAdd(int level, int exp, int expMax)
    {
        this.Levellabel.text = "lv." + level;
        // Uses float division, so an expMax of 0 does not throw. Example: exp 30 and expMax 120
        // give a fill of 0.25.
        this.ExpSprit.fillAmount = (float)exp / (float)expMax;
    }

    /// <summary>
    /// Rolls only while the roll panel is hidden. The SkillManager is found through the Player tag
    /// on first use and then cached. OnClickSelectSkill uses that cached reference, so this method
    /// must have run first.
    /// </summary>
    public void CheckSkillRoll()
    {
        if (this.RoleItemAnimation.gameObject.activeSelf == false)
        {
            if (mSkillManager == null)
            {
                mSkillManager = GameObject.FindGameObjectWithTag("Player").GetComponent<SkillManager>();
            }
            mSkillManager.GetRandomSkill();
        }
    }

    /// <summary>
    /// Resets all three slots to the spinning grid with the result sprite hidden, then stores the
    /// ids that OnSkillAnimStop and OnClickSelectSkill read. SkillIdArray needs at least three
    /// entries.
    /// </summary>
    public void OnSkillRoll(int[] SkillIdArray)
    {
        for (int i = 0; i < 3; i++)
        {
            this.RoleItemAnimation.transform.FindChild("Grid" + (i + 1)).localScale = Vector3.one;
            this.RoleItemAnimation.transform.FindChild("Sprite" + i).localScale = Vector3.zero;
        }
        this.RoleItemAnimation.gameObject.SetActive(true);
        this.RoleItemAnimation.Play("RoleItem");
        curSkillIdArray = SkillIdArray;
    }

    /// <summary>
    /// Reveals one slot: the grid is hidden and the skill picture is shown. The skill's IfZhuanshu
    /// value, 0, 1 or 2, picks the frame sprite, and any other value keeps the previous frame. Slot
    /// 2 being revealed stops the roll animation.
    /// </summary>
    public void OnSkillAnimStop(int index)
    {
        this.RoleItemAnimation.transform.FindChild("Grid" + (index + 1)).localScale = Vector3.zero;
        this.RoleItemAnimation.transform.FindChild("Sprite" + index).localScale = Vector3.one;
        SkillInfo skillinfo = GameKernel.Get<IResBindata>().GetSkillInfo(curSkillIdArray[index],1);
        string picname = StringUtility.UTF8BytesToString(ref skillinfo.PicResourcePath);
        RoleItemAnimation.transform.FindChild("Sprite" + index).GetComponent<UISprite>().spriteName = picname;
        RoleItemAnimation.transform.FindChild("Sprite" + index).GetComponent<UIButton>().normalSprite = picname;
        if (skillinfo.IfZhuanshu == 0)
        {
            RoleItemAnimation.transform.FindChild("Sprite" + index + "/Sprite").GetComponent<UISprite>().spriteName = "tianfu-tongyong";
        }
        else if (skillinfo.IfZhuanshu == 1)
        {
            RoleItemAnimation.transform.FindChild("Sprite" + index + "/Sprite").GetComponent<UISprite>().spriteName = "tianfu-teshu";
        }
        else if (skillinfo.IfZhuanshu == 2)
        {
            RoleItemAnimation.transform.FindChild("Sprite" + index + "/Sprite").GetComponent<UISprite>().spriteName = "tianfu-zhuanshu";
        }
        this.Skillnames[index].text = StringUtility.UTF8BytesToString(ref skillinfo.SkillName);
        if (index == 2)
        {
            this.RoleItemAnimation.Stop();
        }
    }

    /// <summary>
    /// The chosen slot is found from the clicked object's name, Sprite0 to Sprite2, and maps to the
    /// matching rolled id. Other names add nothing, but all three skill names are still cleared.
    /// </summary>
    public void OnClickSelectSkill(GameObject g)
    {
        switch (g.name)
        {
            case "Sprite0":
                mSkillManager.AddSkill(curSkillIdArray[0]);
                break;
            case "Sprite1":
                mSkillManager.AddSkill(curSkillIdArray[1]);
                break;
            case "Sprite2":
                mSkillManager.AddSkill(curSkillIdArray[2]);
                break;
        }
        for (int i = 0; i < 3; i++)
        {
            Skillnames[i].text = string.Empty;
        }
    }

    /// <summary>
    /// Visibility is toggled by scale rather than by deactivation, so the object stays active.
    /// </summary>
    public void SerZhimangzhezhao(bool Flag)
    {
        if (Flag)
        {
            this.BlindZhezhao.transform.localScale = Vector3.one;
        }
        else
        {
            this.BlindZhezhao.transform.localScale = Vector3.zero;
        }
    }

    public void ShowSkillTip(string str)
    {
        if (SkillTip.activeSelf)
        {
            SkillTip.SetActive(false);
        }

        SkillTip.GetComponent<UILabel>().text = str;
        SkillTip.SetActive(true);
        SkillTip.GetComponent<TweenPosition>().ResetToBeginning();
        SkillTip.GetComponent<TweenPosition>().PlayForward();
        SkillTip.GetComponent<TweenScale>().ResetToBeginning();
        SkillTip.GetComponent<TweenScale>().PlayForward();
        SkillTip.GetComponent<TweenAlpha>().ResetToBeginning();
        SkillTip.GetComponent<TweenAlpha>().PlayForward();
    }

    public void OnSkillTipEnd()
    {
        SkillTip.SetActive(false);
    }

    /// <summary>
    /// A new banner starts at once only when the animator is on its idle clip. Otherwise it waits
    /// in the queue for the running 2-second chain to reach it.
    /// </summary>
    public void EnqueueJishatexiao(int i)
    {
        if (JishaQueue == null)
        {
            JishaQueue = new Queue<int>();
        }
        JishaQueue.Enqueue(i);

        string name = JishaAnim.GetCurrentAnimationClipState(0)[0].clip.name;
        if (name.Equals("UI_JishaIdle"))
        {
            ShowJishaAnim();
        }
    }

    /// <summary>
    /// Numbers above 8 are clamped, so a streak of 11 shows banner 8 and plays audio 8. Each banner
    /// schedules the next one 2 seconds later until the queue is empty.
    /// </summary>
    public void ShowJishaAnim()
    {
        if (JishaQueue.Count > 0)
        {
            int i = JishaQueue.Dequeue();
            if (i > 8)
            {
                i = 8;
            }
            JishaAnim.transform.FindChild("Sprite3").GetComponent<UISprite>().spriteName = "jishabiaoxian-" + i;
            JishaAnim.Play("UI_JishaRun");
            AudioSystem.Instance.Play("Audio/MultiKill_" + i, GameKernel.Get<IBattlesys>().GetHero().transform.position, 0.6f);

            StartCoroutine(waitForNextAnim());
        }
    }

    public IEnumerator waitForNextAnim()
    {
        yield return new WaitForSeconds(2);
        ShowJishaAnim();
    }

    /// <summary>
    /// Shows 5 down to 1 at one-second steps and then hides the widget. The flag is cleared before
    /// the first yield, so the Update frame that starts this coroutine already sees it as false.
    /// </summary>
    public IEnumerator Daojishi()
    {
        showLast5 = false;
        this.GoDaojishi.SetActive(true);
        UISprite daojishiSprite = GoDaojishi.transform.FindChild("Num").GetComponent<UISprite>();
        daojishiSprite.spriteName = "daojishi-5";
        yield return new WaitForSeconds(1);
        daojishiSprite.spriteName = "daojishi-4";
        yield return new WaitForSeconds(1);
        daojishiSprite.spriteName = "daojishi-3";
        yield return new WaitForSeconds(1f);
        daojishiSprite.spriteName = "daojishi-2";
        yield return new WaitForSeconds(1f);
        daojishiSprite.spriteName = "daojishi-1";
        yield return new WaitForSeconds(1f);
        this.GoDaojishi.SetActive(false);
    }

    public void ChangeBullet()
    {
        GameKernel.Get<IBattlesys>().GetHero().GetComponent<PlayerCtrl>().CheckChangeBullet();
    }

    /// <summary>
    /// Clearing showLast30 keeps Update from showing this again. hideLast30 does not set the flag
    /// back.
    /// </summary>
    public void ShowLast30()
    {
        Golast30.SetActive(true);
        showLast30 = false;
    }

    public void hideLast30()
    {
        Golast30.SetActive(false);
    }

    public void BeginTweenTimeLabel()
    {
        TimeLabel.GetComponent<TweenColor>().enabled = true;
        showLast60 = false;
    }

    /// <summary>
    /// 通天塔
    /// </summary>
    public void InitTower()//关卡相关初始化
    {
        TowerContainer.SetActive(true);
        curLoop = 0;
        TowerHp = 10;
        MaxLoopNum = GameKernel.Get<IResBindata>().GetMaxTowerLoopNum();
        CurScore = 200;
        int towerStartGold = GameKernel.Get<IBattlesys>().GetHero().GetComponent<PlayerAttribute>().TowerBattleStartCoin;
        if (towerStartGold > 0)
        {
            CurScore = 200 + towerStartGold;
            UISystem.Instance.showTip("金光幻神之翼:初始建设资金增加100！");
        }
        else
        {
            this.CurScore = 200;
        }
        TowerWaitMonsterTime = DelyMonsterBurnTime;
        TowerGameBegin = true;
        TowerWaitMons = true;
        this.m_battleType = BattleType.BattleType_Tower;
        LabelCurScore.text = "积分:[00d420]" + CurScore.ToString() + "[-]";
        LabelCurLoop.text = "第[00d420]" + curLoop + "[-]波";
        LabelTowerHp.text = TowerHp.ToString() + "/10";
        LabelCurGold.text = "0";
        startTimeStamp = StringUtility.GetTimeStampint();
        curMatchTime = 300;
        paihangbangGo.SetActive(false);
        TimeGo.SetActive(false);
        MapGo.SetActive(false);
    }

    /// <summary>
    /// While waiting for a wave, the countdown runs on deltaTime, and reaching zero hands off to
    /// OnMonsWaitTimeEnd. The tower timer uses wall-clock stamps against a curMatchTime of 300 and
    /// stops updating once that time has passed.
    /// </summary>
    public void TowerUpdate()// 其他相关数据刷新
    {
        if (TowerGameBegin)
        {
            if (TowerWaitMons)
            {
                TowerWaitMonsterTime -= Time.deltaTime;
                LabelMonsterComing.text = "距离下一波[00d420]" + (int)TowerWaitMonsterTime + "[-]秒";
                if (TowerWaitMonsterTime <= 0)
                {
                    OnMonsWaitTimeEnd();
                }
            }
            LastTime = StringUtility.GetTimeStampint() - startTimeStamp;
            if (LastTime <= curMatchTime)
            {
                towerTimeLabel.text = StringUtility.SecondsToHMS((int)(curMatchTime - LastTime));
            }
        }
    }

    /// <summary>
    /// Clearing TowerWaitMons stops the countdown. It starts again only when OnCurTurnEnd is
    /// called. The loop counter goes up before the wave is created, so the first wave is number 1.
    /// </summary>
    public void OnMonsWaitTimeEnd()
    {
        TowerWaitMons = false;
        curLoop++;
        LabelCurLoop.text = "第[00d420]" + curLoop + "[-]波";
        this.LabelMonsterComing.text = string.Empty;
        LabelMonsterComing.gameObject.SetActive(false);
        GameKernel.Get<IBattlesys>().CreateTowerMonster(curLoop);
    }

    public bool GetTowerClick()
    {
        return HasTowerClick;
    }

    public void SetTowerClick(bool value)
    {
        HasTowerClick = value;
    }

    /// <summary>
    /// Re-arms the full wave delay and shows the countdown label again for the next wave.
    /// </summary>
    public void OnCurTurnEnd()
    {
        TowerWaitMonsterTime = DelyMonsterBurnTime;
        TowerWaitMons = true;
        LabelMonsterComing.gameObject.SetActive(true);
        m_battleType = BattleType.BattleType_Tower;
    }

    /// <summary>
    /// Adds score to the running total. The gold label is set straight from the argument, not from
    /// a sum.
    /// </summary>
    public void OnScoreAdd(int score, int gold)
    {
        CurScore += score;
        LabelCurScore.text = "积分:[00d420]" + CurScore.ToString() + "[-]";
        LabelCurGold.text = gold.ToString();
    }

    /// <summary>
    /// Replaces the score instead of adding to it, unlike OnScoreAdd.
    /// </summary>
    public void OnScoreChange(int score)
    {
        this.CurScore = score;
        LabelCurScore.text = "积分:[00d420]" + CurScore.ToString() + "[-]";
    }

    /// <summary>
    /// HP is clamped at 0. For example, 7 HP hit for 12 shows 0/10.
    /// </summary>
    public void OnTowerDamage(int damage)
    {
        TowerHp -= damage;
        if (TowerHp <= 0)
        {
            TowerHp = 0;
        }
        LabelTowerHp.text = TowerHp.ToString() + "/10";
    }

    /// <summary>
    /// 排位赛
    /// </summary>
    public void initRanking()//初始化
    {
        RankingContainer.SetActive(true);
        this.m_battleType = BattleType.BattleType_Paiwei;
        TimeLabel = RankingContainer.transform.FindChild("TimeLabel").GetComponent<UILabel>();
        this.TimeGo.SetActive(false);
    }

    public void OnRankingScoreChange(CsNOTIFY_RANKING_GAME_SCORE_CHANGE msg)//分数改变
    {
        for (int i = 0; i < m_ranklist.Length; i++)
        {
            m_ranklist[i].OnScoreChange(msg.ranking_list[i], msg.ranking_list[i].ranking == msg.self_ranking.ranking);
        }
        selfScore.OnScoreChange(msg.self_ranking, true);
        killNumLabel.text = msg.self_killNum.ToString();
        DieNumLabel.text = msg.self_dieNum.ToString();
        HelpKillNum.text = msg.self_helpKillNum.ToString();
        // The player's own camp always appears in camp1Score. For a player in camp 2, camp2_score
        // is written to camp1Score and camp1_score to camp2Score.
        if (GameKernel.Get<IBattlesys>().GetCampId() == 1)
        {
            camp1Score.text = msg.camp1_score.ToString();
            camp2Score.text = msg.camp2_score.ToString();
        }
        else
        {
            camp2Score.text = msg.camp1_score.ToString();
            camp1Score.text = msg.camp2_score.ToString();
        }
    }

    /// <summary>
    /// 吃鸡荒岛
    /// </summary>

    public void initChijiPre()
    {
        GameBegin = true;
        zhezhao.gameObject.SetActive(false);
        this.TimeGo.SetActive(false);
        paihangbangGo.SetActive(false);
        this.PreChijiContainer.SetActive(true);
    }

    public void initChiji()
    {
        JishaMsgQueue = new Queue<string>();
        GameBegin = true;
        zhezhao.gameObject.SetActive(false);
        this.ChijiContainer.SetActive(true);
        paihangbangGo.SetActive(false);
        List<int> skillList=GameKernel.Get<IChijiSys>().GetChijidaojuList();
        // Binds at most three of the carried items, each mapped to a skill id through
        // getidByIndex, and then clears the list so the items are not bound again.
        for (int i = 0; i < skillList.Count && i < 3; i++)
        {
            
            RegistSkill(this.getidByIndex(skillList[i]));
        }
        GameKernel.Get<IChijiSys>().ClearDaojuList();
        jishaNum = 0;
        // Redirects TimeLabel to the chiji container. UpdateChiji stays idle until chijiBegin is
        // set and SetMatchTime has supplied the start stamp and the match length.
        this.TimeLabel = ChijiContainer.transform.FindChild("Time/TimeLabel").GetComponent<UILabel>();
        this.TimeGo.SetActive(false);
        MapGo.transform.FindChild("Sprite/Score").gameObject.SetActive(false);
    }
    

    public void UpdatePreChiji()
    {
        if (GameKernel.Get<IChijiSys>().GetcurChijiStatus() == ChijiGameStatus.ChijiGameStatus_PRE_GAME)
        {
            // Seconds left until the scheduled start. At 0 or below the label shows the
            // room-assignment status. Below -15, for example a start stamp of 1000 with the
            // current time at 1020, the quit panel opens and this HUD is destroyed.
            int timeStamp = (int)GameKernel.Get<IChijiSys>().GetChijiPreBattleStamp() - StringUtility.GetTimeStampint();
            if (timeStamp <= 0)
            {
                LabelPrechijiTime.text = "正在检测匹配人数并分配房间";
                if (timeStamp < -15)//15秒未成功转入战斗
                {
                    ChoosePanel.ChooseOkHandle ok = delegate()
                    {
                        GameKernel.Get<IBattlesys>().QuitRoom();
                    };
                    ChoosePanel.ChooseCancelHandle cancel = delegate()
                    {
                        GameKernel.Get<IBattlesys>().QuitRoom();
                    };
                    UISystem.Instance.showChoosePanel(ok, cancel, "目前匹配人数不足，请先退出等待下一轮大逃杀");
                    UISystem.Instance.DestroyTheUIByName("UIFight");
                }
            }
            else
            {
                timeStr = StringUtility.SecondsToHMS(timeStamp);
                LabelPrechijiTime.text = "距离比赛正式开始还有:" + timeStr;
            }
        }
    }

    /// <summary>
    /// Works like the classic loop but without the warnings. When time runs out, players are
    /// hidden, the award is requested and this HUD is destroyed.
    /// </summary>
    public void UpdateChiji()
    {
        if (chijiBegin)
        {
            this.LastTime = StringUtility.GetTimeStampint() - startTimeStamp;
            if (this.LastTime <= curMatchTime)
            {
                TimeLabel.text = StringUtility.SecondsToHMS((int)(curMatchTime - this.LastTime));
                this.HpUpdateCd -= Time.deltaTime;
                if (this.HpUpdateCd < 0)
                {
                    GameKernel.Get<IBattlesys>().OnReqUpdateHp();
                    this.HpUpdateCd = 1f;
                }
            }
            else
            {
                //结束父子关系                    
                foreach (KeyValuePair<ulong, GameObject> pointer in GameKernel.Get<IBattlesys>().GetPlayerCenter().m_mapPlayer)
                {
                    pointer.Value.SetActive(false);
                }
                UISystem.Instance.CreateTheUIByName("UIZhezhao");
                GameKernel.Get<IBattlesys>().ReqChijiAward(string.Empty);
                UISystem.Instance.DestroyTheUIByName("UIFight");
            }
        }
    }

    public void SetChijiStatus(string s)
    {
        this.LabelChijiStatus.text = s;
    }

    /// <summary>
    /// The object is toggled only when its state actually changes. SetSeflDuwuDamage, however, is
    /// called on every call with true, even if the object was already active.
    /// </summary>
    public void SetDmageGoActive(bool isActive)
    {
        if (isActive != damageGo.activeSelf)
        {
            this.damageGo.SetActive(isActive);
        }
        if(isActive==true)
        {
             GameKernel.Get<IBattlesys>().SetSeflDuwuDamage();
        }
    }

    /// <summary>
    /// A kill line waits in the queue while a tip is showing. It appears once CheckIfShowChijiTips
    /// is called again. The kill counter goes up only when the killer's name equals this role's
    /// name.
    /// </summary>
    public void OnDieNotify(CsNOTIFY_CHIJI_PERSON_DIE msg)
    {
        JishaMsgQueue.Enqueue(msg.killer_name + "[fe2c2c]击杀[-]" + msg.dead_name);
        if(!TipsLabel.gameObject.activeSelf)
        {
            CheckIfShowChijiTips();
        }
        if (msg.killer_name == GameKernel.Get<IDatacenter>().GetTheRoleData().m_strName)
        {
            this.jishaNum++;
            JishaLabel.text = jishaNum.ToString();
        }
        CunhuoLabel.text = msg.person_num + "人";

        
    }

    /// <summary>
    /// Shows the next queued line, or hides the label when the queue is empty. The alpha tween is
    /// restarted either way.
    /// </summary>
    public void CheckIfShowChijiTips()
    {
        if (JishaMsgQueue.Count > 0)
        {
            TipsLabel.text = JishaMsgQueue.Dequeue();
            TipsLabel.gameObject.SetActive(true);
        }
        else
        {
            TipsLabel.gameObject.SetActive(false);
        }
        TipsLabel.GetComponent<TweenAlpha>().ResetToBeginning();
        TipsLabel.GetComponent<TweenAlpha>().PlayForward();
    }

    /// <summary>
    /// Maps a carried-item index to a skill id. Several indices share an id; for example, 2 and 9
    /// both give 4. Any index not listed, such as 0 or 13, gives 1.
    /// </summary>
    public int getidByIndex(int i)
    {
        int id=1;
        switch (i)
        { 
            case 1:
                id=1;
                break;
            case 2:
            case 9:
                id=4;
                break;
            case 3:
                id=11;
                break;
            case 4:
                id=6;
                break;
            case 5:
                id=10;
                break;
            case 6:
            case 11:
                id=7;
                break;
            case 7:
            case 12:
                id=3;
                break;
            case 8:
            case 10:
                id=2;
                break;
        
        }
        return id;
    }
}
