/*
 * Runs the main-menu scene. It shows the currency and profile labels and a 3D preview of the
 * selected role. It also runs the sub-panels (roles, item upgrades, exchange, shop, mail, rooms,
 * settings, activities), which are switched through a stack of GameObjects. Most actions send a
 * JsonData carrying the user's UID through SocketIOComponent and handle the reply in a callback
 * that checks errno: 0 is success, and other codes show errstr or, in some handlers, open the
 * shop. Click handlers store a selection in a field that the later reply handler reads. Start
 * fills the UI and subscribes to push and system events, OnDestroy removes them, and Update drives
 * notices and timers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using EVBEZA;
using System;
using XX_cont;
using JALTEVIO.Framework;
using LitJson;
using SocketIO;
/// <summary>
/// Reached from other code as UIMainMenu.Instance. The sub-panels are recognised by their scene
/// names (RoleContainer, RoomContainer, MailContainer and others), which OnSubUIClick, OnClose,
/// SetBackGoName, OnclickHelp and SuitCamera compare as strings, so renaming one in the scene
/// changes which branch runs.
/// </summary>
public class UIMainMenu : UIComponent<UIMainMenu> {


    #region 角色更新
    /// <summary>
    /// Level-up panel for roles; OnUpdateRole fills it with the current and next-level equipment
    /// entries before opening it.
    /// </summary>
    public RoleUpdateContainer m_roleUpdateContainer;
    #endregion

    /// <summary>
    /// Navigation stack of open sub-panels. The room panel is pushed first by Adjust one frame
    /// after Start; OnSubUIClick pushes, OnClose pops and reopens the new top, and the top's name
    /// decides the camera angle, the back label and which help panel opens.
    /// </summary>
    public Stack<GameObject> m_UIStack = new Stack<GameObject>();

    #region MainMenu
    public UISprite headIcon;
    public UISprite SettingHeadIcon;
    public GameObject RoonContainer;

    public GameObject ShopUIGo;

    /// <summary>
    /// The 3D role model currently shown; ChangeRole destroys and replaces it, and OnDestroy
    /// destroys it together with the menu.
    /// </summary>
    private GameObject goHero;
    public UILabel goldLabel;
    public UILabel DiamondLabel;
    public UILabel zuanshiLabel;
    public UILabel yuanbaoLabel;

    public UILabel NameLabel;
    public UILabel UidLabel;
    public UILabel UIDMainMenuLabel;

    public UILabel BackLabel;

    public GameObject zhezhao;

    public TweenManager startTween;
    public FashionContainer fashonUI;
    public UILabel RoleLevelLabel;
    /// <summary>
    /// True while the role panel is on top; ChangeRole reads it so a freshly created model gets the
    /// same Animator Speed, 1 or 0.
    /// </summary>
    private bool RoleUiFlag = false;
    private bool MatchUiFlag = false;
    /// <summary>
    /// Countdown in seconds to the next signal and mail-dot refresh; it starts at 0 so the first
    /// Update refreshes at once, then it resets to 2.
    /// </summary>
    private float SinaleCd = 0.0f;

    #region 角色
    public Transform TouchPlayer;

    public GameObject PrefabRoleSelectElement;

    /// <summary>
    /// Maps each role button created in InitRole to its config row, so handlers that receive the
    /// button GameObject can find the role.
    /// </summary>
    public Dictionary<GameObject, XX_cont.RoleAttributeInfo> m_dicRoleinfoToGo = new Dictionary<GameObject, XX_cont.RoleAttributeInfo>();

    /// <summary>
    /// Role list from IResBindata, including the robot rows that InitRole skips.
    /// </summary>
    private List<XX_cont.RoleAttributeInfo> m_roleList;

    public UIGrid RoleSelectGrid;

    public GameObject GoFightBtn;

    public GameObject BuyBtn;

    public GameObject UpdateBtn;

    public UILabel RoleNameLabel;
    public UILabel HpLabel;
    public UILabel AttackLabel;
    public UILabel AttakSpeedLabel;
    public UILabel MoveSpeedLabel;
    public UILabel CritScaleLabel;
    public UILabel CritDamageLabel;
    public UILabel BulletManLabel;
    public UILabel ReloadLabel;
    public UILabel ArmNameLabel;
    public UILabel ArmDescLabel;

    public UITexture armIcon;
    /// <summary>
    /// Config row of the role last shown by OnSelectRole; the buy and change-role requests send its
    /// ID.
    /// </summary>
    private XX_cont.RoleAttributeInfo selectInfo;

    /// <summary>
    /// Button of the highlighted role, the one whose High child is shown.
    /// </summary>
    private GameObject selectRoleGo;
    /// <summary>
    /// Button of the role in use, marked by its zhan child; it can differ from selectRoleGo while
    /// the player browses other roles.
    /// </summary>
    private GameObject FightRoleGo;
    #endregion

    #region 装备
    public GameObject ArmsIcon;
    public UIGrid ArmsGrid;
    public Transform ArrawLeft;
    public Transform ArrawRight;
    /// <summary>
    /// Stop that WaitPanelJustify moves kSlider towards: 0.001, 0.5 or 1.0, chosen in
    /// OnArmsIconHoverOver.
    /// </summary>
    private float CurSliderTargetValue = 0.0f;

    public UISlider kSlider;
    #endregion
    #endregion


    #region 兑换界面
    public GameObject ExchangeHelp;

    public GameObject ExchangeCheck;
    public GameObject ExchangePrefab;
    public UIGrid ExchangeGrid;
    /// <summary>
    /// Set by OnclickExchangeRemainInfo, read when the remain-info reply arrives and when the
    /// exchange is confirmed, and cleared by OnCloseExchange.
    /// </summary>
    private ExChangeItemInfo SelectedExItem = null;

    /// <summary>
    /// Exchange list elements to their item data; cleared and rebuilt on each list reply.
    /// </summary>
    private Dictionary<GameObject, ExChangeItemInfo> m_dicExchangeGo2Id = new Dictionary<GameObject, ExChangeItemInfo>();
    #endregion

    #region 商店界面
    public GameObject ShopElementPrefab;
    public UIGrid ShopGrid;
    public UIGrid ShopzuanshiGrid;
    public GameObject ShopHelp;
    public UIToggle zuanshiToggle;
    public UIToggle duijinquanToggle;
    /// <summary>
    /// Holds the elements of both shop grids, so a click from either grid resolves through this one
    /// map.
    /// </summary>
    private Dictionary<GameObject, ShopItemInfo> m_dicShopGo2Id = new Dictionary<GameObject, ShopItemInfo>();

    private ShopItemInfo SelectedShopInfo;
    #endregion

    #region 道具升级界面
    public GameObject PrefabItem;
    public UIGrid ItemUpdateDrid;

    /// <summary>
    /// Item upgrade elements to the itemUpdateInfo each one displays; after an unlock or upgrade
    /// reply the same object is recomputed in place and passed to the element again.
    /// </summary>
    public Dictionary<GameObject, itemUpdateInfo> m_dicItemUpdateToGo = new Dictionary<GameObject, itemUpdateInfo>();
    /// <summary>
    /// Element whose unlock or upgrade request is pending; the reply handlers look it up again in
    /// m_dicItemUpdateToGo.
    /// </summary>
    private GameObject selectGo;
    #endregion

    #region 邮件
    public GameObject Yesyoujian;
    public GameObject Noyoujian;

    public UIGrid mailGrid;
    public GameObject mailElemnt;
    public UILabel mailTitle;
    public UILabel mailDesc;
    public UILabel mailDeadLine;
    public UIGrid mailAwardGrid;
    public GameObject MailHelp;

    /// <summary>
    /// Mail list elements to their mail data; cleared and rebuilt on every mail list reply.
    /// </summary>
    private Dictionary<GameObject, mailInfo> m_dicGo2MailInfo = new Dictionary<GameObject, mailInfo>();
    /// <summary>
    /// Mail whose details are shown; null while the list is empty or being rebuilt before the first
    /// mail is selected.
    /// </summary>
    private mailInfo selectMailInfo = null;
    public Animator NewMailAnim;
    #endregion

    #region 赠送五朵金花
    public GameObject GivePanel;
    public UILabel GiveIdLabel;
    public UILabel GiveMoneyLabel;
    #endregion

    #region 房间界面
    public GameObject roomElement;
    public UIGrid roomGrid;
    public UIGrid AwardGrid;
    public GameObject roomHelpGo;
    public GameObject roomAwardContainer;
    public GameObject roomAwardElement;
    /// <summary>
    /// Room elements to room data from the last room-info reply; ChangeMatchPerson edits these
    /// entries in place.
    /// </summary>
    private Dictionary<GameObject, RoomInfo> m_dicGo2RoomInfo = new Dictionary<GameObject, RoomInfo>();

    private RoomInfo selectRoomInfo;
    public GameObject WaitPanel;
    /// <summary>
    /// Blocks a second start-match request until OnClickPVEBack resets it on any reply.
    /// </summary>
    private bool InMatch = false;
    #endregion

    #region 公告栏
    /// <summary>
    /// Room that the pending or current match request is for; read by OnClickPVEBack and
    /// OnReconnectMatch and set to null on a failed match reply.
    /// </summary>
    private RoomInfo SelectRoomInfo;
    public UILabel NoticeLabel;
    public UISprite NoticeBG;
    /// <summary>
    /// True while a notice is scrolling; CheckNotice takes the next message only when it is false,
    /// and OnNoticeBarEnd clears it.
    /// </summary>
    private bool isPlaying = false;
    private string noticeStr = string.Empty;
    private int noticeLength;
    private float NoticFlowTime = 0.0f;
    /// <summary>
    /// 广播推送队列
    /// </summary>
    private Queue<string> NoticQueue = new Queue<string>();
    #endregion

    #region 设置界面
    public GameObject SettingPanel;
    public UILabel settingNameLabel;

    /// <summary>
    /// Local copies of the saved switches, read from ISettingSys when the settings panel opens and
    /// flipped by the toggle handlers.
    /// </summary>
    private bool BGMSetting = false;
    private bool MusicSetting = false;

    public Transform BgmTransform;
    public Transform MusicTransform;
    #endregion

    public UISprite signalSprit;
    /// <summary>
    /// Raw value from SdkManager.GetSignal; SetSignal maps it to the sprite name stored in
    /// singanalStr.
    /// </summary>
    private string singanal;
    private string singanalStr;

    #region 活动
    public GameObject shouchog;
    public GameObject qiri;
    public GameObject zhuanpan;
    /// <summary>
    /// 美女大按钮
    /// </summary>
    public GameObject BtnGirl;
    #endregion

    #region 新技能系统
    public TalentContainer m_talentContainer;
    public GameObject TalentHelpGo;
    #endregion

    /// <summary>
    /// 任务
    /// </summary>
    public TaskContainer m_taskContainer;

    #region 红点
    /// <summary>
    /// 红点
    /// </summary>
    public Transform[] RedDots = null;
    #endregion

    public UILabel TimeLabel;
    /// <summary>
    /// Seconds left on the countdown shown in TimeLabel; Update counts it down while it is zero or
    /// more.
    /// </summary>
    float shilianchouTime = 0.0f;
    public ShilianchouPanel m_shilianchouUI;

    /// <summary>
    /// 修改昵称界面
    /// </summary>
    public ChangeNamePanel changeNamePanel;
    /// <summary>
    /// 修改头像界面
    /// </summary>
    public ChangeHeadIconPanel changeHeadPanel;
    /// <summary>
    /// 组队界面
    /// </summary>
    public TeamContainer m_teamUI;
    /// <summary>
    /// 包含组队界面的UI
    /// </summary>
    public GameObject teamContainer;
    /// <summary>
    /// 排位界面
    /// </summary>
    public RankingPrePanel m_rankingPreUI;
    /// <summary>
    /// 闯塔准备
    /// </summary>
    public TowerReadyPanel m_towerUI;
    /// <summary>
    /// 赤鸡
    /// </summary>
    public ChijiGamePanel m_chijiUI;
    /// <summary>
    /// 水果机
    /// </summary>
    public shuiguojiUI shuiguoji;

    #region 微信绑定界面
    public GameObject wxBindGo;
    #endregion

    private void Awake() {
        // The first-enter flag is cleared at once, so the activity list request and
        // SetActivityAppear run only on the first main-menu load.
        RoleUiFlag = false;

        if (GameKernel.Get<IActSys>().getFirstenter()) {
            GameKernel.Get<IActSys>().setFirstenter(false);
            GameKernel.Get<IActSys>().ReqCurActList();
            SetActivityAppear();
        }

        // Separately from the first-enter check, the qiri button is hidden on every load while
        // IActSys reports it off.
        if (!GameKernel.Get<IActSys>().getqiri()) {
            qiri.SetActive(false);
        }

    }

    // Use this for initialization
    void Start() {
        // Adjust opens the room panel on the next frame; the lines after it fill labels and lists
        // from the data center before any server reply arrives.
        StartCoroutine(Adjust());
        OnChangeHeadIcon();
        InitMainMenu();
        // InitRole sets selectRoleGo and FightRoleGo, which later code such as SetMatchUIFlag
        // reads once the room panel is pushed.
        InitRole();
        InitItem();
        ReqJiujijin();
        ReqRedPoint();
        // Each handler added here is removed in OnDestroy; a new subscription here needs a
        // matching removal there, or the handler stays attached after this component is gone.
        GameKernel.Get<IShopSys>().OnGoldChange += OnGoldChange;
        SocketIOComponent.Instance.On(((int)NetWorkTypeEnm.NOTIFY_MATCHED_PERSON_NUM).ToString(), OnMatchPersonNumNotify);
        SocketIOComponent.Instance.On(((int)NetWorkTypeEnm.NOTIFY_MATCH_NUM).ToString(), OnSaizhiNumNotify);
        SocketIOComponent.Instance.On(((int)NetWorkTypeEnm.NOTIFY_NOTICE_STATEMENT).ToString(), OnNoticeNotify);
        GameKernel.Get<ISettingSys>().OnNameChangeEvent += OnNameChange;
        GameKernel.Get<IChijiSys>().GetChijiInfo();

        GameKernel.Get<IGuidesys>().InitStep();
        GameKernel.Get<IFriendSys>().GetFriendList();
        GameKernel.Get<IFriendSys>().GetFriendChatList();

        // Shows or hides the WeChat bind entry from the saved IfBindWx flag.
        SiutWxBind();
    }

    /// <summary>
    /// Removes the same three socket handlers that OnDestroy removes.
    /// </summary>
    void OnDesdroy() {
        SocketIOComponent.Instance.Off(((int)NetWorkTypeEnm.NOTIFY_MATCHED_PERSON_NUM).ToString(), OnMatchPersonNumNotify);
        SocketIOComponent.Instance.Off(((int)NetWorkTypeEnm.NOTIFY_MATCH_NUM).ToString(), OnSaizhiNumNotify);
        SocketIOComponent.Instance.Off(((int)NetWorkTypeEnm.NOTIFY_NOTICE_STATEMENT).ToString(), OnNoticeNotify);
    }

    /// <summary>
    /// Waits one frame so the first push onto m_UIStack happens after Start has finished;
    /// OnSubUIClick on an empty stack pushes RoonContainer without closing anything, making it the
    /// bottom panel.
    /// </summary>
    IEnumerator Adjust() {
        yield return null;
        OnSubUIClick(RoonContainer);
    }

    // Update is called once per frame
    void Update() {
        // Runs every frame, but starts a new notice only when none is scrolling.
        CheckNotice();
        SinaleCd -= Time.deltaTime;
        // Example: with frames of 0.02 s, SinaleCd falls from 2.0 below 0 after about 100 frames,
        // so the signal icon and the mail dot update about every two seconds.
        if (SinaleCd < 0) {
            SetSignal();
            SinaleCd = 2.0f;
            CheckNewMail();
        }

        // ANDROID_BACK_BUTTON
        if (Input.GetKey(KeyCode.Escape)) {
            // Escape opens a confirm panel whose first callback quits the application and whose
            // second does nothing.
            UISystem.Instance.showChoosePanel(delegate {
                Application.Quit();
            }, delegate {

            }, "是否确认离开游戏");
        }

        // Example: after OnShilianchouRefresh sets 90, the label counts down from 90 seconds,
        // formatted by SecondsToHMS, until the value drops below 0. At start the value is 0, so
        // the first frame shows zero once and the countdown then stops.
        if (shilianchouTime >= 0) {
            shilianchouTime -= Time.deltaTime;
            TimeLabel.text = StringUtility.SecondsToHMS((int)shilianchouTime);
        }

    }

    void OnDestroy() {
        // Destroys the preview model, which Instantiate placed at the scene root and not under
        // this UI, then empties the notice queue and detaches every handler added in Start.
        if (goHero != null) {
            DestroyImmediate(goHero);
        }
        NoticQueue.Clear();
        SocketIOComponent.Instance.Off(((int)NetWorkTypeEnm.NOTIFY_MATCHED_PERSON_NUM).ToString(), OnMatchPersonNumNotify);
        SocketIOComponent.Instance.Off(((int)NetWorkTypeEnm.NOTIFY_MATCH_NUM).ToString(), OnSaizhiNumNotify);
        SocketIOComponent.Instance.Off(((int)NetWorkTypeEnm.NOTIFY_NOTICE_STATEMENT).ToString(), OnNoticeNotify);
        GameKernel.Get<ISettingSys>().OnNameChangeEvent -= OnNameChange;
        GameKernel.Get<IShopSys>().OnGoldChange -= OnGoldChange;
    }

    public GameObject GetGoHero() {
        // Returns the current preview model, or null before the first ChangeRole.
        return goHero;
    }



    public void InitMainMenu() {
        // Each value is read from the role data once; later currency changes reach the labels
        // through OnGoldChange.
        DiamondLabel.text = StringUtility.TransferNumber(GameKernel.Get<IDatacenter>().GetTheRoleData().diamond);
        zuanshiLabel.text = StringUtility.TransferNumber(GameKernel.Get<IDatacenter>().GetTheRoleData().zuanshi);
        goldLabel.text = StringUtility.TransferNumber(GameKernel.Get<IDatacenter>().GetTheRoleData().gold);
        yuanbaoLabel.text = StringUtility.TransferNumber(GameKernel.Get<IDatacenter>().GetTheRoleData().yuanbao);
        NameLabel.text = GameKernel.Get<IDatacenter>().GetTheRoleData().m_strName;
        settingNameLabel.text = GameKernel.Get<IDatacenter>().GetTheRoleData().m_strName;
        UidLabel.text = GameKernel.Get<IDatacenter>().GetTheRoleData().UID.ToString();
        UIDMainMenuLabel.text = "数字ID:" + GameKernel.Get<IDatacenter>().GetTheRoleData().UID.ToString();

        // When GetShouchong is true, the shouchog button is hidden and qiri moves to x=397, the
        // same shift that OnShouchongDisAppear and SetActivityAppear apply.
        if (GameKernel.Get<IActSys>().GetShouchong()) {
            shouchog.SetActive(false);
            qiri.transform.localPosition = new Vector3(397, 0, 0);
        }
        else {
            shouchog.SetActive(true);
        }
    }

    public void OnNameChange(string str) {
        NameLabel.text = str;
        settingNameLabel.text = str;
    }

    public void OnGoldChange(uint gold, uint Diamond) {
        // The gold and Diamond arguments are not read; all four labels are reread from the role
        // data, so the data center must already hold the new amounts when the event fires.
        DiamondLabel.text = StringUtility.TransferNumber(GameKernel.Get<IDatacenter>().GetTheRoleData().diamond);
        goldLabel.text = StringUtility.TransferNumber(GameKernel.Get<IDatacenter>().GetTheRoleData().gold);
        zuanshiLabel.text = StringUtility.TransferNumber(GameKernel.Get<IDatacenter>().GetTheRoleData().zuanshi);
        yuanbaoLabel.text = StringUtility.TransferNumber(GameKernel.Get<IDatacenter>().GetTheRoleData().yuanbao);
    }

    public void OnclickOldJingdian() {
        // Opens UIjingdian and then destroys this menu, which runs OnDestroy and its unsubscribes.
        UISystem.Instance.CreateTheUIByName("UIjingdian", true);
        UISystem.Instance.DestroyTheUIByName("UIMainMenu");
    }

    public void OnSubUIClick(GameObject go) {
        // Example: with the stack holding Room and a click on Mail, Mail's TweenManager.NeedPop
        // decides whether Room is popped or only closed beneath Mail; either way Mail is pushed,
        // opened and named on the back label. A click on the panel already on top only re-suits
        // the camera. On an empty stack the first panel is pushed and opened without closing
        // anything.
        if (m_UIStack.Count == 0) {
            m_UIStack.Push(go);
            TweenManager mgr = go.GetComponent<TweenManager>();
            mgr.OnOpen();
        }
        else {
            if (go != m_UIStack.Peek()) {
                TweenManager mgr = go.GetComponent<TweenManager>();
                GameObject lastGo = null;
                // NeedPop replaces the top instead of covering it, so closing go later returns to
                // the panel below the replaced one.
                if (mgr.NeedPop) {
                    lastGo = m_UIStack.Pop();
                    lastGo.GetComponent<TweenManager>().OnClose();
                }
                else if (go.name.Equals("TalentContainer")) {
                    lastGo = m_UIStack.Peek();
                    lastGo.GetComponent<TweenManager>().OnClose(true);
                }
                else {
                    lastGo = m_UIStack.Peek();
                    lastGo.GetComponent<TweenManager>().OnClose();
                }
                // The role and room flags follow which panel becomes the top and which one stops
                // being the top.
                if (go.name.Equals("RoleContainer")) {
                    SetRoleUIFlag(true);
                }
                if (lastGo.name.Equals("RoleContainer")) {
                    SetRoleUIFlag(false);
                }

                if (go.name.Equals("RoomContainer")) {
                    SetMatchUIFlag(true);
                }
                if (lastGo.name.Equals("RoomContainer")) {
                    SetMatchUIFlag(false);
                }

                m_UIStack.Push(go);
                mgr.OnOpen();
                SetBackGoName();
            }
        }

        // Runs on every call, including a click on the panel already on top.
        SuitCamera(m_UIStack.Peek().name);
    }

    void SetRoleUIFlag(bool flag) {
        // Speed 1 plays the model's moving animation while the role panel is showing and 0 idles
        // it; the flag is kept so ChangeRole can apply it to new models.
        RoleUiFlag = flag;
        if (goHero) {
            goHero.GetComponent<Animator>().SetFloat("Speed", flag ? 1 : 0);
        }
    }

    void SetMatchUIFlag(bool flag) {
        // Acts only when flag is true and a battle role exists. It reloads the model of the role
        // stored as curRoleInfo and reselects FightRoleGo, so after browsing other roles the room
        // view shows the role in use. A call with false changes nothing.
        if (FightRoleGo != null && flag) {
            this.MatchUiFlag = flag;
            m_roleList = GameKernel.Get<IResBindata>().GetAllRoleList();
            for (int i = 0; i < m_roleList.Count; i++) {
                if (m_roleList[i].ID == GameKernel.Get<IDatacenter>().GetTheRoleData().curRoleInfo) {
                    ChangeRole(StringUtility.UTF8BytesToString(ref m_roleList[i].ModelResourcePath));
                }
            }
            OnSelectRole(FightRoleGo);
        }
    }

    public void SetBackGoName() {
        // Chooses the back-button text from the top panel's name; names not listed, including
        // RoleContainer and RoomContainer, give an empty label.
        GameObject Peekgo = m_UIStack.Peek();
        switch (Peekgo.name) {
            case "MailContainer":
                BackLabel.text = "邮件";
                break;
            case "ShopContainer":
                BackLabel.text = "商城";
                break;
            case "ExchangeContainer":
                BackLabel.text = "兑换";
                break;
            case "MatchContainer":
                BackLabel.text = "比赛";
                break;
            case "TalentContainer":
                BackLabel.text = "技能";
                break;
            case "FashionListContainer":
                BackLabel.text = "时装";
                break;
            case "ShilianchouPanel":
                BackLabel.text = "十连抽";
                break;
            case "shuiguoiji":
                BackLabel.text = "水果机";
                break;
            case "RankingPrePanel":
                BackLabel.text = "排位赛";
                break;
            case "TeamContainer":
                BackLabel.text = "排位组队";
                break;
            case "NewBattle":
                BackLabel.text = "战斗";
                break;
            default:
                BackLabel.text = string.Empty;
                break;
        }

    }

    public void OnclickHelp() {
        // Routes the shared help button to the top panel's help; MatchContainer and NewBattle
        // share the room help, and unlisted names do nothing.
        GameObject Peekgo = m_UIStack.Peek();
        switch (Peekgo.name) {
            case "ExchangeContainer":
                OnclickExchangeHelp();
                break;
            case "MatchContainer":
                OnClickRoomHelp();
                break;
            case "ShopContainer":
                OnClickShopHelp();
                break;
            case "MailContainer":
                OnClickMailHelp();
                break;
            case "RankingPrePanel":
            case "TeamContainer":
                m_rankingPreUI.OnOpenHelpGo();
                break;
            case "shuiguoiji":
                shuiguoji.OnOpenHelpGo();
                break;
            case "NewBattle":
                OnClickRoomHelp();
                break;
            case "TalentContainer":
                m_talentContainer.OnOpenHelpGo();
                break;
            case "FashionListContainer":
                fashonUI.OnOpenHelpGo();
                break;
            case "ShilianchouPanel":
                m_shilianchouUI.OnOpenHelpGo();
                break;

        }

    }

    void SuitCamera(string s) {
        // Turns Camera.main about Y and moves TouchPlayer for the given panel. The six panels in
        // the shared case move TouchPlayer to x=-879.8 and leave the camera as it was. Names
        // without a case use the default angle of 96 degrees.
        switch (s) {
            case "RoleContainer":
                Camera.main.transform.rotation = Quaternion.Euler(new Vector3(9.92f, 92, 0));
                TouchPlayer.localPosition = new Vector3(-170, 22, 0);
                break;
            case "RoomContainer":
                Camera.main.transform.rotation = Quaternion.Euler(new Vector3(9.92f, 80.31f, 0));
                TouchPlayer.localPosition = new Vector3(36, 22, 0);
                break;
            case "TaskContainer":
                Camera.main.transform.rotation = Quaternion.Euler(new Vector3(9.92f, 98.25f, 0));
                TouchPlayer.localPosition = new Vector3(-464, 22, 0);
                break;
            case "FashionListContainer":
                Camera.main.transform.rotation = Quaternion.Euler(new Vector3(9.92f, 90.6f, 0));
                TouchPlayer.localPosition = new Vector3(-208, 22, 0);
                break;
            case "TalentContainer":
            case "MailContainer":
            case "ShopContainer":
            case "ShilianchouPanel":
            case "shuiguoiji":
            case "NewBattle":
                TouchPlayer.localPosition = new Vector3(-879.8f, 22, 0);
                break;
            default:
                Camera.main.transform.rotation = Quaternion.Euler(new Vector3(9.92f, 96, 0));
                TouchPlayer.localPosition = new Vector3(-416, 22, 0);
                break;
        }
    }

    public void OnClose() {
        // Pops the top panel and reopens the one below it. Stack.Peek throws
        // InvalidOperationException on an empty stack, so at least two panels must be stacked when
        // this runs: one to pop and one to reopen.
        GameObject lastGo = null;
        if (null != m_UIStack.Peek()) {

            lastGo = m_UIStack.Pop();
            lastGo.GetComponent<TweenManager>().OnClose();
            // The team and shuiguoiji panels get their own close calls in addition to the tween
            // close.
            if (lastGo.name == "TeamContainer") {
                m_teamUI.OnClose();
            }
            if (lastGo.name == "shuiguoiji") {
                shuiguoji.OnClose();
            }
            GameObject Peekgo = m_UIStack.Peek();
            Peekgo.GetComponent<TweenManager>().OnOpen();
            SetBackGoName();
        }

        SuitCamera(m_UIStack.Peek().name);

        // Reapplies the role and room flags for the panel that is now on top.
        if (m_UIStack.Peek().name.Equals("RoleContainer")) {
            SetRoleUIFlag(true);
        }

        // The match flag is set when the room panel comes back on top.
        if (m_UIStack.Peek().name.Equals("RoomContainer")) {
            SetMatchUIFlag(true);
        }

        // Closing the fashion list reselects the role. ChangeRole then no longer sees
        // FashionListContainer on top, so it dresses the model from GetCurMap instead of the
        // preview map.
        if (lastGo != null && lastGo.name == "FashionListContainer") {
            OnSelectRole(selectRoleGo);
        }
    }

    public void CheckReadPoint() {
        // Sends the same red-point request as ReqRedPoint, but the reply goes to OnRedPointBack,
        // which hides the listed dots instead of showing them.
        JsonData json = new JsonData();
        json["user_id"] = GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
        SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_RED_POINT, json, OnRedPointBack, false);
    }

    public void OnRedPointBack(JsonData obj) {
        if ((int)obj["errno"] == 0) {
            CsREQ_RES_POINT p = JsonMapper.ToObject<CsREQ_RES_POINT>(((JsonData)obj["data"]).ToJson());
            for (int i = 0; i < p.red_list.Count; i++) {
                // Same id-to-slot offset as RespRedoint, but this sets the scale to zero, hiding
                // the dot.
                RedDots[p.red_list[i] - 1].localScale = Vector3.zero;
            }
        }
        else {
            UISystem.Instance.showTip((string)obj["errstr"]);
        }
    }

    //角色界面
    public void InitRole() {
        // Creates one button per non-robot role. The role that matches curRoleInfo starts
        // selected, gets the zhan marker, is stored as FightRoleGo and is loaded as the preview
        // model.
        m_roleList = GameKernel.Get<IResBindata>().GetAllRoleList();

        for (int i = 0; i < m_roleList.Count; i++) {
            if (m_roleList[i].IsRobotInfo == 1) {
                continue;
            }
            else {
                GameObject roleEle = Instantiate(PrefabRoleSelectElement) as GameObject;
                roleEle.transform.SetParent(RoleSelectGrid.transform);
                roleEle.transform.localScale = Vector3.one;

                m_dicRoleinfoToGo.Add(roleEle, m_roleList[i]);
                // i counts the full list including robot rows, so BtnGirl is the button of list
                // index 1 only when that row is not a robot; OnShouchongDisAppear selects this
                // button.
                if (i == 1) {
                    BtnGirl = roleEle;
                }
                XX_cont.RoleAttributeInfo roleinfo = m_roleList[i];
                // The button's sprite name is the role's PicResourcePath, converted from UTF-8
                // bytes.
                roleEle.GetComponent<UISprite>().spriteName = StringUtility.UTF8BytesToString(ref m_roleList[i].PicResourcePath);
                if (m_roleList[i].ID == GameKernel.Get<IDatacenter>().GetTheRoleData().curRoleInfo) {
                    OnSelectRole(roleEle);
                    selectRoleGo = roleEle;
                    selectRoleGo.transform.FindChild("zhan").localScale = Vector3.one;
                    FightRoleGo = roleEle;
                    ChangeRole(StringUtility.UTF8BytesToString(ref m_roleList[i].ModelResourcePath));
                }
            }
        }
    }

    public void ChangeRole(string path) {
        // Replaces the preview model with a new instance of the cached prefab at a fixed position
        // and rotation; the path must already be in ResourceSystem's cache. PlayerCtrl is disabled
        // but still used below for SetPartActive.
        if (goHero != null) {
            DestroyImmediate(goHero);
        }
        GameObject temp = ResourceSystem.Instance.GetCachedGo(path) as GameObject;
        goHero = Instantiate(temp, new Vector3(-8.09f, 0.3f, 15.0f), Quaternion.Euler(0, -91.5f, 0)) as GameObject;
        goHero.GetComponent<PlayerCtrl>().enabled = false;
        goHero.GetComponent<Animator>().SetFloat("Speed", RoleUiFlag ? 1 : 0);
        // While the fashion list is on top, the model wears the cached fashion map and the fashion
        // panel's preview selection is reapplied; otherwise it wears the current map and the
        // FASHION_CHONGWU part is hidden.
        if (m_UIStack.Count > 0 && m_UIStack.Peek() != null && m_UIStack.Peek().gameObject.name == "FashionListContainer") {
            GameKernel.Get<IFashionSys>().AddFashionToBody(goHero.transform, GameKernel.Get<IFashionSys>().GetCachedMap().Values.ToList());
            fashonUI.OnSelectYulan(fashonUI.selectGo);
        }
        else {
            GameKernel.Get<IFashionSys>().AddFashionToBody(goHero.transform, GameKernel.Get<IFashionSys>().GetCurMap().Values.ToList());
            goHero.GetComponent<PlayerCtrl>().SetPartActive(false, FashionType.FASHION_CHONGWU);
        }
    }

    public void OnSelectRole(GameObject goSelect) {
        // Refreshes the role detail panel: highlight, buy, fight and upgrade buttons, stats built
        // from the role row and its default weapon's equipment entry, weapon info and the preview
        // model. A null goSelect falls back to selectRoleGo.
        if (goSelect == null) {
            goSelect = selectRoleGo;
        }
        XX_cont.RoleAttributeInfo info;
        for (int i = 0; i < RoleSelectGrid.transform.childCount; i++) {
            RoleSelectGrid.transform.GetChild(i).FindChild("High").localScale = Vector3.zero;
        }
        selectRoleGo = goSelect;
        goSelect.transform.FindChild("High").localScale = Vector3.one;


        // A GameObject not created by InitRole still moves the highlight, but the rest of the
        // panel keeps its old values.
        if (m_dicRoleinfoToGo.TryGetValue(goSelect, out info)) {
            selectInfo = info;

            RoleTalentInfo m_roleTalentInfo = GameKernel.Get<ISkillsys>().GetRoleTalentInfoByRoleId((int)info.ID);
            RoleLevelLabel.text = m_roleTalentInfo.RoleLevel.ToString();

            // Button rule: the role in use shows neither buy nor fight, an owned role shows fight,
            // and an unowned role shows buy.
            if (info.ID == GameKernel.Get<IDatacenter>().GetTheRoleData().curRoleInfo) {
                BuyBtn.SetActive(false);
                GoFightBtn.SetActive(false);
            }
            else {
                //如果有这个角色
                if (GameKernel.Get<IDatacenter>().GetTheRoleData().mRoleInfoList.Contains((int)info.ID)) {
                    BuyBtn.SetActive(false);
                    GoFightBtn.SetActive(true);
                }
                else {
                    BuyBtn.SetActive(true);
                    GoFightBtn.SetActive(false);
                }
            }

            // Level 0 hides the upgrade button; at higher levels it shows only while a level-up
            // entry exists for the current level.
            if (m_roleTalentInfo.RoleLevel == 0) {
                UpdateBtn.SetActive(false);
            }
            else {
                // When no level-up entry exists for the current level, the button is hidden.
                if (GameKernel.Get<IResBindata>().GetRoleLevelUpInfo((int)info.ID, m_roleTalentInfo.RoleLevel) != null) {
                    UpdateBtn.SetActive(true);
                }
                else {
                    UpdateBtn.SetActive(false);
                }
            }

            BattleItemInfo defaultItemInfo = GameKernel.Get<IResBindata>().GetBattleItemCfgInfo(info.DefaultWeaponId);
            RoleTalentInfo curRoleTalentInfo = GameKernel.Get<ISkillsys>().GetRoleTalentInfoByRoleId((int)info.ID);
            // The equipment level is the role level, with 0 read as 1; for example, levels 0 and 1
            // both use the level-1 entry of the default weapon.
            EquipInfo curEquipInfo = GameKernel.Get<IResBindata>().GetEquipAttrCfgInfo(defaultItemInfo.ItemRelatedId, (uint)(curRoleTalentInfo.RoleLevel == 0 ? 1 : curRoleTalentInfo.RoleLevel));

            RoleNameLabel.text = StringUtility.UTF8BytesToString(ref info.Name);

            // Example: Hp 100, HpScale 0.2 and equipment Hp 0.1 give 100 × 1.3 = 130; the cast to
            // int drops any fraction.
            int hp = (int)((int)info.Hp * (info.HpScale + curEquipInfo.Hp + 1.0f));
            HpLabel.text = StringUtility.BuildString("生命值:[00ff00]", hp.ToString(), "[-]");

            // Attack comes from the weapon entry, scaled by the role: Attack 50 with AttackScale
            // 0.5 gives 75.
            int attack = (int)((int)curEquipInfo.Attack * (info.AttackScale + 1.0f));
            AttackLabel.text = StringUtility.BuildString("攻击力:[00ff00]", attack.ToString(), "[-]");

            // Rates and times stay float and are printed with float.ToString, so a value such as
            // 2.5 keeps its decimals.
            float atk_speed = curEquipInfo.AttackRate * (info.AttackRateScale + 1.0f);
            AttakSpeedLabel.text = StringUtility.BuildString("攻击速度:[00ff00]", atk_speed.ToString(), "发/秒", "[-]");

            float movespeed = (float)info.MoveSpeed * (info.MoveSpeedScale + curEquipInfo.MoveSpeed + 1.0f);
            MoveSpeedLabel.text = StringUtility.BuildString("移动速度:[00ff00]", movespeed.ToString(), "米/秒", "[-]");

            // CritScale and Crit are fractions shown as percent; 0.15 becomes 15.
            float critscale = info.CritScale * 100.0f;
            CritScaleLabel.text = StringUtility.BuildString("暴击率:[00ff00]", critscale.ToString(), "%", "[-]");

            float crit = info.Crit * 100.0f;
            CritDamageLabel.text = StringUtility.BuildString("暴击伤害:[00ff00]", crit.ToString(), "%", "[-]");

            float clipsize = (float)curEquipInfo.BulletNum;
            BulletManLabel.text = StringUtility.BuildString("弹药上限:[00ff00]", clipsize.ToString(), "[-]");

            float reloadTime = curEquipInfo.ReloadTime * (info.WeaponReloadTimeScale + 1.0f);
            ReloadLabel.text = StringUtility.BuildString("换弹时间:[00ff00]", reloadTime.ToString(), "秒", "[-]");
            ArmNameLabel.text = StringUtility.UTF8BytesToString(ref curEquipInfo.Name);
            ArmDescLabel.text = StringUtility.UTF8BytesToString(ref curEquipInfo.Description);

            armIcon.mainTexture = ResourceSystem.Instance.GetCachedGo("Texture/" + StringUtility.UTF8BytesToString(ref curEquipInfo.PicResourcePath)) as Texture;

            ChangeRole(StringUtility.UTF8BytesToString(ref info.ModelResourcePath));

            //刷新技能列表
            if (m_UIStack.Count > 0) {
                GameObject m_tempGo = m_UIStack.Peek();
                if (m_tempGo.name.Equals("TalentContainer")) {
                    m_talentContainer.OnSelectrole((int)info.ID);
                }
            }


        }
    }

    public void RefreshArmsIcon(uint id) {
        // Rebuilds ArmsGrid with three icons whose texture names start with a prefix chosen by id;
        // id 2 loads Texture/nv-1, nv-2 and nv-3. Other ids leave the prefix empty and load
        // Texture/1 to Texture/3.
        string str = string.Empty;
        switch (id) {
            //胡子
            case 1:
                str = "huzi-";
                break;
            //女人
            case 2:
                str = "nv-";
                break;
            //机械
            case 3:
                str = "jixie-";
                break;
            default:
                break;
        }
        // DestroyImmediate is what lets this loop end: Destroy only removes the child at the end
        // of the frame, so childCount would not drop.
        while (ArmsGrid.transform.childCount > 0) {
            DestroyImmediate(ArmsGrid.transform.GetChild(0).gameObject);
        }
        for (int i = 1; i < 4; i++) {
            GameObject go = NGUITools.AddChild(ArmsGrid.gameObject, ArmsIcon);
            go.GetComponent<UITexture>().mainTexture = ResourceSystem.Instance.GetCachedGo("Texture/" + str + i) as Texture;
        }

        ArmsGrid.Reposition();
    }

    //改变sloder的值的时候
    public void OnArmsSliderChange(float value) {
        // Hides the left arrow at 0.25 or below and the right arrow at 0.75 or above; both show in
        // between.
        ArrawRight.localScale = Vector3.one;
        ArrawLeft.localScale = Vector3.one;
        if (value <= 0.25f) {
            ArrawLeft.localScale = Vector3.zero;
        }
        else if (value >= 0.75f) {
            ArrawRight.localScale = Vector3.zero;
        }
    }

    public void OnArmsIconHoverOver() {
        // Picks one of three stops from the current value: below 0.25 goes to 0.001, from 0.25 up
        // to 0.75 goes to 0.5, and anything else goes to 1.0. The coroutine is stopped and
        // restarted by name, so only one instance moves the slider.
        if (kSlider.value < 0.25f) {
            CurSliderTargetValue = 0.001f;
        }
        else if (kSlider.value >= 0.25f && kSlider.value < 0.75) {
            CurSliderTargetValue = 0.5f;
        }
        else {
            CurSliderTargetValue = 1.0f;
        }
        StopCoroutine("WaitPanelJustify");
        StartCoroutine("WaitPanelJustify");
    }

    public void OnArmsIconHover() {
        // Stops any snapping that is still running.
        StopCoroutine("WaitPanelJustify");
    }

    public IEnumerator WaitPanelJustify() {
        // Moves the slider by 0.02 per frame towards the target, then sets it exactly. Example:
        // going from 0.30 to 0.5 takes ten frames. The 0.01 tolerance is half the step, so the
        // loop stops within one step of the target. It is started by name so that StopCoroutine
        // with the same string can end it.
        bool Zheng = kSlider.value < CurSliderTargetValue;
        while (Mathf.Abs(kSlider.value - CurSliderTargetValue) > 0.01f) {
            if (Zheng) {
                kSlider.value += 0.02f;
            }
            else {
                kSlider.value -= 0.02f;
            }
            yield return null;
        }
        kSlider.value = CurSliderTargetValue;
    }


    #region 购买角色，解锁角色和更新
    public void OnClickBuyRole() {
        // Asks for confirmation and shows the price of selectInfo; only the confirm callback sends
        // REQ_BUY_ROLE, and OnRoleBuyBack handles the reply.
        UISystem.Instance.showChoosePanel(
            delegate {
                JsonData json = new JsonData();
                json["user_id"] = GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
                json["role_id"] = selectInfo.ID;
                SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_BUY_ROLE, json, OnRoleBuyBack, false);
            }, delegate { }, "是否花费", new Vector3(-72.7f, -0.3f, 0), StringUtility.TransferNumber((uint)selectInfo.Price) + string.Empty, "解锁该角色", "购买确认", "anniu", "确认", "取消", "huobi-zuanshi"
        );
    }

    public void OnRoleBuyBack(JsonData obj) {
        // On success the role is added to the local owned list and a change-role request is sent
        // at once, so a bought role also becomes the role in use; errno 99999 opens the shop.
        if ((int)obj["errno"] == 0) {
            BuyBtn.SetActive(false);
            GoFightBtn.SetActive(true);
            GameKernel.Get<IDatacenter>().GetTheRoleData().mRoleInfoList.Add((int)selectInfo.ID);
            TDGAItem.OnPurchase("解锁角色，id为" + selectInfo.ID, 1, selectInfo.Price);
            OnClickGoFightRole();
            UpdateBtn.SetActive(true);
            GameKernel.Get<ISkillsys>().RefreshRoleTalentLevelInfoList((int)selectInfo.ID);
        }
        else if ((int)obj["errno"] == 99999) {
            UISystem.Instance.OpenShopUi();
        }
        else {
            UISystem.Instance.showTip((string)obj["errstr"]);
        }
    }

    public void OnClickGoFightRole() {
        // Asks the server to make selectInfo the role in use; OnRoleChangeBack applies the result.
        JsonData json = new JsonData();
        json["user_id"] = GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
        json["role_id"] = selectInfo.ID;
        SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_CHANGE_ROLE, json, OnRoleChangeBack, false);
    }

    public void OnRoleChangeBack(JsonData obj) {
        // On success curRoleInfo and the derived attributes are updated, and the zhan marker is
        // cleared from every button and shown on selectRoleGo, which also becomes FightRoleGo.
        // selectRoleGo and selectInfo are read when the reply arrives.
        if ((int)obj["errno"] == 0) {
            BuyBtn.SetActive(false);
            GoFightBtn.SetActive(false);
            GameKernel.Get<IDatacenter>().GetTheRoleData().curRoleInfo = (int)selectInfo.ID;
            GameKernel.Get<IDatacenter>().BuildSelfAttribute();
            for (int i = 0; i < RoleSelectGrid.transform.childCount; i++) {
                RoleSelectGrid.transform.GetChild(i).FindChild("zhan").localScale = Vector3.zero;
            }
            selectRoleGo.transform.FindChild("zhan").localScale = Vector3.one;
            FightRoleGo = selectRoleGo;
        }
        else {
            UISystem.Instance.showTip((string)obj["errstr"]);
        }
    }

    public void OnUpdateRole() {
        // Fills the upgrade panel with the equipment entries for the current level and for level +
        // 1 of the selected role's default weapon. Unlike OnSelectRole, level 0 is not read as 1;
        // OnSelectRole hides the upgrade button at level 0.
        XX_cont.RoleAttributeInfo rInfo;
        if (m_dicRoleinfoToGo.TryGetValue(selectRoleGo, out rInfo)) {
            selectInfo = rInfo;

            RoleTalentInfo rTalentInfo = GameKernel.Get<ISkillsys>().GetRoleTalentInfoByRoleId((int)rInfo.ID);

            BattleItemInfo defaultItemInfo = GameKernel.Get<IResBindata>().GetBattleItemCfgInfo(rInfo.DefaultWeaponId);

            EquipInfo curEquipInfo = GameKernel.Get<IResBindata>().GetEquipAttrCfgInfo(defaultItemInfo.ItemRelatedId, (uint)rTalentInfo.RoleLevel);

            EquipInfo nextEquipInfo = GameKernel.Get<IResBindata>().GetEquipAttrCfgInfo(defaultItemInfo.ItemRelatedId, (uint)(rTalentInfo.RoleLevel + 1));

            m_roleUpdateContainer.RefreshUI(rInfo, curEquipInfo, nextEquipInfo);
            m_roleUpdateContainer.OnOpenUpdateRole();
        }
    }

    #endregion

    #region 装备兑换
    public void OnOpenExchange() {
        // The list arrives later through OnExchangeBack. During the exchange guide, the pressed
        // button is switched off and on again and moved to a fixed position.
        GameKernel.Get<IShopSys>().ReqExchangeItemList();
        //如果装备兑换红点引导
        if (GameKernel.Get<IGuidesys>().GetEnumGuideType() == EnumGuideType.EnumGuideType_duihuan) {
            UIButton.current.gameObject.SetActive(false);
            UIButton.current.gameObject.SetActive(true);
            UIButton.current.transform.localPosition = new Vector3(152.7872f, 6.975769f, 0);
        }
    }

    public void OnExchangeBack(List<ExChangeItemInfo> m_listExInfo) {
        // Replaces the whole list: old children and map entries are removed first, then one
        // element per item is created and named by its index.
        while (ExchangeGrid.transform.childCount > 0) {
            DestroyImmediate(ExchangeGrid.transform.GetChild(0).gameObject);
        }
        m_dicExchangeGo2Id.Clear();
        for (int i = 0; i < m_listExInfo.Count; i++) {
            GameObject exElement = NGUITools.AddChild(ExchangeGrid.gameObject, ExchangePrefab);
            exElement.GetComponent<ExchangeElement>().RefreshUI(m_listExInfo[i]);
            exElement.name = i.ToString();
            m_dicExchangeGo2Id.Add(exElement, m_listExInfo[i]);
        }
        ExchangeGrid.Reposition();
    }

    public void OnclickExchangeHelp() {
        ExchangeHelp.transform.localScale = Vector3.one;
    }

    public void OnCloseExchangeHelp() {
        ExchangeHelp.transform.localScale = Vector3.zero;
    }

    public void OnclickExchangeRemainInfo(GameObject go) {
        // The detail panel opens only when the remain-info reply reaches OnExchangeRemainInfoBack.
        ExChangeItemInfo m_exInfo;
        if (m_dicExchangeGo2Id.TryGetValue(go, out m_exInfo)) {
            SelectedExItem = m_exInfo;
            GameKernel.Get<IShopSys>().ReqExchangeRemainInfo(m_exInfo.Id);
        }
    }

    public void OnExchangeRemainInfoBack(ExChangeItemRemainInfo m_info) {
        // Shows the stored item together with the reply; SelectedExItem must still be set, and
        // OnCloseExchange clears it.
        ExchangeCheck.transform.localScale = Vector3.one;
        ExchangeCheck.GetComponent<ExchangeElement>().RefreshUI(SelectedExItem, m_info);
        if (GameKernel.Get<IGuidesys>().GetEnumGuideType() == EnumGuideType.EnumGuideType_duihuan) {
            //刷新gird
            ExchangeGrid.Reposition();
        }
    }

    public void OnCloseExchange() {
        ExchangeCheck.transform.localScale = Vector3.zero;
        SelectedExItem = null;
    }

    public void OnClickDoExchange() {
        // Requests the exchange for SelectedExItem, then hides the panel and clears the selection;
        // the Id is read before the clear.
        GameKernel.Get<IShopSys>().ReqDoExchange(SelectedExItem.Id);
        OnCloseExchange();
    }
    #endregion

    #region 商城

    public void OnOpenShopUI()
    {
        UISystem.Instance.showTip("暂未开放");
    }

    public void OnOpenShop() {
        // The item list arrives through OnShopListBack.
        GameKernel.Get<IShopSys>().ReqShopItemList();
    }

    public void OnShopListBack(List<ShopItemInfo> m_listShopInfo) {
        // Rebuilds both grids: rows with is_show false are skipped, type 1 goes to ShopGrid and
        // every other type goes to ShopzuanshiGrid.
        while (ShopGrid.transform.childCount > 0) {
            DestroyImmediate(ShopGrid.transform.GetChild(0).gameObject);
        }
        while (ShopzuanshiGrid.transform.childCount > 0) {
            DestroyImmediate(ShopzuanshiGrid.transform.GetChild(0).gameObject);
        }
        m_dicShopGo2Id.Clear();
        for (int i = 0; i < m_listShopInfo.Count; i++) {
            if (!m_listShopInfo[i].is_show) {
                continue;
            }
            if (m_listShopInfo[i].shopItemType == 1) {
                GameObject exElement = NGUITools.AddChild(ShopGrid.gameObject, ShopElementPrefab);
                exElement.GetComponent<ExchangeElement>().RefreshUI(m_listShopInfo[i]);
                m_dicShopGo2Id.Add(exElement, m_listShopInfo[i]);
            }
            else {
                GameObject exElement = NGUITools.AddChild(ShopzuanshiGrid.gameObject, ShopElementPrefab);
                exElement.GetComponent<ExchangeElement>().RefreshUI(m_listShopInfo[i]);
                m_dicShopGo2Id.Add(exElement, m_listShopInfo[i]);
            }

        }
        ShopGrid.Reposition();
        ShopzuanshiGrid.Reposition();
    }

    public void OnShopZuanshiToggle(UIToggle toggle) {
    }

    public void OnShopYuanbaoToggle(UIToggle toggle) {
    }

    public void OnclickCheckBuyShopItem(GameObject go) {
        // Buys with no confirm step: the element's item becomes SelectedShopInfo and the purchase
        // is requested at once.
        ShopItemInfo m_exInfo;
        if (m_dicShopGo2Id.TryGetValue(go, out m_exInfo)) {
            SelectedShopInfo = m_exInfo;
            OnClickBuyShopItem();
        }
    }

    public void OnCloseShopCheck() {
        SelectedShopInfo = null;
    }

    public void OnClickBuyShopItem() {
        // SelectedShopInfo must be set here; OnCloseShopCheck sets it to null.
        GameKernel.Get<IShopSys>().ReqBuyShopItem(SelectedShopInfo.Id);
    }

    public void OnClickShopHelp() {
        ShopHelp.transform.localScale = Vector3.one;
    }

    public void OnCloseShopHelp() {
        ShopHelp.transform.localScale = Vector3.zero;
    }

    public void OnOpenDuijianquanShop()
    {
        UISystem.Instance.showTip("暂未开放");
    }

    #endregion

    #region 道具升级界面

    public void InitItem() {
        // Builds one upgrade element per config item whose IfShow is not 0. An owned item uses its
        // level from mBattleItemList; an item not owned uses level 1 with Lock status. Type 1
        // reads buff entries and type 2 reads equipment entries, each for the level and for level
        // + 1.
        List<XX_cont.BattleItemInfo> allItemInfoList = GameKernel.Get<IResBindata>().GetAllBattleItemList();
        Dictionary<uint, uint> allItemInDic = GameKernel.Get<IDatacenter>().GetTheRoleData().mBattleItemList;

        for (int i = 0; i < allItemInfoList.Count; i++) {
            if (allItemInfoList[i].IfShow == 0) {
                continue;
            }
            itemUpdateInfo rItemUpdateInfo = new itemUpdateInfo();
            rItemUpdateInfo.BattleItemId = allItemInfoList[i].ID;
            if (allItemInDic.ContainsKey(rItemUpdateInfo.BattleItemId)) {
                rItemUpdateInfo.IfLocked = ItemUpdateStatus.ItemUpdateStatus_Update;
                rItemUpdateInfo.level = allItemInDic[rItemUpdateInfo.BattleItemId];
            }
            else {
                rItemUpdateInfo.IfLocked = ItemUpdateStatus.ItemUpdateStatus_Lock;
                rItemUpdateInfo.level = 1;
            }

            // Price rule: a locked item shows the current-level price, which UnlockItem charges,
            // and an owned item shows the next level's price. With no next-level entry, the status
            // becomes Max and the next-level text is empty. Example: an item owned at level 3 with
            // a level-4 entry shows the level-4 price.
            if (allItemInfoList[i].ItemType == 1) {
                XX_cont.BuffInfo curLevelBuff = GameKernel.Get<IResBindata>().GetBuffCfgInfo(allItemInfoList[i].ItemRelatedId, rItemUpdateInfo.level);

                XX_cont.BuffInfo nextLevelBuff = GameKernel.Get<IResBindata>().GetBuffCfgInfo(allItemInfoList[i].ItemRelatedId, rItemUpdateInfo.level + 1);
                // An item whose current-level entry is missing is logged and left out of the list.
                if (curLevelBuff == null) {
                    Debug.LogError("当前等级的buff已经找不到了");
                    continue;
                }
                rItemUpdateInfo.name = StringUtility.UTF8BytesToString(ref curLevelBuff.Name);
                rItemUpdateInfo.iconPath = StringUtility.UTF8BytesToString(ref curLevelBuff.PicResourcePath);
                rItemUpdateInfo.CurLvDescLabel = StringUtility.UTF8BytesToString(ref curLevelBuff.UpdateDesc);
                if (nextLevelBuff != null) {
                    rItemUpdateInfo.NextLevelLabel = StringUtility.UTF8BytesToString(ref nextLevelBuff.UpdateDesc);
                    if (rItemUpdateInfo.IfLocked == ItemUpdateStatus.ItemUpdateStatus_Lock) {
                        rItemUpdateInfo.Priice = curLevelBuff.Price;
                    }
                    else {
                        rItemUpdateInfo.Priice = nextLevelBuff.Price;
                    }

                }
                else if (nextLevelBuff == null) {
                    rItemUpdateInfo.IfLocked = ItemUpdateStatus.ItemUpdateStatus_Max;
                    rItemUpdateInfo.NextLevelLabel = string.Empty;
                }

            }
            else if (allItemInfoList[i].ItemType == 2) {
                XX_cont.EquipInfo curLevelEquip = GameKernel.Get<IResBindata>().GetEquipAttrCfgInfo(allItemInfoList[i].ItemRelatedId, rItemUpdateInfo.level);

                XX_cont.EquipInfo nextLevelEquip = GameKernel.Get<IResBindata>().GetEquipAttrCfgInfo(allItemInfoList[i].ItemRelatedId, rItemUpdateInfo.level + 1);
                if (curLevelEquip == null) {
                    Debug.LogError("当前等级的buff已经找不到了");
                    continue;
                }
                rItemUpdateInfo.name = StringUtility.UTF8BytesToString(ref curLevelEquip.Name);
                rItemUpdateInfo.iconPath = StringUtility.UTF8BytesToString(ref curLevelEquip.PicResourcePath);
                rItemUpdateInfo.CurLvDescLabel = StringUtility.UTF8BytesToString(ref curLevelEquip.UpdateDesc);

                if (nextLevelEquip != null) {
                    rItemUpdateInfo.NextLevelLabel = StringUtility.UTF8BytesToString(ref nextLevelEquip.UpdateDesc);
                    if (rItemUpdateInfo.IfLocked == ItemUpdateStatus.ItemUpdateStatus_Lock) {
                        rItemUpdateInfo.Priice = curLevelEquip.Price;
                    }
                    else {
                        rItemUpdateInfo.Priice = nextLevelEquip.Price;
                    }

                }
                else if (nextLevelEquip == null) {
                    rItemUpdateInfo.IfLocked = ItemUpdateStatus.ItemUpdateStatus_Max;
                    rItemUpdateInfo.NextLevelLabel = string.Empty;
                }
            }
            // An item of a type other than 1 or 2 still gets an element, with only its id, status
            // and level filled in.
            GameObject go = Instantiate(PrefabItem) as GameObject;
            go.GetComponent<ItemUpdateElement>().Init(rItemUpdateInfo);
            go.transform.SetParent(ItemUpdateDrid.transform);
            go.transform.localScale = Vector3.one;
            ItemUpdateDrid.Reposition();
            m_dicItemUpdateToGo.Add(go, rItemUpdateInfo);
        }
    }

    public void UpdateItem(GameObject go) {
        // Upgrades an owned item. If no entry exists for the owned level + 1, it shows the
        // full-level tip and sends nothing; otherwise it sends REQ_UPDATE_ITEM and shows zhezhao
        // until OnUpdateItemBack hides it. An item not owned only gets a tip.
        itemUpdateInfo m_updateInfo = null;
        if (m_dicItemUpdateToGo.TryGetValue(go, out m_updateInfo)) {
            selectGo = go;
            JsonData json = new JsonData();
            json["user_id"] = GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
            json["item_id"] = m_updateInfo.BattleItemId;

            if (GameKernel.Get<IDatacenter>().GetTheRoleData().mBattleItemList.ContainsKey(m_updateInfo.BattleItemId)) {

                XX_cont.BattleItemInfo m_itemCfg = GameKernel.Get<IResBindata>().GetBattleItemCfgInfo(m_updateInfo.BattleItemId);

                if (m_itemCfg.ItemType == 1) {
                    var buff = GameKernel.Get<IResBindata>().GetBuffCfgInfo(m_itemCfg.ItemRelatedId, GameKernel.Get<IDatacenter>().GetTheRoleData().mBattleItemList[m_updateInfo.BattleItemId] + 1);
                    if (buff == null) {
                        UISystem.Instance.showFixedTip("恭喜您的[fccf32]" + StringUtility.UTF8BytesToString(ref m_itemCfg.Name) + "[-]已经升至[ff0000]满级[-]");

                    }
                    else {
                        SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_UPDATE_ITEM, json, OnUpdateItemBack, false);
                        zhezhao.transform.localScale = Vector3.one;

                    }
                }
                else if (m_itemCfg.ItemType == 2) {
                    var equip = GameKernel.Get<IResBindata>().GetEquipAttrCfgInfo(m_itemCfg.ItemRelatedId, GameKernel.Get<IDatacenter>().GetTheRoleData().mBattleItemList[m_updateInfo.BattleItemId] + 1);
                    if (equip == null) {
                        UISystem.Instance.showFixedTip("恭喜您的[fccf32]" + StringUtility.UTF8BytesToString(ref m_itemCfg.Name) + "[-]已经升至[ff0000]满级[-]");
                    }
                    else {
                        SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_UPDATE_ITEM, json, OnUpdateItemBack, false);
                        zhezhao.transform.localScale = Vector3.one;
                    }
                }
            }
            else {
                UISystem.Instance.showTip("尚未解锁");
            }
        }
        else { }
    }

    private void OnUpdateItemBack(JsonData obj) {
        // zhezhao is hidden before errno is checked, so it goes away on success and failure alike.
        zhezhao.transform.localScale = Vector3.zero;
        if ((int)obj["errno"] == 0) {
            // item_id arrives as a JSON number and item_level as a string, hence the int cast and
            // the uint.Parse.
            uint itemId = (uint)(int)obj["data"]["item_id"];
            uint itemLevel = uint.Parse((string)obj["data"]["item_level"]);
            itemUpdateInfo m_info = null;
            if (m_dicItemUpdateToGo.TryGetValue(selectGo, out m_info)) {
                // Only an item already in mBattleItemList gets its level updated here; unlocking
                // adds items in OnItemUnlockBack.
                if (GameKernel.Get<IDatacenter>().GetTheRoleData().mBattleItemList.ContainsKey(itemId)) {
                    GameKernel.Get<IDatacenter>().GetTheRoleData().mBattleItemList[itemId] = itemLevel;
                }
                ChangeItemInfo2UpdateItemInfo(ref m_info, m_info.BattleItemId);
                selectGo.GetComponent<ItemUpdateElement>().Init(m_info);
                TDGAItem.OnPurchase("升级道具，id为" + m_info.BattleItemId, 1, m_info.Priice);
            }

            // If the new level is the last one, the full-level tip is shown instead of the success
            // tip.
            if (CheckIfItemHighLevel(m_info.BattleItemId)) {
                return;
            }
            UISystem.Instance.showTip("升级成功");
        }
        else if ((int)obj["errno"] == 99999) {
            UISystem.Instance.OpenShopUi();
        }
        else {
            UISystem.Instance.showTip((string)obj["errstr"]);
        }
    }

    public bool CheckIfItemHighLevel(uint battleitemId) {
        // Returns true and shows the full-level tip when the item has no config entry for its
        // owned level + 1. The item must be in mBattleItemList, because the indexer throws
        // KeyNotFoundException otherwise; types other than 1 and 2 return false.
        XX_cont.BattleItemInfo m_itemCfg = GameKernel.Get<IResBindata>().GetBattleItemCfgInfo(battleitemId);

        if (m_itemCfg.ItemType == 1) {
            var buff = GameKernel.Get<IResBindata>().GetBuffCfgInfo(m_itemCfg.ItemRelatedId, GameKernel.Get<IDatacenter>().GetTheRoleData().mBattleItemList[battleitemId] + 1);
            if (buff == null) {
                UISystem.Instance.showFixedTip("恭喜您的[fccf32]" + StringUtility.UTF8BytesToString(ref m_itemCfg.Name) + "[-]已经升至[ff0000]满级[-]");
                return true;
            }
            else {
                return false;
            }
        }
        else if (m_itemCfg.ItemType == 2) {
            var equip = GameKernel.Get<IResBindata>().GetEquipAttrCfgInfo(m_itemCfg.ItemRelatedId, GameKernel.Get<IDatacenter>().GetTheRoleData().mBattleItemList[battleitemId] + 1);
            if (equip == null) {
                UISystem.Instance.showFixedTip("恭喜您的[fccf32]" + StringUtility.UTF8BytesToString(ref m_itemCfg.Name) + "[-]已经升至[ff0000]满级[-]");
                return true;
            }
            else {
                return false;
            }
        }
        else {
            return false;
        }
    }

    public void UnlockItem(GameObject go) {
        // Stores the element in selectGo and asks for confirmation with the item's Priice; the
        // confirm callback sends REQ_LOCK_ITEM and OnItemUnlockBack handles the reply.
        itemUpdateInfo selectItemInfo = null;
        if (m_dicItemUpdateToGo.TryGetValue(go, out selectItemInfo)) {
            selectGo = go;
            UISystem.Instance.showChoosePanel(
                delegate {
                    JsonData json = new JsonData();
                    json["user_id"] = GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
                    json["item_id"] = selectItemInfo.BattleItemId;
                    SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_LOCK_ITEM, json, OnItemUnlockBack, false);
                }, delegate { }, "是否花费", new Vector3(-72.7f, -0.3f, 0), selectItemInfo.Priice + string.Empty, "解锁该道具", "解锁确认", "anniu");

        }
        else {

        }
    }

    private void OnItemUnlockBack(JsonData obj) {
        // On success a newly unlocked item is added at level 1 and its info is recomputed, which
        // switches the displayed price to the level-2 entry when one exists.
        if ((int)obj["errno"] == 0) {
            itemUpdateInfo m_info = null;
            if (m_dicItemUpdateToGo.TryGetValue(selectGo, out m_info)) {
                if (!GameKernel.Get<IDatacenter>().GetTheRoleData().mBattleItemList.ContainsKey(m_info.BattleItemId)) {
                    GameKernel.Get<IDatacenter>().GetTheRoleData().mBattleItemList.Add(m_info.BattleItemId, 1);
                }
                ChangeItemInfo2UpdateItemInfo(ref m_info, m_info.BattleItemId);
                selectGo.GetComponent<ItemUpdateElement>().Init(m_info);
                TDGAItem.OnPurchase("解锁道具，id为" + m_info.BattleItemId, 1, m_info.Priice);
            }
            UISystem.Instance.showTip("解锁成功");
        }
        else if ((int)obj["errno"] == 99999) {
            UISystem.Instance.OpenShopUi();
        }
        else {
            UISystem.Instance.showTip((string)obj["errstr"]);

        }

    }

    private void ChangeItemInfo2UpdateItemInfo(ref itemUpdateInfo m_updateInfo, uint itemId) {
        // Recomputes status, level, texts and price in place from the current owned level,
        // following the same rules as InitItem. For equipment the current-level price is set
        // first, so at max level it keeps that price. For buffs, Priice keeps its previous value
        // at max level.
        XX_cont.BattleItemInfo rItemInfo = GameKernel.Get<IResBindata>().GetBattleItemCfgInfo(itemId);

        Dictionary<uint, uint> allItemInfoDic = GameKernel.Get<IDatacenter>().GetTheRoleData().mBattleItemList;

        m_updateInfo.BattleItemId = itemId;

        if (allItemInfoDic.ContainsKey(m_updateInfo.BattleItemId)) {
            m_updateInfo.IfLocked = ItemUpdateStatus.ItemUpdateStatus_Update;
            m_updateInfo.level = allItemInfoDic[m_updateInfo.BattleItemId];
        }
        else {
            m_updateInfo.IfLocked = ItemUpdateStatus.ItemUpdateStatus_Lock;
            m_updateInfo.level = 1;
        }

        if (rItemInfo.ItemType == 1) {
            XX_cont.BuffInfo curLevelBuff = GameKernel.Get<IResBindata>().GetBuffCfgInfo(rItemInfo.ItemRelatedId, m_updateInfo.level);

            XX_cont.BuffInfo nextLevelBuff = GameKernel.Get<IResBindata>().GetBuffCfgInfo(rItemInfo.ItemRelatedId, m_updateInfo.level + 1);
            if (curLevelBuff == null) {
                Debug.LogError("当前等级的buff已经找不到了");
            }
            m_updateInfo.name = StringUtility.UTF8BytesToString(ref curLevelBuff.Name);
            m_updateInfo.iconPath = StringUtility.UTF8BytesToString(ref curLevelBuff.PicResourcePath);
            m_updateInfo.CurLvDescLabel = StringUtility.UTF8BytesToString(ref curLevelBuff.UpdateDesc);
            if (nextLevelBuff != null) {
                m_updateInfo.NextLevelLabel = StringUtility.UTF8BytesToString(ref nextLevelBuff.UpdateDesc);

                if (m_updateInfo.IfLocked == ItemUpdateStatus.ItemUpdateStatus_Lock) {
                    m_updateInfo.Priice = curLevelBuff.Price;
                }
                else {
                    m_updateInfo.Priice = nextLevelBuff.Price;
                }

            }
            else if (nextLevelBuff == null) {
                m_updateInfo.IfLocked = ItemUpdateStatus.ItemUpdateStatus_Max;
                m_updateInfo.NextLevelLabel = string.Empty;
            }

        }
        else if (rItemInfo.ItemType == 2) {
            XX_cont.EquipInfo curLevelEquip = GameKernel.Get<IResBindata>().GetEquipAttrCfgInfo(rItemInfo.ItemRelatedId, m_updateInfo.level);

            XX_cont.EquipInfo nextLevelEquip = GameKernel.Get<IResBindata>().GetEquipAttrCfgInfo(rItemInfo.ItemRelatedId, m_updateInfo.level + 1);
            if (curLevelEquip == null) {
                Debug.LogError("当前等级的buff已经找不到了");
            }
            m_updateInfo.name = StringUtility.UTF8BytesToString(ref curLevelEquip.Name);
            m_updateInfo.iconPath = StringUtility.UTF8BytesToString(ref curLevelEquip.PicResourcePath);
            m_updateInfo.CurLvDescLabel = StringUtility.UTF8BytesToString(ref curLevelEquip.UpdateDesc);

            m_updateInfo.Priice = curLevelEquip.Price;
            if (nextLevelEquip != null) {
                m_updateInfo.NextLevelLabel = StringUtility.UTF8BytesToString(ref nextLevelEquip.UpdateDesc);
                if (m_updateInfo.IfLocked == ItemUpdateStatus.ItemUpdateStatus_Lock) {
                    m_updateInfo.Priice = curLevelEquip.Price;
                }
                else {
                    m_updateInfo.Priice = nextLevelEquip.Price;
                }

            }
            else if (nextLevelEquip == null) {
                m_updateInfo.IfLocked = ItemUpdateStatus.ItemUpdateStatus_Max;
                m_updateInfo.NextLevelLabel = string.Empty;
            }
        }
    }
    #endregion

    /// <summary>
    /// 红点
    /// </summary>
    void CheckNewMail() {
        // Called from Update every two seconds. RedDots[3] is indexed directly here, while server
        // ids use id - 1, so this is the slot that a server id of 4 would use.
        if (GameKernel.Get<IMailSys>().GetNewMailDot()) {
            SetRedDotActive(3, true);
        }
        else {
            SetRedDotActive(3, false);
        }
    }

    #region 邮件
    public void OnClickOpenMail() {
        // The list arrives through OnMailListBack.
        GameKernel.Get<IMailSys>().GetAllMails();

    }
    public void OnMailListBack(List<mailInfo> mailInfoList) {
        // A list of 50 or more shows the full-mailbox tip but is still listed. The detail labels
        // and the selection are cleared before rebuilding; an empty list shows Noyoujian and stops
        // there, otherwise the first mail is selected.
        if (mailInfoList.Count >= 50) {
            UISystem.Instance.showFixedTip("您的系统邮件[ff0000]已满[-]，请先整理邮箱在来查收[fccf32]最新邮件[-]");
        }
        while (mailGrid.transform.childCount > 0) {
            DestroyImmediate(mailGrid.GetChild(0).gameObject);
        }
        m_dicGo2MailInfo.Clear();
        mailTitle.text = string.Empty;
        mailDesc.text = string.Empty;
        mailDeadLine.text = string.Empty;
        selectMailInfo = null;

        if (mailInfoList.Count == 0) {
            Yesyoujian.SetActive(false);
            Noyoujian.SetActive(true);
            return;
        }
        else {
            Yesyoujian.SetActive(true);
            Noyoujian.SetActive(false);
        }
        for (int i = 0; i < mailInfoList.Count; i++) {
            GameObject go = NGUITools.AddChild(mailGrid.gameObject, mailElemnt);
            go.transform.Find("TypeLabel").GetComponent<UILabel>().text = mailInfoList[i].Title;
            go.transform.Find("ShortDescLabel").GetComponent<UILabel>().text = mailInfoList[i].ShortDesc;
            m_dicGo2MailInfo.Add(go, mailInfoList[i]);
            if (i == 0) {
                OnSelectMail(go);
            }
        }
        mailGrid.Reposition();
    }

    public void OnSelectMail(GameObject go) {
        // Highlights go and shows the mail's title, content, deadline and awards; a GameObject
        // missing from m_dicGo2MailInfo changes nothing.
        mailInfo info = null;

        if (m_dicGo2MailInfo.TryGetValue(go, out info)) {
            selectMailInfo = info;
            foreach (Transform child in mailGrid.transform) {
                child.transform.FindChild("High").gameObject.SetActive(false);
            }
            go.transform.FindChild("High").gameObject.SetActive(true);
            mailTitle.text = info.Title;
            mailDesc.text = info.Content;
            mailDeadLine.text = info.DeadLineTime;

            while (mailAwardGrid.transform.childCount > 0) {
                DestroyImmediate(mailAwardGrid.GetChild(0).gameObject);
            }
            // The AwardItem prefab must already be in ResourceSystem's cache.
            GameObject awardItemPre = ResourceSystem.Instance.GetCachedGo("Prefabs/UI/AwardItem") as GameObject;

            for (int i = 0; i < info.AwardList.Count; i++) {

                GameObject item = NGUITools.AddChild(mailAwardGrid.gameObject, awardItemPre);

                XX_cont.AwardCfgInfo awardCfg = GameKernel.Get<IResBindata>().GetAwardCfgInfo(info.AwardList[i].m_awardType);
                if (awardCfg == null) {
                    continue;
                }

                item.GetComponent<AwardItem>().Init(info.AwardList[i], false);
            }

            // For mailType 2 the collect-all button is hidden and the single-action label changes;
            // these child paths must match the scene hierarchy under this object.
            if (info.mailType == 2) {
                base.transform.FindChild("MailContainer/Yes/AllPick").transform.localScale = Vector3.zero;
                base.transform.FindChild("MailContainer/Yes/OnePick/Label").GetComponent<UILabel>().text = "删 除";
            }
            else {
                base.transform.FindChild("MailContainer/Yes/AllPick").transform.localScale = Vector3.one;
                base.transform.FindChild("MailContainer/Yes/OnePick/Label").GetComponent<UILabel>().text = "领 取";
            }

            mailAwardGrid.Reposition();
        }

    }

    public void OnClickReadOne() {
        // Type 2 mails need a confirmation before they are sent as read; other types are sent at
        // once. Both go through ReqReadLetter as a one-element list.
        if (selectMailInfo != null) {
            List<int> ListInfo = new List<int>();
            if (selectMailInfo.mailType == 2) {
                UISystem.Instance.showChoosePanel(delegate {
                    ListInfo.Add(selectMailInfo.MailId);
                    GameKernel.Get<IMailSys>().ReqReadLetter(ListInfo);
                }, delegate { }, "请确认已经记住了兑换码");

            }
            else {
                ListInfo.Add(selectMailInfo.MailId);
                GameKernel.Get<IMailSys>().ReqReadLetter(ListInfo);
            }
        }
    }

    public void OnClickReadAll() {
        // Sends every listed mail except type 2 ones, which only OnClickReadOne handles; when
        // nothing qualifies, an empty list is still sent.
        List<int> ListInfo = new List<int>();
        foreach (var item in m_dicGo2MailInfo) {
            if (item.Value.mailType != 2) {
                ListInfo.Add(item.Value.MailId);
            }
        }
        GameKernel.Get<IMailSys>().ReqReadLetter(ListInfo);
    }
    public void OnClickMailHelp() {
        MailHelp.transform.localScale = Vector3.one;
    }

    public void OnCloseMailHelp() {
        MailHelp.transform.localScale = Vector3.zero;
    }

    #endregion

    #region 赠送五朵金花
    public void OnOpenGive() {
        GivePanel.transform.localScale = Vector3.one;
    }

    public void OnCloseGive() {
        GivePanel.transform.localScale = Vector3.zero;
    }

    public void OnClickGive() {
        uint targetId, giveMoney;
        // Both labels must parse as uint: text such as -5 or 1.5 fails and shows a tip, while 0
        // passes and is sent.
        if (uint.TryParse(GiveIdLabel.text, out targetId) && uint.TryParse(GiveMoneyLabel.text, out giveMoney)) {
            JsonData json = new JsonData();
            json["user_id"] = GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
            json["receiver_id"] = targetId;
            json["gold_num"] = giveMoney;
            SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_GIVE_GOLD, json, RespGiveGold, false);
        }
        else {
            UISystem.Instance.showTip("输入有误");
        }
    }

    public void RespGiveGold(JsonData obj) {
        if ((int)obj["errno"] == 0) {
            UISystem.Instance.showTip("赠送成功");
        }
        else {
            UISystem.Instance.showTip((string)obj["errstr"]);
        }
    }
    #endregion

    #region 房间界面
    public void OnClickJingdian() {
        ReqRoomInfo(GAMETYPE.GAMETYPE_ENM_CLASSIC);
    }

    public void OnClickJinbichang() {
        ReqRoomInfo(GAMETYPE.GAMETYPE_ENM_COIN);
    }

    public void OnClickBisaichang() {
        ReqRoomInfo(GAMETYPE.GAMETYPE_ENM_COMPETETION);
        // Entering the competition rooms ends the RoleLevelUp guide step.
        if (GameKernel.Get<IGuidesys>().GetEnumGuideType() == EnumGuideType.EnumGuideType_RoleLevelUp) {
            GameKernel.Get<IGuidesys>().SetEnumGuideType(EnumGuideType.NONE);
        }
    }

    public void OnClickQuickPlay() {
        // Fetches classic room info and joins a match from the reply without showing the room
        // list; zhezhao stays up until a reply handler hides it.
        JsonData json = new JsonData();
        json["user_id"] = GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
        json["gameType"] = (int)GAMETYPE.GAMETYPE_ENM_CLASSIC;
        UIMainMenu.Instance.zhezhao.transform.localScale = Vector3.one;
        SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_ROOM_INFO, json, OnQuickRoomInfoBack, false);
    }

    public void OnClickQuickCompetation() {
        JsonData json = new JsonData();
        json["user_id"] = GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
        json["gameType"] = (int)GAMETYPE.GAMETYPE_ENM_COMPETETION;
        UIMainMenu.Instance.zhezhao.transform.localScale = Vector3.one;
        SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_ROOM_INFO, json, OnQuickCompetetionRoomInfoBack, false);
    }

    public void ReqRoomInfo(GAMETYPE gameType) {
        // The reply rebuilds the room list through OnRoomInfoBack.
        JsonData json = new JsonData();
        json["user_id"] = GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
        json["gameType"] = (int)gameType;
        SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_ROOM_INFO, json, OnRoomInfoBack, false);
    }

    private void OnRoomInfoBack(JsonData obj) {
        // Errors are only logged, so the previous list stays on screen.
        if ((int)obj["errno"] == 0) {
            CsREQ_ROOM_INFOBack msgBack = JsonMapper.ToObject<CsREQ_ROOM_INFOBack>(((JsonData)obj["data"]).ToJson());

            roomHelpGo.transform.FindChild("BG/DescLabel").GetComponent<UILabel>().text = msgBack.room_rule;
            while (roomGrid.transform.childCount > 0) {
                DestroyImmediate(roomGrid.GetChild(0).gameObject);
            }
            m_dicGo2RoomInfo.Clear();
            for (int i = 0; i < msgBack.room_info_List.Count; i++) {
                GameObject go = NGUITools.AddChild(roomGrid.gameObject, roomElement);
                go.name = i.ToString();
                go.GetComponent<RoomElemnt>().Init(msgBack.room_info_List[i]);
                roomGrid.Reposition();
                m_dicGo2RoomInfo.Add(go, msgBack.room_info_List[i]);
            }
        }
        else {
            Debug.LogError((string)obj["errstr"]);
        }
    }

    private void OnQuickRoomInfoBack(JsonData obj) {
        // Chooses the room by role level: level 3 or below uses index 0, levels 4 to 15 use index
        // 1, and above 15 uses index 2. Example: level 10 joins room_info_List[1]. The reply must
        // list at least three rooms.
        if ((int)obj["errno"] == 0) {
            CsREQ_ROOM_INFOBack msgBack = JsonMapper.ToObject<CsREQ_ROOM_INFOBack>(((JsonData)obj["data"]).ToJson());
            uint roleLevel = GameKernel.Get<ISkillsys>().getCurroleLevel();
            int gameSubType = 1;
            if (roleLevel <= 3) {
                gameSubType = 0;
            }
            else if (roleLevel > 15) {
                gameSubType = 2;
            }
            JsonData json = new JsonData();
            SelectRoomInfo = msgBack.room_info_List[gameSubType];
            json["user_id"] = GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
            json["game_type"] = (int)msgBack.room_info_List[gameSubType].m_gameType;
            json["game_sub_type"] = msgBack.room_info_List[gameSubType].m_roomId;
            SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_ENTER_RANDOM_MATCH, json, OnClickPVEBack, false);
        }
        else {
            zhezhao.transform.localScale = Vector3.zero;
            Debug.LogError((string)obj["errstr"]);
        }
    }

    private void OnQuickCompetetionRoomInfoBack(JsonData obj) {
        // Joins the first room in the reply.
        if ((int)obj["errno"] == 0) {
            CsREQ_ROOM_INFOBack msgBack = JsonMapper.ToObject<CsREQ_ROOM_INFOBack>(((JsonData)obj["data"]).ToJson());
            uint roleLevel = GameKernel.Get<ISkillsys>().getCurroleLevel();
            int gameSubType = 0;
            JsonData json = new JsonData();
            SelectRoomInfo = msgBack.room_info_List[gameSubType];
            json["user_id"] = GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
            json["game_type"] = (int)msgBack.room_info_List[gameSubType].m_gameType;
            json["game_sub_type"] = msgBack.room_info_List[gameSubType].m_roomId;
            SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_ENTER_RANDOM_MATCH, json, OnClickPVEBack, false);
        }
        else {
            zhezhao.transform.localScale = Vector3.zero;
            Debug.LogError((string)obj["errstr"]);
        }
    }

    public void OnClickRoomHelp() {
        roomHelpGo.SetActive(true);
    }

    public void OnCloseRoomHelp() {
        roomHelpGo.SetActive(false);
    }

    public void OnClickRoomAward(GameObject go) {
        // Fills AwardGrid with the ranking awards of the clicked room and then shows the award
        // container.
        RoomInfo m_roomInfo;
        if (m_dicGo2RoomInfo.TryGetValue(go, out m_roomInfo)) {
            while (AwardGrid.transform.childCount > 0) {
                DestroyImmediate(AwardGrid.GetChild(0).gameObject);
            }
            for (int i = 0; i < m_roomInfo.m_rangkingawardList.Count; i++) {
                GameObject stone = NGUITools.AddChild(AwardGrid.gameObject, roomAwardElement);
                stone.GetComponent<awardResultElement>().RefreshUI(m_roomInfo.m_rangkingawardList[i]);
            }
            AwardGrid.Reposition();
            roomAwardContainer.transform.localScale = Vector3.one;
        }
    }

    public void OnCloseRoomAward() {
        roomAwardContainer.transform.localScale = Vector3.zero;
    }

    public void OnclickStartMatch(GameObject go) {
        RoomInfo m_roomInfo;
        // InMatch blocks a second request while one is pending.
        if (m_dicGo2RoomInfo.TryGetValue(go, out m_roomInfo) && !InMatch) {
            InMatch = true;
            SelectRoomInfo = m_roomInfo;
            JsonData json = new JsonData();
            json["user_id"] = GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
            json["game_type"] = (int)m_roomInfo.m_gameType;
            json["game_sub_type"] = m_roomInfo.m_roomId;
            SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_ENTER_RANDOM_MATCH, json, OnClickPVEBack, false);
        }
    }

    private void OnClickPVEBack(JsonData obj) {
        // Shared reply for the start, quick and reconnect match requests; every reply clears
        // InMatch and zhezhao. On success the wait panel starts its timer at one person and hides
        // its quit button. The battle system receives the name, round 0, type and room id, and the
        // guide moves from jingdianmoshi to diyichangzhandou.
        InMatch = false;
        UIMainMenu.Instance.zhezhao.transform.localScale = Vector3.zero;
        if ((int)obj["errno"] == 0) {
            WaitPanel.SetActive(true);
            WaitPanel.transform.FindChild("TimeLabel").GetComponent<TimerLabel>().Begin();
            WaitPanel.transform.FindChild("PersonNum").GetComponent<UILabel>().text = "1";
            WaitPanel.transform.FindChild("MatchName").GetComponent<UILabel>().text = SelectRoomInfo.m_roomTitle;
            WaitPanel.transform.FindChild("QuitMatchBtn").localScale = Vector3.zero;
            GameKernel.Get<IBattlesys>().SetBattleName(SelectRoomInfo.m_roomTitle);
            GameKernel.Get<IBattlesys>().SetBattleLunshu(0);

            //设置游戏类型和房间号
            GameKernel.Get<IBattlesys>().SetBattleType(SelectRoomInfo.m_gameType, SelectRoomInfo.m_roomId);
            TDGAItem.OnPurchase("开启一场比赛，比赛为" + SelectRoomInfo.m_room_desc, 1, SelectRoomInfo.m_room_price);

            //匹配时设置状态
            if (GameKernel.Get<IGuidesys>().GetEnumGuideType() == EnumGuideType.EnumGuideType_jingdianmoshi) {
                GameKernel.Get<IGuidesys>().SetEnumGuideType(EnumGuideType.EnumGuideType_diyichangzhandou);
            }

        }
        else if ((int)obj["errno"] == 99999) {
            UISystem.Instance.OpenShopUi();
            SelectRoomInfo = null;
        }
        else {
            UISystem.Instance.showTip((string)obj["errstr"]);
            SelectRoomInfo = null;
        }

    }

    /// <summary>
    /// 赛制人数广播
    /// </summary>
    /// <param name="e"></param>
    private void OnSaizhiNumNotify(SocketIOEvent e) {
        // Push handler: updates the wait panel count, and the room list entry for the competition
        // room whose m_roomId equals gameSubType.
        int person_num = (int)e.jsondata["person_num"];
        int gameSubType = (int)e.jsondata["gameSubType"];
        WaitPanel.transform.FindChild("PersonNum").GetComponent<UILabel>().text = person_num.ToString();
        ChangeMatchPerson(gameSubType, person_num);
    }


    private void ChangeMatchPerson(int roomId, int personNum) {
        // Only competition rooms match. The stored RoomInfo changes as well as its label, so later
        // reads see the new count.
        foreach (var item in m_dicGo2RoomInfo) {
            if (item.Value.m_gameType == GAMETYPE.GAMETYPE_ENM_COMPETETION && item.Value.m_roomId == roomId) {
                item.Value.m_numOfMatch = personNum;
                item.Key.gameObject.GetComponent<RoomElemnt>().personNumLabel.text = item.Value.m_numOfMatch.ToString();

            }
        }
    }

    /// <summary>
    /// 匹配人数广播
    /// </summary>
    /// <param name="e"></param>
    private void OnMatchPersonNumNotify(SocketIOEvent e) {
        // Only the wait panel count changes here, not the room list.
        int person_num = (int)e.jsondata["person_num"];
        WaitPanel.transform.FindChild("PersonNum").GetComponent<UILabel>().text = person_num.ToString();
    }


    public void OnclickQuitMatch() {
        // The quit request is blocked while the guide is on its diyichangzhandou step.
        if (GameKernel.Get<IGuidesys>().GetEnumGuideType() == EnumGuideType.EnumGuideType_diyichangzhandou) {
            UISystem.Instance.showTip("引导中,暂时不能退出");
            return;
        }
        UISystem.Instance.showChoosePanel(delegate {
            JsonData json = new JsonData();
            json["user_id"] = GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
            SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_QUIT_RANDOM_MATCH, json, ClickQuitMatch, false);
        }, delegate { }
        , "是否决定退出匹配？");
    }

    private void ClickQuitMatch(JsonData obj) {
        // On success the wait panel is hidden and its count reset to 0.
        if ((int)obj["errno"] == 0) {
            WaitPanel.SetActive(false);
            WaitPanel.transform.FindChild("PersonNum").GetComponent<UILabel>().text = "0";
        }
        else {
            Debug.LogError((string)obj["errstr"]);
        }
    }

    public void OnReconnectMatch() {
        // Reuses SelectRoomInfo from the last match request, which a failed match reply sets to
        // null; the reply goes to OnClickPVEBack.
        JsonData json = new JsonData();
        json["user_id"] = GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
        json["m_gameType"] = (int)SelectRoomInfo.m_gameType;
        json["m_roomId"] = SelectRoomInfo.m_roomId;
        SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_RECONECT_ROOM, json, OnClickPVEBack, false);
    }

    private void OnReconnectMatchBack(JsonData obj) {
        if ((int)obj["errno"] == 0) {

        }
        else {
            UISystem.Instance.showTip((string)obj["errstr"]);
        }
    }

    #endregion

    #region 公告栏

    private void OnNoticeNotify(SocketIOEvent e) {
        // Push handler; messages are queued and CheckNotice shows them one at a time.
        string noticeStr = (string)e.jsondata["notice_str"];
        NoticQueue.Enqueue(noticeStr);
    }

    /// <summary>
    /// 其他脚本加入广播队列
    /// </summary>
    /// <param name="noticeStr"></param>
    public void AddNoticMsg(string noticeStr) {
        // Lets other scripts queue a message for the same notice bar.
        NoticQueue.Enqueue(noticeStr);
    }

    void CheckNotice() {
        // Example: a label 400 units wide scrolls from x=166 to x=-962 in 3 + 400 / 200 = 5
        // seconds, so longer text gets more time. localSize is read after the text is set, so it
        // reflects the new message.
        if (!isPlaying) {
            if (NoticQueue.Count > 0) {
                NoticeBG.gameObject.SetActive(true);
                noticeStr = NoticQueue.Dequeue();
                noticeLength = noticeStr.Length;
                NoticeLabel.text = noticeStr;
                isPlaying = true;
                NoticeLabel.gameObject.SetActive(true);
                NoticeLabel.GetComponent<TweenPosition>().from = new Vector3(166, 73f, 0);
                NoticeLabel.GetComponent<TweenPosition>().to = new Vector3(-562 - NoticeLabel.localSize.x, 73, 0);
                NoticeLabel.GetComponent<TweenPosition>().duration = 3.0f + NoticeLabel.localSize.x / 200;
                NoticeLabel.GetComponent<TweenPosition>().ResetToBeginning();
                NoticeLabel.GetComponent<TweenPosition>().PlayForward();
            }
        }

    }

    public void OnNoticeBarEnd() {
        // Clears isPlaying so that CheckNotice can take the next queued message on a later frame.
        NoticeLabel.text = string.Empty;
        NoticeLabel.gameObject.SetActive(false);
        NoticeBG.gameObject.SetActive(false);
        isPlaying = false;
    }

    /// <summary>
    /// 测试字符串
    /// </summary>
    public void AddString() {
        // Queues the text currently in NoticeLabel again.
        string noticeStr = NoticeLabel.text;
        NoticQueue.Enqueue(noticeStr);
    }

    #endregion

    #region 设置界面
    public void OnCloseSettingPanel() {
        SettingPanel.transform.localScale = Vector3.zero;
    }

    public void OnClickSettingPanel() {
        // Reads the saved values, where only the string On counts as on, and places each switch at
        // x=44 with sprite kai when on, or at x=-44 with guan when off.
        SettingPanel.transform.localScale = Vector3.one;
        BGMSetting = GameKernel.Get<ISettingSys>().getSettingValue("BGM") == "On" ? true : false;
        MusicSetting = GameKernel.Get<ISettingSys>().getSettingValue("MUSIC") == "On" ? true : false;

        if (BGMSetting) {
            BgmTransform.localPosition = new Vector3(44, 0, 0);
            BgmTransform.FindChild("Label").GetComponent<UISprite>().spriteName = "kai";
        }
        else {
            BgmTransform.localPosition = new Vector3(-44, 0, 0);
            BgmTransform.FindChild("Label").GetComponent<UISprite>().spriteName = "guan";
        }

        if (MusicSetting) {
            MusicTransform.localPosition = new Vector3(44, 0, 0);
            MusicTransform.FindChild("Label").GetComponent<UISprite>().spriteName = "kai";
        }
        else {
            MusicTransform.localPosition = new Vector3(-44, 0, 0);
            MusicTransform.FindChild("Label").GetComponent<UISprite>().spriteName = "guan";
        }
    }

    public void OnClickChangeBGMSetting(TweenPosition tp) {
        // Flips the local flag, slides the switch for 0.1 s to the other side, changes its sprite
        // and saves On or Off under BGM.
        if (BGMSetting) {
            BGMSetting = false;
            tp.from = new Vector3(44, 0, 0);
            tp.to = new Vector3(-44, 0, 0);
            tp.duration = 0.1f;
            tp.ResetToBeginning();
            tp.PlayForward();
            tp.transform.FindChild("Label").GetComponent<UISprite>().spriteName = "guan";
        }
        else if (!BGMSetting) {
            BGMSetting = true;
            tp.from = new Vector3(-44, 0, 0);
            tp.to = new Vector3(44, 0, 0);
            tp.duration = 0.1f;
            tp.ResetToBeginning();
            tp.PlayForward();
            tp.transform.FindChild("Label").GetComponent<UISprite>().spriteName = "kai";
        }
        string str = BGMSetting ? "On" : "Off";
        GameKernel.Get<ISettingSys>().SetValue("BGM", str);
    }

    public void OnClickChangeMusicSetting(TweenPosition tp) {

        // Works like the BGM toggle, but saves under MUSIC.
        if (MusicSetting) {
            MusicSetting = false;
            tp.transform.FindChild("Label").GetComponent<UISprite>().spriteName = "guan";
            tp.from = new Vector3(44, 0, 0);
            tp.to = new Vector3(-44, 0, 0);
            tp.duration = 0.1f;
            tp.ResetToBeginning();
            tp.PlayForward();
        }
        else if (!MusicSetting) {
            MusicSetting = true;
            tp.from = new Vector3(-44, 0, 0);
            tp.to = new Vector3(44, 0, 0);
            tp.duration = 0.1f;
            tp.ResetToBeginning();
            tp.PlayForward();
            tp.transform.FindChild("Label").GetComponent<UISprite>().spriteName = "kai";
        }
        string str = MusicSetting ? "On" : "Off";
        GameKernel.Get<ISettingSys>().SetValue("MUSIC", str);
    }

    public void OnClickCdKey(string cdkstr) {
        // Sends the entered code; on success the award panel opens only when the reply lists
        // awards.
        JsonData json = new JsonData();
        json["user_id"] = GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
        json["cdk_string"] = cdkstr;
        SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_REQ_CDK_AWARD, json, delegate(JsonData obj) {
            if ((int)obj["errno"] == 0) {
                CsREQ_CDK_AWARD msg = JsonMapper.ToObject<CsREQ_CDK_AWARD>(((JsonData)obj["data"]).ToJson());
                if (msg.award_list.Count > 0) {
                    UISystem.Instance.showAwardPanel(msg.award_list);
                }
            }
            else {
                UISystem.Instance.showTip((string)obj["errstr"]);
            }
        }, false);
    }

    #endregion

    #region 信号强度
    private void SetSignal() {
        // Maps the SDK signal string to a sprite: a /1 ending picks xinhao sprites and a /0 ending
        // picks 4G sprites. A first part of 0 or 1 picks the -3 sprite, 2 picks -2, and 3 or 4
        // picks -1. Example: 2/0 gives 4G-2; unlisted strings give xinhao-1.
        singanal = SdkManager.Instance.GetSignal();
        switch (singanal) {
            case "0/1":
            case "1/1":
                singanalStr = "xinhao-3";
                break;
            case "0/0":
            case "1/0":
                singanalStr = "4G-3";
                break;
            case "2/1":
                singanalStr = "xinhao-2";
                break;
            case "2/0":
                singanalStr = "4G-2";
                break;
            case "4/1":
            case "3/1":
                singanalStr = "xinhao-1";
                break;
            case "4/0":
            case "3/0":
                singanalStr = "4G-1";
                break;
            default:
                singanalStr = "xinhao-1";
                break;
        }
        signalSprit.spriteName = singanalStr;
    }

    public void OnClickWxShare() {
        SdkManager.Instance.StartShareWx();
    }

    #endregion

    #region 控件
    public void OnClickShouchong() {
        UISystem.Instance.CreateTheUIByName("UIshouchong", true);
    }

    public void OnClickQiri() {
        UISystem.Instance.CreateTheUIByName("SevenDayPanel", true);
    }

    public void OnClickZhuanpan() {
        UISystem.Instance.CreateTheUIByName("ZhuanpanPanel", true);
    }

    public void OnShouchongDisAppear() {
        // Runs only while shouchog is visible. It hides shouchog, shifts qiri to x=397, adds role
        // 2 to the local owned list, then selects BtnGirl and requests it as the role in use.
        if (shouchog.activeSelf) {
            shouchog.SetActive(false);
            qiri.transform.localPosition = new Vector3(397, 0, 0);
            GameKernel.Get<EVBEZA.IDatacenter>().GetTheRoleData().mRoleInfoList.Add(2);
            OnSelectRole(BtnGirl);
            OnClickGoFightRole();
        }
    }

    public void SetActivityAppear() {
        // Hides zhuanpan for activity 2 and qiri for activity 3 when IfShowInMainMenu is 0;
        // activity 1 and other ids change nothing. qiri moves to x=397 whenever shouchog is not
        // active.
        List<ActivityInfo> actList = GameKernel.Get<IActSys>().GetActList();
        for (int i = 0; i < actList.Count; i++) {
            switch (actList[i].ActivityId) {
                case "1":
                    break;
                case "2":
                    if (actList[i].IfShowInMainMenu == "0") {
                        zhuanpan.SetActive(false);
                    }
                    break;
                case "3":
                    if (actList[i].IfShowInMainMenu == "0") {
                        qiri.SetActive(false);
                    }
                    break;
                default:
                    break;
            }
        }

        if (!shouchog.activeSelf) {
            qiri.transform.localPosition = new Vector3(397, 0, 0);
        }
    }
    #endregion

    #region 救济金
    public void ReqJiujijin() {
        // Requested once from Start; the award panel opens only when the reply lists awards.
        JsonData json = new JsonData();
        json["user_id"] = GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
        SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_jiujijin, json, RespJiujijin, false);
    }

    public void RespJiujijin(JsonData obj) {
        if ((int)obj["errno"] == 0) {
            CsREQ_jiujijin msg = JsonMapper.ToObject<CsREQ_jiujijin>(((JsonData)obj["data"]).ToJson());
            if (msg.award_list.Count > 0) {
                UISystem.Instance.showAwardPanel(msg.award_list);
            }
        }
        else {
            UISystem.Instance.showTip((string)obj["errstr"]);
        }
    }
    #endregion

    #region 新技能系统

    /// <summary>
    /// 技能升级
    /// </summary>
    public void OnClickTalentBtn() {
        // Opens talents for the role in selectRoleGo, which may be a browsed role rather than the
        // role in use.
        XX_cont.RoleAttributeInfo info;

        if (m_dicRoleinfoToGo.TryGetValue(selectRoleGo, out info)) {
            m_talentContainer.OnSelectrole((int)info.ID);
        }
    }

    public void OnClickTaletHelp() {
        TalentHelpGo.SetActive(true);
    }

    public void OnCloseTalentHelp() {
        TalentHelpGo.SetActive(false);
    }

    #endregion
    #region 红点
    public void ReqRedPoint() {
        // The reply goes to RespRedoint, which shows the listed dots.
        JsonData json = new JsonData();
        json["user_id"] = GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
        SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_RED_POINT, json, RespRedoint, false);
    }

    public void RespRedoint(JsonData obj) {
        // Server ids are 1-based: id 1 shows RedDots[0]; an id above RedDots.Length would throw
        // IndexOutOfRangeException.
        if ((int)obj["errno"] == 0) {
            CsREQ_RES_POINT msg = JsonMapper.ToObject<CsREQ_RES_POINT>(((JsonData)obj["data"]).ToJson());
            for (int i = 0, iMax = msg.red_list.Count; i < iMax; i++) {
                RedDots[msg.red_list[i] - 1].localScale = Vector3.one;
            }
        }
        else {
            UISystem.Instance.showTip((string)obj["errstr"]);
        }
    }

    public void OnCloseRedPoint(RedPointType redPointType) {
        // Uses the same 1-based mapping, taking the id from the RedPointType value, and hides the
        // dot.
        UIComponent<UIMainMenu>.Instance.RedDots[(int)redPointType - 1].localScale = Vector3.zero;
    }

    public void SetRedDotActive(int index, bool flag) {
        // index is 0-based and used as is, unlike the server-id handlers.
        if (flag) {
            RedDots[index].localScale = Vector3.one;
        }
        else {
            RedDots[index].localScale = Vector3.zero;
        }
    }

    #endregion

    #region 时来刷新
    /// <summary>
    /// 点击时来抽卡按钮
    /// </summary>
    public void OnClickShilianchou() {

    }

    public void OnShilianchouRefresh(CsREQ_LOTTERY_INFO msg) {
        // Sets the countdown to the seconds until GetFreeCoinDatetime. A time in the past gives a
        // negative value, so Update does not count it down. Example: 90.6 s left becomes 91,
        // because Convert.ToInt64 rounds.
        TimeSpan restTime = GameKernel.Get<IActSys>().GetFreeCoinDatetime() - System.DateTime.Now;
        long restTimeSeconds = System.Convert.ToInt64(restTime.TotalSeconds);
        shilianchouTime = restTimeSeconds;
        TimeLabel.text = StringUtility.SecondsToHMS((int)restTimeSeconds);
    }
    #endregion

    #region 改名界面
    public void OnClickOpenChangeName() {
        // The panel is activated before Init is called.
        changeNamePanel.gameObject.SetActive(true);
        changeNamePanel.Init();
    }
    #endregion

    #region 头像界面

    public void OnClickOpenHeadICon() {
        changeHeadPanel.gameObject.SetActive(true);
        changeHeadPanel.Init();
    }
    #endregion

    #region 好友界面
    /// <summary>
    /// 点击社交按钮
    /// </summary>
    public void OnClickShejiaoBtn() {
        // Creates FriendPanel only when no instance exists, so repeated clicks do not open a
        // second panel.
        if (!UIComponent<FriendPanel>.HasInstance) {
            UISystem.Instance.CreateTheUIByName("FriendPanel", false);
        }
    }
    #endregion

    #region 组队面板
    /// <summary>
    /// 点击组队建筑
    /// </summary>
    public void OnClickTeamUI() {
        GameKernel.Get<IFriendSys>().CreateNewTeam();
    }
    #endregion

    #region 闯塔界面
    /// <summary>
    /// 点击闯塔建筑
    /// </summary>
    public void OnClickTowerBattle() {
        // The panel is activated before the reply, so a second click while it is open returns here
        // without another request.
        if (m_towerUI.gameObject.activeSelf) {
            return;
        }
        m_towerUI.gameObject.SetActive(true);
        //请求服务器消息
        JsonData json = new JsonData();
        json["user_id"] = GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
        SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_TOWER_BATTLE_INFO, json, (JsonData obj) => {
            if ((int)obj["errno"] == 0) {
                CsREQ_TOWER_BATTLE_INFO msg = JsonMapper.ToObject<CsREQ_TOWER_BATTLE_INFO>(((JsonData)obj["data"]).ToJson());
                m_towerUI.Refresh(msg);
            }
            else {
                UISystem.Instance.showTip((string)obj["errstr"]);
            }
        }, false);
    }
    /// <summary>
    /// 点击开始战斗
    /// </summary>
    public void OnClickEnterTowerBattle() {
        GameKernel.Get<EVBEZA.IGameState>().SetGameState(EnmGameState.GS_LOAD_TOWER, true, true);
    }
    #endregion

    #region 广告界面
    /// <summary>
    /// 广告
    /// </summary>
    public void OnClickGuanggao() {
        // For a role flagged IfNew, the ad panel's OnClickXiaozhushou runs once and the flag is
        // cleared.
        UISystem.Instance.CreateTheUIByName("AdPanel", false);
        if (GameKernel.Get<IDatacenter>().GetTheRoleData().IfNew) {
            UIComponent<AdPanel>.Instance.OnClickXiaozhushou();
            GameKernel.Get<IDatacenter>().GetTheRoleData().IfNew = false;
        }
    }
    #endregion
    /// <summary>
    /// 更改头像
    /// </summary>
    public void OnChangeHeadIcon() {
        // Both head sprites get the same id; Start calls this before the other initialisation.
        int headIconId = GameKernel.Get<IDatacenter>().GetTheRoleData().headIconId;
        UISystem.Instance.SetHeadIcon(headIcon, headIconId);
        UISystem.Instance.SetHeadIcon(SettingHeadIcon, headIconId);
    }


    #region 微信扫码
    /// <summary>
    /// 绑定微信
    /// </summary>
    public void StartBindWx() {
        // Only starts the SDK login.
        SdkManager.Instance.WxLogin();
    }
    /// <summary>
    /// 绑定微信
    /// </summary>
    /// <param name="name"></param>
    /// <param name="openid"></param>
    public void ReqBindWx(string name, string openid) {
        // On success the local IfBindWx flag is set and SiutWxBind hides the bind entry.
        JsonData json = new JsonData();
        json["user_id"] = GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
        json["wx_name"] = name;
        json["wx_open_id"] = openid;
        SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_Bind_Wx, json, (JsonData obj) => {
            if ((int)obj["errno"] == 0) {
                GameKernel.Get<IDatacenter>().GetTheRoleData().IfBindWx = true;
                SiutWxBind();
            }
            else {
                UISystem.Instance.showTip((string)obj["errstr"]);
            }
        }, false);
    }

    /// <summary>
    /// 是否展示微信绑定界面
    /// </summary>
    public void SiutWxBind() {
        if (GameKernel.Get<IDatacenter>().GetTheRoleData().IfBindWx) {
            wxBindGo.SetActive(false);
        }
        else {
            wxBindGo.SetActive(true);
        }
    }

    #endregion
}
