/*
 * Runs one battle session at a time across the match modes: ranked camp matches, quick matches,
 * the pre-chiji and chiji modes, and an offline tower-defence mode. An OnStartEnter* method
 * records the room, scene and battle type and switches the game state. An init method
 * (OnBattleInit, OnChijiPreInit, OnChijiInit or OnTowerBattleInit) then registers handlers, spawns
 * the hero and any robots from the shared PlayerCenter, and announces readiness to the server.
 * During play, the ISkillsys PVP flag decides the damage path: with it on, hits by the hero or a
 * robot go to the server and come back as notifications routed to PlayerCenter; with it off, hits,
 * deaths and scores are resolved on this client. OnQuitBatle, QuitRoom or the tower end reply undo
 * the registrations and reset the session fields before the next match.
 */
using UnityEngine;
using System.Collections;
using System;
using SocketIO;
using System.Collections.Generic;
using JALTEVIO.Framework;
using XX_cont;
using LitJson;
using JALTEVIO;
using System.Linq;

namespace EVBEZA
{
    /// <summary>
    /// Initialize, UnInitialize and Update are empty, so all behaviour comes from calls into the
    /// public methods and from the socket, damage and attribute callbacks this class registers.
    /// </summary>
    public class BattleSystem : IBattlesys, Iinitializeable, iUpdateable
    {		
			
        // 玩家位置信息
		private DuowanjiaDataCenter PlayerCenter;		
		/// <summary>
		/// The local player's object, assigned by CreateSelf or CreateTowerSelf. Position reads in
		/// OnEnterRoomReady, RebornPlayer and OnReqRebornSelf depend on it being set first.
		/// </summary>
		public GameObject HeroGo;            
		/// <summary>
		/// Spawn point list used by GetRandomPos, loaded lazily on first use and cleared on quit,
		/// so a new scene reloads its own list.
		/// </summary>
		public MapPositionList m_mapPositionList;
        /// <summary>
        /// Room id received from the server as an unsigned value and stored as int; it is copied
        /// into nearly every room request this class sends.
        /// </summary>
        public int curRoomId;
        /// <summary>
        /// Scene selector: 1 and 2 pick the two battle load states, and GetRandomPos uses it to
        /// choose the spawn list outside the chiji states.
        /// </summary>
        public int sceneId;
        /// <summary>
        /// The local player's camp. Ranked entry sets it, chiji entry sets it to 0, and
        /// CheckPaiweiAndSameCamp compares other players' camps against it.
        /// </summary>
        public int curCampId;
        private float TimeToBuilItem;
        private float TimeToBuilItemCD = 15f;
        /// <summary>
        /// Kill streak of the local player: raised on each kill by the hero in OnOhterDie, reset to
        /// 0 when the hero dies and on quit; from 3 upward each kill queues the streak effect.
        /// </summary>
        public int LianshaNum = 0;
        private string battleName;
        /// <summary>
        /// Round number that is only stored and returned through the getter and setter pair below.
        /// </summary>
        private int Lunshu;
        /// <summary>
        /// Game type and sub game id set together by SetBattleType; they pick the PVE award row,
        /// fill the PVE end report, and the competition type keeps a match off the local PVE path.
        /// </summary>
        private GAMETYPE m_gametype;
        private int subGameId;
        /// <summary>
        /// Local ranking table for PVE matches, filled by InitPVERankingInfo and re-sorted by score
        /// after every kill in DealWithPveScore.
        /// </summary>
        private List<Rankinfo> m_rankinfoList;
        /// <summary>
        /// The local player's entry. It is the same object that is added to m_rankinfoList, so
        /// score and rank changes made through the list are visible here too.
        /// </summary>
        private Rankinfo selfRankingInfo;
        /// <summary>
        /// Local player's kill, death and assist totals for PVE, reported by SendPveEnd and reset
        /// on quit and when PVE starts.
        /// </summary>
        private int KillNum = 0;
        private int DieNum = 0;
        private int HelpKillNum = 0;
        /// <summary>
        /// Decides how status bars mark teammates and which checks apply; it starts as Classic and
        /// is overwritten by every OnStartEnter* method and by OnTowerBattleInit.
        /// </summary>
        public BattleType m_battleTye = BattleType.BattleType_Classic;
        /// <summary>
        /// Becomes true only when the ready request gets a success reply; until then
        /// CheckNeedSendReady resends the ready request.
        /// </summary>
        private bool needSendReady = false;
        /// <summary>
        /// Cached map configuration loaded by GetCurMapInfo; OnQuitBatle does not reset it, so it
        /// stays for later matches.
        /// </summary>
        private MapInfo m_mapInfo;

        //地图拾取物数量
        private Dictionary<int, int> PickItemDic = new Dictionary<int, int>();

		#region Tower数据

        /// <summary>
        /// Monsters of the current tower wave that have not yet died or reached the base;
        /// OnTowerMonsDie ends the wave when it reaches 0 and spawning has finished.
        /// </summary>
        private int CurTowerMonsterNum;
        /// <summary>
        /// True while the spawn coroutine is still producing the current wave, so early deaths
        /// cannot close a wave that is still being spawned.
        /// </summary>
        public bool IfCreateMons = false;
        /// <summary>
        /// Whether the current wave is a boss wave; it selects the boss or common value for base
        /// damage, score and the kill tally.
        /// </summary>
        private bool BossTurn = false;
        /// <summary>
        /// Base damage for a monster that gets through, and score for a kill, for boss and common
        /// monsters, loaded from the tower configuration.
        /// </summary>
        private int bossDamage;
        private int MonsDamage;
        private int BossScore;
        private int MonsScore;
        /// <summary>
        /// Remaining base health; OnTowerMonsDie ends the tower battle as lost when it reaches 0 or
        /// less.
        /// </summary>
        private int TowerHp = 10;
        /// <summary>
        /// Tower score, starting at 200 plus any start coin; SetCurtowerScore can overwrite it from
        /// outside.
        /// </summary>
        private int CurScore;
        /// <summary>
        /// Kill reward total, raised by five times each kill score; OnTowerEnd reports it divided
        /// by 5.
        /// </summary>
        private int CurGold;
        /// <summary>
        /// Current wave number, starting at 1; once it passes maxLoopNum the tower battle ends as
        /// won.
        /// </summary>
        private int CurTurn;
        /// <summary>
        /// Number of waves in a tower battle, read from configuration by OnTowerBattleInit.
        /// </summary>
        private int maxLoopNum;
        /// <summary>
        /// Counts of common and boss monsters killed, shown on the tower result screen.
        /// </summary>
        private int soliderNum;
        private int BossNum;
        /// <summary>
        /// Set by OnTowerEnd and cleared by OnEnterTowerBattle; while set, further monster deaths
        /// only clean up their object.
        /// </summary>
        private bool TowerEnded;

		#endregion

        #region 吃鸡

        /// <summary>
        /// Set by OnChijiInit and cleared when the award reply succeeds; chiji death notifications
        /// are ignored while it is false.
        /// </summary>
        bool chijiGameBegin = false;

        #endregion 吃鸡

        #region public 公共接口


        public string GetBattleName()
        {
            return battleName;
        }

        public int GetBattleLunshu()
        {
            return Lunshu;
        }

        public void SetBattleName(string value)
        {
            battleName = value;
        }

        public void SetBattleLunshu(int value)
        {
            Lunshu = value;
        }

        /// <summary>
        /// Game type and sub game id are stored together because the PVE award lookup and the PVE
        /// end report both need the pair.
        /// </summary>
        public void SetBattleType(GAMETYPE value, int _subGameId)
        {
            m_gametype = value;
            subGameId = _subGameId;
        }

        public GAMETYPE GetBattleType()
        {
            return m_gametype;
        }

        public int GetCampId()
        {
            return curCampId;
        }

        public BattleType GetTheBattleType()
        {
            return m_battleTye;
        }

        public void Update()
        {
        }

        public int getCurRoomId()
        {
            return curRoomId;
        }

        public int GetSceneId()
        {
            return sceneId;
        }

        public GameObject GetHero()
        {
            return HeroGo;
        }

        #endregion

        #region Iinitializeable接口
        public void Initialize()
        {		
			
		}

		public void UnInitialize()
        {
			
		}
        #endregion

        #region 阵营战

        /// <summary>
        /// Ranked camp entry. Outside the main menu the current battle is torn down first, so its
        /// socket handlers and players do not carry over. Only scene 1 and 2 switch to a load
        /// state; any other scene id leaves the game state unchanged.
        /// </summary>
        public void OnStartEnterRankingMatch(ulong roomId, int k_sceneId, int campId)
        {
            //关闭其他游戏模式
            if (GameKernel.Get<IGameState>().GetCurGameState() != EnmGameState.GS_MAIN_MENU)
            {
                OnQuitBatle();
            }

            m_battleTye = BattleType.BattleType_Paiwei;
            curRoomId = (int)roomId;
            sceneId = k_sceneId;
            curCampId = campId;
            if (sceneId == 1)
            {             
                GameKernel.Get<IGameState>().SetGameState(EnmGameState.GS_LOAD_BATTLE_SENLIN);            
            }
            else if (sceneId == 2)
            {  
                GameKernel.Get<IGameState>().SetGameState(EnmGameState.GS_LOAD_BATTLE_GONGCHANG);            
            }
        }


        #endregion

        #region 快速战斗

        /// <summary>
        /// Quick match entry. It follows the same steps as the ranked entry but does not set the
        /// camp, so curCampId keeps its value, which is 0 after OnQuitBatle.
        /// </summary>
        public void OnStartEnterRandomMatch(ulong roomId, int k_sceneId)
        {
            //关闭其他游戏模式
            if (GameKernel.Get<IGameState>().GetCurGameState() != EnmGameState.GS_MAIN_MENU)
            {
                OnQuitBatle();
            }

            m_battleTye = BattleType.BattleType_Classic;
            curRoomId = (int)roomId;
            sceneId = k_sceneId;
            if (sceneId == 1)
            {
                GameKernel.Get<IGameState>().SetGameState(EnmGameState.GS_LOAD_BATTLE_SENLIN);
            }
            else if (sceneId == 2)
            {
                GameKernel.Get<IGameState>().SetGameState(EnmGameState.GS_LOAD_BATTLE_GONGCHANG);
            }
        }

        //预备吃鸡
        public void OnStartEnterPreChiji(ulong roomId)
        {
            //关闭其他游戏模式
            if (GameKernel.Get<IGameState>().GetCurGameState() != EnmGameState.GS_MAIN_MENU)
            {
                OnQuitBatle();
            }

            // Pre-chiji entry uses scene 2 and camp 0 whatever the server sent, and goes to its
            // own load state.
            m_battleTye = BattleType.BattleType_ChijiPre;
            curRoomId = (int)roomId;
            sceneId = 2;
            curCampId = 0;
            GameKernel.Get<IGameState>().SetGameState(EnmGameState.GS_LOAD_PRECHIJI);//与快速战斗相同接口
        }

        //吃鸡
        public void OnStartEnterChiji(ulong roomId)
        {
            //关闭其他游戏模式
            if (GameKernel.Get<IGameState>().GetCurGameState() != EnmGameState.GS_MAIN_MENU)
            {
                OnQuitBatle();
            }

            // Chiji entry uses scene 2 and camp 0 as well. OnEnterBattle later registers the chiji
            // death handler only if the state at that time is GS_CHIJI.
            m_battleTye = BattleType.BattleType_Chiji;
            curRoomId = (int)roomId;
            sceneId = 2;
            curCampId = 0;
            GameKernel.Get<IGameState>().SetGameState(EnmGameState.GS_LOAD_CHIJI);//与快速战斗相同接口
        }
        #endregion

        //获取玩家数据管理中心
        public DuowanjiaDataCenter GetPlayerCenter()
        {
            // Creates the data centre on first use, so callers outside a battle still get an
            // instance.
            if (PlayerCenter == null)
                PlayerCenter = new DuowanjiaDataCenter();
            return PlayerCenter;
        }

		#region 初始化战斗

		/// <summary>
		/// The order matters: pick counts are reset, OnEnterBattle creates PlayerCenter and
		/// registers handlers, CreateSelf and CreateRobotPlayer then use that PlayerCenter, and
		/// OnEnterRoomReady last reads the hero's and robots' spawn positions.
		/// </summary>
		public void OnBattleInit()
		{
            InitPickInfo();
			OnEnterBattle();
			CreateSelf();
			CreateRobotPlayer();

            OnEnterRoomReady();
		}

        public void SendReadyEnterRoom()
        {
            
        }

		/// <summary>
		/// Spawns the local hero at a random spawn point from the role data, dresses it with the
		/// equipped fashion, and attaches attribute, camera target, joystick, status bar, control
		/// and skill components. Its recorder is wired to OnOperSendMsg so local operations are
		/// sent to the room.
		/// </summary>
		void CreateSelf()
		{
            PlayerBaseInfo_Client roleInfo = new PlayerBaseInfo_Client(GetRandomPos(),
                                                    (byte)GameKernel.Get<IDatacenter>().GetTheRoleData().curRoleInfo,
                                                    GameKernel.Get<IDatacenter>().GetTheRoleData().UID,
                                                    GameKernel.Get<IDatacenter>().GetTheRoleData().m_Attribute,
                                                    GameKernel.Get<IDatacenter>().GetTheRoleData().m_strName);

            // The second argument is false for the hero and for remote players; CreateRobotPlayer
            // passes true for robots.
            HeroGo = PlayerCenter.AddPlayer(roleInfo, false, 0);

            //将时装装到身体上
            GameKernel.Get<IFashionSys>().AddFashionToBody(HeroGo.transform, GameKernel.Get<IFashionSys>().GetCurMap().Values.ToList<int>(), true);

            // AddComponent is used here, so the PlayerAttribute is created fresh for this object;
            // the lines that follow read it back with GetComponent.
            HeroGo.AddComponent<PlayerAttribute>().InitAttributeValue(GameKernel.Get<IDatacenter>().GetTheRoleData().m_Attribute,GameKernel.Get<ISkillsys>().getCurroleLevel());
            HeroGo.GetComponent<PlayerAttribute>().DealWithFashion(GameKernel.Get<IFashionSys>().GetCurMap().Values.ToList<int>());      
            HeroGo.GetComponent<PlayerAttribute>().Name = GameKernel.Get<IDatacenter>().GetTheRoleData().m_strName;       
            HeroGo.GetComponent<PlayerCtrl>().fishHuojianFlag = GameKernel.Get<IFashionSys>().getfishhuojianFlag();
            HeroGo.GetComponent<PlayerCtrl>().iceBombFlag = GameKernel.Get<IFashionSys>().geticeBombFlag();
            // 相机设置
            if (GameObject.FindGameObjectWithTag("MainCamera").GetComponent<ThirdPersonCamera>() == null)
                GameObject.FindGameObjectWithTag("MainCamera").AddComponent<ThirdPersonCamera>();
            ThirdPersonCamera Cam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<ThirdPersonCamera>();
            Cam.SetCurtarget(HeroGo.transform);
            
            //摇杆类
            if (HeroGo.GetComponent<JoystickAgent>() == null)
                HeroGo.AddComponent<JoystickAgent>();

            if (HeroGo.GetComponent<StatusBar>() == null)
                HeroGo.gameObject.AddComponent<StatusBar>();

            HeroGo.GetComponent<StatusBar>().InitStatusBar(GameKernel.Get<IDatacenter>().GetTheRoleData().m_strName, true, false);

            if (HeroGo.GetComponent<TipsOfDamage>() != null)
                HeroGo.AddComponent<TipsOfDamage>();

            if (HeroGo.GetComponent<PlayerCtrl>() != null)
            {
                // Every recorded operation of the hero is handed to OnOperSendMsg, which stamps
                // the room id and sends it.
                HeroGo.GetComponent<PlayerCtrl>().BeginRecorder(OnOperSendMsg);
                HeroGo.GetComponent<PlayerCtrl>().InitRole(GameKernel.Get<IDatacenter>().GetTheRoleData().m_Attribute);
                HeroGo.GetComponent<PlayerCtrl>().InitHeroMat();
                // The camp is read back through the kernel's IBattlesys, which gives curCampId
                // when this instance is the one registered there.
                HeroGo.GetComponent<PlayerCtrl>().campId = GameKernel.Get<IBattlesys>().GetCampId();
            }
                

            if (HeroGo.GetComponent<SkillManager>() == null)
                HeroGo.AddComponent<SkillManager>();
            // Skills are set up from the current role and the player's UID, after the attribute
            // and control components exist.
            HeroGo.GetComponent<SkillManager>().InitSkiilManager(GameKernel.Get<IDatacenter>().GetTheRoleData().curRoleInfo,GameKernel.Get<IDatacenter>().GetTheRoleData().UID);

        }
        
        /// <summary>
        /// Tower version of CreateSelf. It uses a fixed spawn point instead of a random one, does
        /// not set the attribute name, and does not start the operation recorder, so no operation
        /// messages are sent during the offline tower battle.
        /// </summary>
        void CreateTowerSelf()
        {
            PlayerBaseInfo_Client roleInfo = new PlayerBaseInfo_Client(new Vector3(3.82f,0.09f,-23.09f),
                                                    (byte)GameKernel.Get<IDatacenter>().GetTheRoleData().curRoleInfo,
                                                    GameKernel.Get<IDatacenter>().GetTheRoleData().UID,
                                                    GameKernel.Get<IDatacenter>().GetTheRoleData().m_Attribute,
                                                    GameKernel.Get<IDatacenter>().GetTheRoleData().m_strName);

            HeroGo = PlayerCenter.AddPlayer(roleInfo, false, 0);

            //将时装装到身体上
            GameKernel.Get<IFashionSys>().AddFashionToBody(HeroGo.transform, GameKernel.Get<IFashionSys>().GetCurMap().Values.ToList<int>(), true);

            HeroGo.AddComponent<PlayerAttribute>().InitAttributeValue(GameKernel.Get<IDatacenter>().GetTheRoleData().m_Attribute, GameKernel.Get<ISkillsys>().getCurroleLevel());
            HeroGo.GetComponent<PlayerAttribute>().DealWithFashion(GameKernel.Get<IFashionSys>().GetCurMap().Values.ToList<int>());
            HeroGo.GetComponent<PlayerCtrl>().fishHuojianFlag = GameKernel.Get<IFashionSys>().getfishhuojianFlag();
            HeroGo.GetComponent<PlayerCtrl>().iceBombFlag = GameKernel.Get<IFashionSys>().geticeBombFlag();
            
            // 相机设置
            if (GameObject.FindGameObjectWithTag("MainCamera").GetComponent<ThirdPersonCamera>() == null)
                GameObject.FindGameObjectWithTag("MainCamera").AddComponent<ThirdPersonCamera>();
            ThirdPersonCamera Cam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<ThirdPersonCamera>();
            Cam.SetCurtarget(HeroGo.transform);

            //摇杆类
            if (HeroGo.GetComponent<JoystickAgent>() == null)
                HeroGo.AddComponent<JoystickAgent>();

            if (HeroGo.GetComponent<StatusBar>() == null)
                HeroGo.gameObject.AddComponent<StatusBar>();

            HeroGo.GetComponent<StatusBar>().InitStatusBar(GameKernel.Get<IDatacenter>().GetTheRoleData().m_strName, true, false);

            if (HeroGo.GetComponent<TipsOfDamage>() != null)
                HeroGo.AddComponent<TipsOfDamage>();

            if (HeroGo.GetComponent<PlayerCtrl>() != null)
            {
                HeroGo.GetComponent<PlayerCtrl>().InitRole(GameKernel.Get<IDatacenter>().GetTheRoleData().m_Attribute);
                HeroGo.GetComponent<PlayerCtrl>().InitHeroMat();
                HeroGo.GetComponent<PlayerCtrl>().campId = GameKernel.Get<IBattlesys>().GetCampId();
            }


            if (HeroGo.GetComponent<SkillManager>() == null)
                HeroGo.AddComponent<SkillManager>();
            HeroGo.GetComponent<SkillManager>().InitSkiilManager(GameKernel.Get<IDatacenter>().GetTheRoleData().curRoleInfo, GameKernel.Get<IDatacenter>().GetTheRoleData().UID);
        }

		/// <summary>
		/// Spawns one object for each entry in PlayerCenter.m_mapRobotInfo. Attributes are built
		/// from the robot's role and battle items, and the robot's own fashion list is applied. A
		/// NavMeshAgent and an AIBase holding the robot info make it AI driven; AIBase.StartAI is
		/// called later when the match begins.
		/// </summary>
		void CreateRobotPlayer()
		{
			foreach (var detial in PlayerCenter.m_mapRobotInfo)
			{
			    var robotInfo = detial.Value;

                RoleAttribute attr = GameKernel.Get<IDatacenter>().BuildAttribute(robotInfo.curRoleInfo, robotInfo.battleItemInfoList);
                var uid = robotInfo.uid;
                var name = robotInfo.name;
                // Each robot gets its own random spawn point, and OnEnterRoomReady later reports
                // that position to the server.
                var pos = GetRandomPos();
                var mInfo = new PlayerBaseInfo_Client(pos, (byte)robotInfo.curRoleInfo.id, uid, attr, name);
                GameObject go = PlayerCenter.AddPlayer(mInfo, true, 0);

                GameKernel.Get<IFashionSys>().AddFashionToBody(go.transform, robotInfo.fashion_list, true);

				go.AddComponent<PlayerAttribute>().InitAttributeValue(attr, uid, robotInfo.curRoleInfo.level);
                go.GetComponent<PlayerAttribute>().DealWithFashion(robotInfo.fashion_list);
				go.GetComponent<PlayerAttribute>().Name = robotInfo.name;
                go.AddComponent<NavMeshAgent>();			//只给Ai添加的组建
				go.AddComponent<AIBase>().m_robotInfo = detial.Value;
				if (go.GetComponent<StatusBar>() == null)
                    go.gameObject.AddComponent<StatusBar>();

                // The friendly flag is true only in ranked matches for robots in the local
                // player's camp; the last argument shows camp styling only in ranked matches.
                go.GetComponent<StatusBar>().InitStatusBar(name, CheckPaiweiAndSameCamp(robotInfo.campId), m_battleTye == BattleType.BattleType_Paiwei);

				if (go.GetComponent<PlayerCtrl>() != null)
				{ 
					// Robots also record operations into OnOperSendMsg, so other clients see their
					// moves the same way they see the hero's.
					go.GetComponent<PlayerCtrl>().BeginRecorder(OnOperSendMsg);
					go.GetComponent<PlayerCtrl>().InitRole(attr);
                    go.GetComponent<PlayerCtrl>().campId = robotInfo.campId;
				}
					
				go.AddComponent<TipsOfDamage>();

				if (go.GetComponent<SkillManager>() == null)
                    go.AddComponent<SkillManager>();
                go.GetComponent<SkillManager>().InitSkiilManager(robotInfo.curRoleInfo.id, uid);
			}
		}

        /// <summary>
        /// Subscribed to the attribute events of tower monsters and soldiers. It acts only when
        /// current HP drops to 0 or below while the PVP flag is off. The hero also gets a rebirth
        /// countdown of (1 - DieTimeScale) * 5 seconds truncated; for example a DieTimeScale of 0.5
        /// gives 2.5, shown as 2.
        /// </summary>
        public void OnPlayerAttributChange(GameObject go, ROLE_ATTR_TYPE rat, object newValue, object oldValue)
        {
            if (rat == ROLE_ATTR_TYPE.HP_CURRENT && (int)newValue <= 0 &&  !GameKernel.Get<ISkillsys>().GetPVPFlag())
            {
                if (go == HeroGo)
                {
                    HeroGo.GetComponent<PlayerCtrl>().OnDieParamChange(1);
                    //复活倒计时
                    UIComponent<UIFight>.Instance.ReBornUI((int)((1f - HeroGo.GetComponent<SkillManager>().DieTimeScale) * 5f));
                }
                else
                {
                    go.GetComponent<PlayerCtrl>().OnDieParamChange(1);
                }
            }
        }

		#endregion
		
		#region 全局逻辑：战斗

        //进入战斗
	    public void OnEnterBattle()
	    {
            //初始化网络回调
            if (PlayerCenter == null)
                PlayerCenter = new DuowanjiaDataCenter();

	        // Each notification id is the numeric NetWorkTypeEnm value turned into a string, and
	        // OnQuitBatle removes the same method groups with the same keys. Registering twice
	        // without quitting would attach the handlers twice, which is why the entry methods
	        // quit first when not in the main menu.
	        SocketIOComponent.Instance.On(((int)NetWorkTypeEnm.NOTIFY_OTHER_ENTER_RANDOM_MATCH).ToString(), OnOtherPlayerEnterNotify);
	        SocketIOComponent.Instance.On(((int)NetWorkTypeEnm.NOTIFY_OTHERS_OPERATIONS).ToString(), OnOtherPlayerOpersNotify);
	        SocketIOComponent.Instance.On(((int)NetWorkTypeEnm.NOTIFY_DAMAGE_IN_ROOM).ToString(), OnDamageNotify);
	        SocketIOComponent.Instance.On(((int)NetWorkTypeEnm.NOTIFY_START_MATCH).ToString(), OnMatchBegin);
	        SocketIOComponent.Instance.On(((int)NetWorkTypeEnm.NOTIFY_END_MATCH).ToString(), OnMatchEnd);
            SocketIOComponent.Instance.On(((int)NetWorkTypeEnm.NOTIFY_REBORN_IN_ROOM).ToString(), OnOtherReborn);
            SocketIOComponent.Instance.On(((int)NetWorkTypeEnm.NOTIFY_BUILD_BATTLE_ITEM).ToString(), OnNotifybattleItemBuild);
            SocketIOComponent.Instance.On(((int)NetWorkTypeEnm.NOTIFY_DISAPPEAR_BATTLE_ITEM).ToString(), OnNotifybattleItemDisappear);
            SocketIOComponent.Instance.On(((int)NetWorkTypeEnm.NOTIFY_ADD_BUFF).ToString(), OnAddBuffNotify);
            SocketIOComponent.Instance.On(((int)NetWorkTypeEnm.NOTIFY_SCORE_CHANGE).ToString(), OnScoreChangeNotify);
	        SocketIOComponent.Instance.On(((int)NetWorkTypeEnm.NOTIFY_CHANGE_ATTR).ToString(), OnAttrChangeNotify);
            SocketIOComponent.Instance.On(((int)NetWorkTypeEnm.NOTIFY_OTHERS_Add_Skill).ToString(), OnSkillChangeNotify);
	        SocketIOComponent.Instance.On(((int)NetWorkTypeEnm.NOTIFY_RANKING_GAME_SCORE_CHANGE).ToString(), OnRankingScoreChangeNotify);
	        SocketIOComponent.Instance.On(((int)NetWorkTypeEnm.NOTIFY_RANKING_GAME_OVER).ToString(), OnRankingMatchEnd);

            //吃鸡通知
            if (GameKernel.Get<IGameState>().GetCurGameState() == EnmGameState.GS_CHIJI)
            {
                // Only one death handler is registered, chosen by the game state at this moment:
                // the chiji handler in GS_CHIJI, the room death handler otherwise.
                SocketIOComponent.Instance.On(((int)NetWorkTypeEnm.NOTIFY_CHIJI_PERSON_DIE).ToString(), OnChijiPersonDieNotify);
            }
            else
            {
                SocketIOComponent.Instance.On(((int)NetWorkTypeEnm.NOTIFY_DIE_IN_ROOM).ToString(), OnOtherDie);
            }

            //注册伤害事件
            GameKernel.Get<ISkillsys>().OnDamageEvent += OnReqDamageInRoom;
            GameKernel.Get<ISkillsys>().SetPVPFlag(true);
       
        }

        //退出战斗
        public void OnQuitBatle()
        {
            // Mirror of OnEnterBattle: every handler registered there is removed here with the
            // same key and method group.
            SocketIOComponent.Instance.Off(((int)NetWorkTypeEnm.NOTIFY_OTHER_ENTER_RANDOM_MATCH).ToString(), OnOtherPlayerEnterNotify);
            SocketIOComponent.Instance.Off(((int)NetWorkTypeEnm.NOTIFY_OTHERS_OPERATIONS).ToString(), OnOtherPlayerOpersNotify);
            SocketIOComponent.Instance.Off(((int)NetWorkTypeEnm.NOTIFY_DAMAGE_IN_ROOM).ToString(), OnDamageNotify);
            SocketIOComponent.Instance.Off(((int)NetWorkTypeEnm.NOTIFY_START_MATCH).ToString(), OnMatchBegin);
            SocketIOComponent.Instance.Off(((int)NetWorkTypeEnm.NOTIFY_END_MATCH).ToString(), OnMatchEnd);
            SocketIOComponent.Instance.Off(((int)NetWorkTypeEnm.NOTIFY_REBORN_IN_ROOM).ToString(), OnOtherReborn);
            SocketIOComponent.Instance.Off(((int)NetWorkTypeEnm.NOTIFY_BUILD_BATTLE_ITEM).ToString(), OnNotifybattleItemBuild);
            SocketIOComponent.Instance.Off(((int)NetWorkTypeEnm.NOTIFY_DISAPPEAR_BATTLE_ITEM).ToString(), OnNotifybattleItemDisappear);
            SocketIOComponent.Instance.Off(((int)NetWorkTypeEnm.NOTIFY_ADD_BUFF).ToString(), OnAddBuffNotify);
            SocketIOComponent.Instance.Off(((int)NetWorkTypeEnm.NOTIFY_SCORE_CHANGE).ToString(), OnScoreChangeNotify);
            SocketIOComponent.Instance.Off(((int)NetWorkTypeEnm.NOTIFY_CHANGE_ATTR).ToString(), OnAttrChangeNotify);
            SocketIOComponent.Instance.Off(((int)NetWorkTypeEnm.NOTIFY_OTHERS_Add_Skill).ToString(), OnSkillChangeNotify);
            SocketIOComponent.Instance.Off(((int)NetWorkTypeEnm.NOTIFY_RANKING_GAME_SCORE_CHANGE).ToString(), OnRankingScoreChangeNotify);
            SocketIOComponent.Instance.Off(((int)NetWorkTypeEnm.NOTIFY_RANKING_GAME_OVER).ToString(), OnRankingMatchEnd);

            //取消注册伤害事件
            GameKernel.Get<ISkillsys>().OnDamageEvent -= (Action<GameObject, GameObject, DamageInfo>)OnReqDamageInRoom;
            // Turning the PVP flag off means any damage raised after quitting takes the local PVE
            // path instead of being sent.
            GameKernel.Get<ISkillsys>().SetPVPFlag(false);
            
            //吃鸡通知
            if (GameKernel.Get<IGameState>().GetCurGameState() == EnmGameState.GS_CHIJI)
            {
                // The death handler to remove is picked by the same GS_CHIJI test used when it was
                // registered, so this must run while the game state still gives the same answer;
                // QuitRoom therefore calls this before switching to the main menu.
                SocketIOComponent.Instance.Off(((int)NetWorkTypeEnm.NOTIFY_CHIJI_PERSON_DIE).ToString(), OnChijiPersonDieNotify);
            }
            else
            {
                SocketIOComponent.Instance.Off(((int)NetWorkTypeEnm.NOTIFY_DIE_IN_ROOM).ToString(), OnOtherDie);
            }

           

            // Clears the spawned players through PlayerCenter before dropping the reference;
            // PlayerCenter must not be null here.
            PlayerCenter.ClearMap();
            PickItemDic.Clear();
            HeroGo = null;
            PlayerCenter = null;

            curRoomId = 0;
            curCampId = 0;
            sceneId = 0;
            LianshaNum = 0;
            m_mapPositionList = null;

            if (m_rankinfoList != null)
            {
                m_rankinfoList.Clear();
            }
            selfRankingInfo = null;

            KillNum = 0;
            DieNum = 0;
            HelpKillNum = 0;
            
            if(m_mapPositionList != null)
                m_mapPositionList = null;
        }

        /// <summary>
        /// Announces readiness for the hero, with a reply callback, and for each robot, without
        /// one. The readiness flag is cleared first and set again only by a successful reply.
        /// </summary>
        public void OnEnterRoomReady()
        {
            needSendReady = false;//打算往回发送请求了
            JsonData pos = new JsonData();
            pos["x"] = HeroGo.transform.position.x;
            pos["y"] = HeroGo.transform.position.y;
            pos["z"] = HeroGo.transform.position.z;

            JsonData msg = new JsonData();
            msg["user_id"] = GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
            msg["room_id"] = curRoomId;
            msg["position"] = pos;

            // The reply goes to ResqEnterRoomReady, which also spawns the players already in the
            // room.
            SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_ENTER_RANDOM_MATCH_READY, msg, ResqEnterRoomReady);


            //机器人请求
            foreach (var detial in PlayerCenter.m_mapRobot)
            {
                // Robots whose object has no matching info entry are skipped and not announced.
                RobotInfo robot_info;
                if (PlayerCenter.m_mapRobotInfo.TryGetValue(detial.Key, out robot_info))
                {
                    GameObject go = detial.Value;
                    JsonData robot_pos = new JsonData();
                    robot_pos["x"] = go.transform.position.x;
                    robot_pos["y"] = go.transform.position.y;
                    robot_pos["z"] = go.transform.position.z;

                    JsonData robot_msg = new JsonData();
                    robot_msg["user_id"] = robot_info.uid;
                    robot_msg["room_id"] = curRoomId;
                    robot_msg["position"] = robot_pos;

                    SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_ENTER_RANDOM_MATCH_READY, robot_msg);
                }
            }

            //是对战要及时发数据
            if (PlayerCenter.m_mapRobot.Count >= 9 && m_gametype != GAMETYPE.GAMETYPE_ENM_COMPETETION && m_battleTye == BattleType.BattleType_Classic)
            {
                // A classic, non-competition match with at least 9 robots is run locally: the PVP
                // flag goes off so damage is resolved by DealWithPVEDamage, and the local ranking
                // is started. Any other case turns the PVP flag on.
                GameKernel.Get<ISkillsys>().SetPVPFlag(false);
                //是预选赛
                InitPVERankingInfo();
                return;
            }

            GameKernel.Get<ISkillsys>().SetPVPFlag(true);
        }

        /// <summary>
        /// Builds the local ranking with one entry per robot plus the local player, all starting at
        /// score 0, resets the kill, death and assist totals, then tells the server the PVE match
        /// has started.
        /// </summary>
        public void InitPVERankingInfo()
        {
            m_rankinfoList = new List<Rankinfo>();

            //初始化机器人信息
            foreach (var detial in PlayerCenter.m_mapRobotInfo)
            {
                Rankinfo robotRank = new Rankinfo();
                robotRank.Init(0, detial.Value.uid, detial.Value.name, 0);
                m_rankinfoList.Add(robotRank);
            }

            //初始化自己信息
            selfRankingInfo = new Rankinfo();
            selfRankingInfo.Init(0, GameKernel.Get<IDatacenter>().GetTheRoleData().UID, GameKernel.Get<IDatacenter>().GetTheRoleData().m_strName, 0);
            m_rankinfoList.Add(selfRankingInfo);

            KillNum = 0;
            DieNum = 0;
            HelpKillNum = 0;

            ReqPveStart();
        }

        /// <summary>
        /// Carries only the user and room id; results are sent separately by SendPveEnd.
        /// </summary>
        public void ReqPveStart()
        {
            JsonData msg = new JsonData();
            msg["user_id"] = GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
            msg["room_id"] = curRoomId;

            SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_PVE_START, msg);
        }

        /// <summary>
        /// Handles the ready reply. On success it spawns every listed player who is not the local
        /// player, not a robot, and marked as in the room. Each spawn uses that player's role,
        /// weapon, camp, position and fashion. If the fight UI exists and the game has not begun,
        /// it shows the waiting mask with the start countdown.
        /// </summary>
        public void ResqEnterRoomReady(JsonData obj)
        {
            // A non-zero errno only logs the server message; needSendReady stays false, so
            // CheckNeedSendReady can send the request again.
            if ((int)obj["errno"] == 0)
            {
                needSendReady = true;
                //所有玩家信息发送成功 看看有没有其他玩家的信息
                string data = obj["data"].ToJson();

                // Seconds until the match starts, passed to the waiting timer below.
                int timeMax = (int)obj["data"]["time_to_start"];

                for (int i = 0; i < obj["data"]["list"].Count; ++i)
                {
                    //自己不重生
                    ulong id = (ulong)(int)obj["data"]["list"][i]["playerPvPInfo"]["id"];
                    // The local player and robots are already spawned by CreateSelf and
                    // CreateRobotPlayer, so spawning them again is skipped.
                    if (id == GameKernel.Get<IDatacenter>().GetTheRoleData().UID || PlayerCenter.m_mapRobotInfo.ContainsKey(id))
                        continue;
                    // Players listed but no longer in the room are not spawned.
                    if (!(bool)obj["data"]["list"][i]["IfInRoom"])
                        continue;

                    string name = (string)obj["data"]["list"][i]["playerPvPInfo"]["name"];
                    itemInfo iteminfo = new itemInfo();
                    iteminfo.id =(uint)(int)obj["data"]["list"][i]["playerPvPInfo"]["cur_weapon"]["id"];
                    iteminfo.level = (uint)(int)obj["data"]["list"][i]["playerPvPInfo"]["cur_weapon"]["level"];

                    var roleinfo = new roleInfo();
                    roleinfo.id = (int)obj["data"]["list"][i]["playerPvPInfo"]["cur_role"]["id"];

                    int campId = (int)obj["data"]["list"][i]["playerPvPInfo"]["campId"];

                    RoleAttribute attr = GameKernel.Get<IDatacenter>().BuildAttribute(roleinfo, iteminfo, false);

                    Vector3 pos = new Vector3((float)(double)obj["data"]["list"][i]["position"]["x"],
                        (float)(double)obj["data"]["list"][i]["position"]["y"],
                        (float)(double)obj["data"]["list"][i]["position"]["z"]);

                    PlayerBaseInfo_Client mInfo = new PlayerBaseInfo_Client(pos, (byte)roleinfo.id, id, attr, name);
                    List<int> fashionList = new List<int>();

                    for (int j = 0; j < obj["data"]["list"][i]["playerPvPInfo"]["fashion_list"].Count; j++)
                    {
                        fashionList.Add((int)obj["data"]["list"][i]["playerPvPInfo"]["fashion_list"][j]);
                    }
                    // The list order fixes the spawn order; the JSON is read directly and not
                    // mapped to a type.
                    AddOtherPlayer(mInfo,campId, fashionList);

                }

                // The mask is shown only before the game begins, so a late reply after
                // OnMatchBegin does not cover the running match.
                if(UIComponent<UIFight>.HasInstance && !UIComponent<UIFight>.Instance.GameBegin)
                {
                    UIComponent<UIFight>.Instance.zhezhao.gameObject.SetActive(true);
                    UIComponent<UIFight>.Instance.SetWaitTime(timeMax);
                }
            }
            else
            {
                Debug.LogError(obj["errstr"].ToJson());
            }
        }
        //检查是不是发送了请求  因为发送的请求需要时间返回
        public void CheckNeedSendReady()
        {
            //发送重连
            if (!needSendReady)
            {
                // Resends the whole ready sequence, including the robot announcements and the PVP
                // decision.
                OnEnterRoomReady();
            }
        }

        /// <summary>
        /// A player who joins after the ready reply arrives here; the message is mapped to a typed
        /// class and spawned the same way as in the ready reply.
        /// </summary>
        public void OnOtherPlayerEnterNotify(SocketIOEvent e)
        {
            CsNOTIFY_OTHER_ENTER_RANDOM_MATCH msg = JsonMapper.ToObject<CsNOTIFY_OTHER_ENTER_RANDOM_MATCH>(e.jsondata.ToJson());

            RoleAttribute attr = GameKernel.Get<IDatacenter>().BuildAttribute(msg.playerPvPInfo.cur_role, msg.playerPvPInfo.cur_weapon, false);

            PlayerBaseInfo_Client mInfo = new PlayerBaseInfo_Client(msg.position.ToVector3(),
                                                    (byte)msg.playerPvPInfo.cur_role.id,
                                                    msg.playerPvPInfo.id,
                                                    attr,
                                                    msg.playerPvPInfo.name);

            AddOtherPlayer(mInfo, msg.playerPvPInfo.campId, msg.playerPvPInfo.fashion_list);
        }

        /// <summary>
        /// Spawns a remote player and attaches attribute, damage tips, status bar, control and
        /// skills. If PlayerCenter.AddPlayer returns null nothing else happens. The player's
        /// movement comes from the replay registered below, not from a recorder.
        /// </summary>
        void AddOtherPlayer(PlayerBaseInfo_Client mInfo, int campId, List<int> fashionList)
        {
            GameObject OtherPlayer = PlayerCenter.AddPlayer(mInfo, false, campId);

            if (OtherPlayer == null)
                return;

            //将时装装到身体上
            GameKernel.Get<IFashionSys>().AddFashionToBody(OtherPlayer.transform, fashionList, true);

            // The tag marks the object as another player rather than the hero, robot or tower
            // monster.
            OtherPlayer.tag = "OtherPlayer";
            // Remote players are initialised at level 1 whatever level they really have.
            OtherPlayer.AddComponent<PlayerAttribute>().InitAttributeValue(mInfo.m_roleAttr, mInfo.id, 1);
            OtherPlayer.GetComponent<PlayerAttribute>().DealWithFashion(fashionList);
            OtherPlayer.GetComponent<PlayerAttribute>().Name = mInfo.name;

            if (OtherPlayer.GetComponent<TipsOfDamage>() == null)
            {
                OtherPlayer.gameObject.AddComponent<TipsOfDamage>();
            }

            //角色头顶蓝条
            if (OtherPlayer.GetComponent<StatusBar>() == null)
                OtherPlayer.gameObject.AddComponent<StatusBar>();
            OtherPlayer.gameObject.GetComponent<StatusBar>().InitStatusBar(mInfo.name, CheckPaiweiAndSameCamp(campId), m_battleTye == BattleType.BattleType_Paiwei);
            if (OtherPlayer.GetComponent<PlayerCtrl>() != null)
            {
                // The replay returned by BeginReplay is stored in PlayerCenter under the player's
                // id; OnOtherPlayerOpersNotify passes incoming operations to PlayerCenter with
                // that id.
                PlayerCenter.AddReplay(mInfo.id, OtherPlayer.GetComponent<PlayerCtrl>().BeginReplay());
                OtherPlayer.GetComponent<PlayerCtrl>().InitRole(mInfo.m_roleAttr);
                OtherPlayer.GetComponent<PlayerCtrl>().campId = campId;
            }

            if (OtherPlayer.GetComponent<SkillManager>() == null)
                OtherPlayer.AddComponent<SkillManager>();
            // Skill setup uses uid 0, while the hero and robots use their real uid.
            OtherPlayer.GetComponent<SkillManager>().InitSkiilManager(mInfo.roleType, 0);
        }

        /// <summary>
        /// True only in ranked matches when the given camp equals the local camp; in every other
        /// battle type it returns false. For example, in a ranked match with curCampId 2, camp 2
        /// gives true and camp 1 gives false.
        /// </summary>
        public bool CheckPaiweiAndSameCamp(int kcampId)
        {
            if (m_battleTye == BattleType.BattleType_Paiwei)
            {
                if (kcampId == curCampId)
                    return true;
                return false;
            }

            return false;
        }

        /// <summary>
        /// Brings the hero back locally: clears the death parameter, plays Idle, moves it to a
        /// random spawn point and restores full HP. Only in PVP is the rebirth then reported to the
        /// server through OnReqRebornSelf.
        /// </summary>
        public void RebornPlayer()
        {
            HeroGo.GetComponent<PlayerCtrl>().OnDieParamChange(0);
            HeroGo.GetComponent<Animator>().Play("Idle");
            HeroGo.transform.position = GetRandomPos();
            HeroGo.GetComponent<PlayerCtrl>().OnReborn();

            if (HeroGo.GetComponent<PlayerAttribute>() != null)
            {
                int maxValue = HeroGo.GetComponent<PlayerAttribute>().GetFinalMaxHp();
                HeroGo.GetComponent<PlayerAttribute>().SetAttributeValue_(ROLE_ATTR_TYPE.HP_CURRENT, maxValue);
            }

            // Offline the server is not told; OnReqRebornSelf also has its own PVP check after
            // restoring the map marker.
            if (GameKernel.Get<ISkillsys>().GetPVPFlag())
            {
                OnReqRebornSelf();
            }
        }

        // 本地操作信息发送
        public void OnOperSendMsg(CSRecordData _data)
        {
            // The room id is stamped at send time, so recorders of the hero and robots can fill
            // the rest. The test label numbers mark network traffic: 1 damage sent, 2 damage
            // received, 3 operation sent, 4 operation received.
            _data.room_id = curRoomId;
            SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_RECORD_OPERATIONS, _data);
            if (UIComponent<UIFight>.HasInstance)
                UIComponent<UIFight>.Instance.SetTestLabel(3);
        }

        public void OperReqs(JsonData obj)
        {
        }

        /// <summary>
        /// Copies only the timestamp, operation data and user id into a CSRecordData; the room id
        /// is left unset because the data is only passed to PlayerCenter locally.
        /// </summary>
        public void OnOtherPlayerOpersNotify(SocketIOEvent e)
        {
            if (UIComponent<UIFight>.HasInstance)
                UIComponent<UIFight>.Instance.SetTestLabel(4);
            CsNOTIFY_OTHERS_OPERATIONS msg = JsonMapper.ToObject<CsNOTIFY_OTHERS_OPERATIONS>(e.jsondata.ToJson());
            CSRecordData data = new CSRecordData();
            data.m_outTimeStamp = msg.m_outTimeStamp;
            data.OperData = msg.OperData;
            data.user_id = msg.user_id;
            PlayerCenter.OnPlayerOperNotify(data);
        }

        //玩家伤害请求（前提：攻击范围内有敌人）
        public void OnReqDamageInRoom(GameObject caster, GameObject target, DamageInfo damage)
        {
            // With PVP off the hit is resolved on this client and nothing is sent.
            if (!GameKernel.Get<ISkillsys>().GetPVPFlag())
            {
                DealWithPVEDamage(caster, target, damage);
                return;
            }
            // In PVP only hits cast by the local hero or a robot are reported; hits by remote
            // players are ignored here and reach this client through OnDamageNotify.
            if (caster.GetComponent<PlayerAttribute>().uid != GameKernel.Get<IDatacenter>().GetTheRoleData().UID
                && !PlayerCenter.m_mapRobotInfo.ContainsKey(caster.GetComponent<PlayerAttribute>().uid))
                return;

            ulong casterID = caster.GetComponent<PlayerAttribute>().uid;
            ulong targerID = target.GetComponent<PlayerAttribute>().uid;
            // The caster's current bullet count is sent with the hit, and OnDamageNotify passes
            // the server's bullet number on to PlayerCenter.
            int curBulletnum = (int)caster.GetComponent<PlayerAttribute>().GetAttributeValue(ROLE_ATTR_TYPE.Bullet_CURRENT);
            JsonData data = new JsonData();
            data["caster_id"] = (int)casterID;
            data["target_id"] = (int)targerID;
            data["room_id"] = curRoomId;
            data["hp_damage"] = damage.DamageHp;
            data["if_crit"] = damage.isCrit;
            data["if_fly_back"] = damage.isHitBack;
            data["if_burn"] = damage.isBurn;
            data["if_ice"] = damage.isIce;
            data["if_blind"] = damage.isBlind;
            data["if_stun"] = damage.isStun;
            data["if_confuse"] = damage.isConfuse;
            data["caster_bullet_num"] = curBulletnum;

            // The reply callback is empty, so the result of the hit is applied only when the
            // damage notification arrives.
            SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_DAMAGE_IN_ROOM, data, OnReqsDamageInRoom);
            if (UIComponent<UIFight>.HasInstance)
                UIComponent<UIFight>.Instance.SetTestLabel(1);
        }

        //处理PVE伤害
        public void DealWithPVEDamage(GameObject caster, GameObject target, DamageInfo damage)
        {
            // Local damage path for PVE. DoSubHp returning true is treated as a kill: the caster
            // is first recorded in the target's damage time map, then the death and score steps
            // run with the target's help list.
            PlayerAttribute tarPlayerAttr = target.GetComponent<PlayerAttribute>();
            PlayerAttribute casterPlayerAttr = caster.GetComponent<PlayerAttribute>();
            if (tarPlayerAttr.DoSubHp(damage.DamageHp))
            {
                tarPlayerAttr.RefreshDamageTimeMap(casterPlayerAttr.uid, StringUtility.GetTimeStampint());
                OnOhterDie(tarPlayerAttr.uid, casterPlayerAttr.uid, tarPlayerAttr.GetHelpList());
                DealWithPveScore(tarPlayerAttr.uid, casterPlayerAttr.uid, tarPlayerAttr.GetHelpList());
            }
            else
            {
                tarPlayerAttr.RefreshDamageTimeMap(casterPlayerAttr.uid, StringUtility.GetTimeStampint());
            }

            // Damage numbers appear only on hits where the local hero is the caster or the target.
            if (casterPlayerAttr.uid == GameKernel.Get<IDatacenter>().GetTheRoleData().UID || tarPlayerAttr.uid == GameKernel.Get<IDatacenter>().GetTheRoleData().UID)
            {
                if (target.GetComponent<TipsOfDamage>() == null)
                    target.AddComponent<TipsOfDamage>();
                TipsType type;
                if (casterPlayerAttr.uid != GameKernel.Get<IDatacenter>().GetTheRoleData().UID)
                    type = damage.isCrit ? TipsType.CRIT : TipsType.NORMAL;
                else
                    type = TipsType.Self;
                type = damage.isCrit ? TipsType.CRIT : TipsType.NORMAL;
                target.GetComponent<TipsOfDamage>().CreateDamageTip(damage.DamageHp.ToString(), type);
            }
            //debuff伤害处理
            if (damage.isBlind || damage.isBurn || damage.isConfuse || damage.isIce || damage.isStun)
            {
                // 处理debuff
                BuffManager buffMana = target.GetComponent<BuffManager>();
                // Any of the five debuff flags gives the target a BuffManager if it has none, and
                // the damage info is added as a buff.
                if (buffMana == null)
                {
                    buffMana = target.AddComponent<BuffManager>();
                }
                buffMana.AddBuff(damage);

                // For burn, the caster is also recorded on the BuffManager, so a later burn kill
                // can be credited through DealWithZhuoshao.
                if (damage.isBurn)
                {
                    buffMana.SetZhuoshao(casterPlayerAttr.uid);
                }
            }
        }

        //处理卓烧伤害 设置了卓烧后有自己的伤害去管理就好了
        public void DealWithZhuoshao(ulong casterId, ulong TarId, PlayerAttribute tarPlayerAttr)
        {
            // Runs the same death and score steps as a lethal direct hit, with the recorded burn
            // caster as killer.
            OnOhterDie(TarId, casterId, tarPlayerAttr.GetHelpList());
            DealWithPveScore(TarId, casterId, tarPlayerAttr.GetHelpList());
        }

        //处理PVE积分变化
        public void DealWithPveScore(ulong DieUId, ulong KillerId, List<int> help_kill_id_list)
        {
            //改变分数
            for (int i = 0; i < m_rankinfoList.Count; i++)
            {
                // The killer gains 10 points and each other entry in the help list gains 2;
                // because of the else, the killer never gets both.
                if (m_rankinfoList[i].uid == KillerId)
                    m_rankinfoList[i].score += 10;
                else if (help_kill_id_list.Contains((int)m_rankinfoList[i].uid))
                    m_rankinfoList[i].score += 2;

            }
            //处理排名
            m_rankinfoList.Sort((Rankinfo x, Rankinfo y) =>
            {
                // Sorts by score, highest first. List.Sort is not stable, so players with equal
                // scores may swap order after any kill.
                int cmp = y.score.CompareTo(x.score);
                return cmp;
            });

            for (int i = 0; i < m_rankinfoList.Count; i++)
            {
                // Ranks are 1-based by position after the sort. For example, scores robot A 10,
                // self 2, robot B 0 give ranks 1, 2 and 3, and selfRankingInfo.ranking becomes 2.
                m_rankinfoList[i].ranking = i + 1;
                if (m_rankinfoList[i].uid == selfRankingInfo.uid)
                {
                    selfRankingInfo.ranking = i + 1;
                }

            }

            // The local totals follow the same rule: kill if self is the killer, otherwise assist
            // if self is in the help list, and a death counted separately if self is the victim.
            if (selfRankingInfo.uid == KillerId)
            {
                KillNum++;
            }
            else if (help_kill_id_list.Contains((int)selfRankingInfo.uid))
            {
                HelpKillNum++;
            }

            if (DieUId == selfRankingInfo.uid)
            {
                DieNum++;
            }

            // The UI gets the whole sorted list plus the local totals, the same call that
            // OnScoreChangeNotify makes in PVP with server data.
            if (UIComponent<UIFight>.HasInstance)
            {
                UIComponent<UIFight>.Instance.OnScoreChange(m_rankinfoList, selfRankingInfo, KillNum, DieNum, HelpKillNum);
            }
        }

        //处理PVE结束
        public void DealwithPveEnd()
        {
            // Turns the local ranking into an end-of-match message and shows it through
            // DealMatchEnd, the same path as a server end notification, then reports the result.
            CsNOTIFY_END_MATCH msg = new CsNOTIFY_END_MATCH();
            List<RoomResultInfo> resultInfoList = new List<RoomResultInfo>();

            //处理排名
            for (int i = 0; i < m_rankinfoList.Count; i++)
            {
                RoomResultInfo roomInfo = new RoomResultInfo();
                roomInfo.uid = m_rankinfoList[i].uid;
                roomInfo.ranking = m_rankinfoList[i].ranking;
                roomInfo.userName = m_rankinfoList[i].userName;
                roomInfo.killNum = 0;    //设为0是为了让结算的时候 退伍退伍清空没用的数值
                roomInfo.helpKillNum = 0;
                roomInfo.dieNum = 0;
                roomInfo.score = m_rankinfoList[i].score;
                resultInfoList.Add(roomInfo);
            }


            //奖励
            int GoldAward = 0;
            int DiamondAward = 0;
            int UnbindDiamondAward = 0;
            List<AwardInfo> award_list = new List<AwardInfo>();


            //roomcell也用奖励表 所以走RoomAwardConfig
            //得到奖励字符串
            RoomAwardConfig roomAward = GameKernel.Get<IResBindata>().GetRoomAwardcfg((int)m_gametype, subGameId, selfRankingInfo.ranking);
            if (roomAward == null)
            {
                UISystem.Instance.showTip("错误的奖励信息");
            }
            else
            {
                award_list = StringUtility.ParseAwardInfoListString(StringUtility.UTF8BytesToString(ref roomAward.AwardInfo));
            }

            // After any kill the list is sorted, so index 0 holds the top score; if that score is
            // below 50 no awards are given. For example, a top score of 48 clears the list.
            if (m_rankinfoList[0].score < 50)
            {
                award_list.Clear();
            }

            // Gold and diamond amounts are passed as 0; only the parsed award list carries
            // rewards.
            msg.Init(resultInfoList, GoldAward, DiamondAward, UnbindDiamondAward, award_list);
            DealMatchEnd(msg);
            SendPveEnd();
        }

        /// <summary>
        /// Sends the local totals, score and rank; the sub game id goes in the m_roomId field, not
        /// the room id.
        /// </summary>
        public void SendPveEnd()
        {
            JsonData msg = new JsonData();
            msg["user_id"] = GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
            msg["m_gameType"] = (int)m_gametype;
            // This field carries subGameId, not curRoomId.
            msg["m_roomId"] = subGameId;
            msg["kill_num"] = KillNum;
            msg["die_num"] = DieNum;
            msg["help_kill_num"] = HelpKillNum;
            msg["score"] = selfRankingInfo.score;
            msg["ranking"] = selfRankingInfo.ranking;
            SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_PVE_END, msg);
        }

        public void OnReqsDamageInRoom(JsonData obj)
        {

        }

        /// <summary>
        /// Rebuilds a DamageInfo from the server's flags; the server also sends the target's
        /// current HP and the caster's bullet count, which PlayerCenter applies.
        /// </summary>
        public void OnDamageNotify(SocketIOEvent e)
        {
            if (UIComponent<UIFight>.HasInstance)
                UIComponent<UIFight>.Instance.SetTestLabel(2);
            CsNOTIFY_DAMAGE_IN_ROOM msg = JsonMapper.ToObject<CsNOTIFY_DAMAGE_IN_ROOM>(e.jsondata.ToJson());

            DamageInfo damage = new DamageInfo();
            damage.isCrit = msg.if_crit;
            damage.isHitBack = msg.if_fly_back;
            damage.DamageHp = msg.hp_damage;
            damage.isBlind = msg.if_blind;
            damage.isBurn = msg.if_burn;
            damage.isIce = msg.if_ice;
            damage.isStun = msg.if_stun;
            damage.isConfuse = msg.if_confuse;

            PlayerCenter.OnPlayerDamageNotify(msg.target_id, msg.caster_id, damage, msg.target_current_hp, msg.caster_bullet_num);
        }

        //重生
        public void OnReqRebornSelf()
        {
            //点击锚点 
            if (UIComponent<UIFight>.HasInstance)
                UIComponent<UIFight>.Instance.m_mapctrl.OnPointActiveChange(HeroGo,true);

            //单机模式直接重生不需要操作数据
            if (!GameKernel.Get<ISkillsys>().GetPVPFlag())
                return;

            // The position is read after RebornPlayer has moved the hero, so the server gets the
            // new spawn point. The map marker was restored before the PVP check, so it is shown
            // again offline too.
            JsonData pos = new JsonData();
            pos["x"] = HeroGo.transform.position.x;
            pos["y"] = HeroGo.transform.position.y;
            pos["z"] = HeroGo.transform.position.z;

            JsonData msg = new JsonData();
            msg["user_id"] = GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
            msg["room_id"] = curRoomId;
            msg["position"] = pos;

            SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_REBORN_IN_ROOM, msg, ResqRebornSelf);
            
        }

        public void ResqRebornSelf(JsonData obj)
        {
            if ((int)obj["errno"] == 0)
            {
                
            }
        }

        //当有其他玩家死亡
        public void OnOtherDie(SocketIOEvent e)
        {
            // Room deaths outside chiji come here and use the same handler as local PVE kills.
            CsNOTIFY_DIE_IN_ROOM msg = JsonMapper.ToObject<CsNOTIFY_DIE_IN_ROOM>(e.jsondata.ToJson());
            OnOhterDie(msg.user_id, msg.kill_id, msg.help_kill_id_list);
        }

        //有其他玩家死亡  处理积分
        public void OnOhterDie(ulong DieUId, ulong KillerId, List<int> help_kill_id_list)
        {
            //有自己死亡
            if (DieUId == GameKernel.Get<IDatacenter>().GetTheRoleData().UID)
            {          

                // If the hero is already marked dead, a repeated death for it does nothing more,
                // so the countdown and KO tip are not shown twice.
                if (HeroGo.GetComponent<PlayerCtrl>().CheckIfPersonDie())//判断是否服务器已经死亡过，如果死亡过则不处理
                {
                    return;
                }

                // Marks the hero dead, hides its status bar and disables its DC component, then
                // starts the rebirth countdown with the same formula as OnPlayerAttributChange.
                HeroGo.GetComponent<PlayerCtrl>().OnDieParamChange(1);

                HeroGo.GetComponent<StatusBar>().SetActive(false);
                HeroGo.GetComponent<PlayerCtrl>().DC.enabled = false;

                //复活倒计时
                UIComponent<UIFight>.Instance.ReBornUI((int)((1f - HeroGo.GetComponent<SkillManager>().DieTimeScale) * 5f));

                // Dying ends the kill streak.
                LianshaNum = 0;
                //显示KO
                GameObject killerGo;
                // The KO tip names the killer only if the killer is still in PlayerCenter's player
                // map.
                if (PlayerCenter.m_mapPlayer.TryGetValue(KillerId, out killerGo))
                {
                    PlayerAttribute attri = killerGo.GetComponent<PlayerAttribute>();
                    if (attri != null && UIComponent<UIFight>.HasInstance)
                        UIComponent<UIFight>.Instance.ShowBattleTip(BattleTipType.ENM_BATTLE_TIP_DIE, attri.name,false);
                }

                if (UIComponent<UIFight>.HasInstance)
                    UIComponent<UIFight>.Instance.m_mapctrl.OnPointActiveChange(HeroGo,false);


            }
            else
            {
                // PlayerCenter decides whether this death is applied; if it returns false, no kill
                // or assist tip is shown.
                if (!PlayerCenter.OnPlayerDieNotify(DieUId))
                {
                    return;
                }

                //杀人是自己
                if (KillerId == GameKernel.Get<IDatacenter>().GetTheRoleData().UID)
                {
                    if (UIComponent<UIFight>.HasInstance)
                    {
                        if (UIComponent<UIFight>.HasInstance)
                            UIComponent<UIFight>.Instance.ShowBattleTip(BattleTipType.ENM_BATTLE_TIP_KILL, string.Empty, false);
                    }

                    // Each kill by the hero without dying in between raises the streak; the third
                    // such kill queues the effect with 3, the fourth with 4, and so on.
                    LianshaNum++;
                    if (LianshaNum >= 3)
                    {
                        UIComponent<UIFight>.Instance.EnqueueJishatexiao(LianshaNum);
                    }

                    return;
                }
                else
                {
                    // 助攻
                    GameObject targetGo;
                    // The help list holds ints and the local UID is compared as a long; the first
                    // match shows one assist tip naming the victim.
                    for (int i = 0; i < help_kill_id_list.Count; i++)
                    {
                        if (help_kill_id_list[i] == (long)GameKernel.Get<IDatacenter>().GetTheRoleData().UID)
                        {
                            //显示助攻
                            if (PlayerCenter.m_mapPlayer.TryGetValue(DieUId, out targetGo))
                            {
                                PlayerAttribute attri = targetGo.GetComponent<PlayerAttribute>();
                                if (attri != null && UIComponent<UIFight>.HasInstance)
                                    UIComponent<UIFight>.Instance.ShowBattleTip(BattleTipType.ENM_BATTLE_TIP_HELP_KILL, attri.name, false);
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Remote rebirths only move the player through PlayerCenter.
        /// </summary>
        public void OnOtherReborn(SocketIOEvent e)
        {
            CsNOTIFY_REBORN_IN_ROOM msg = JsonMapper.ToObject<CsNOTIFY_REBORN_IN_ROOM>(e.jsondata.ToJson());
            PlayerCenter.OnPlayerRebornNotify(msg.user_id, msg.position.ToVector3());
        }

        //比赛开局
        public void OnMatchBegin(SocketIOEvent e)
        {
            // If the fight UI already reports the game as begun, this notification is ignored, so
            // a local MatchBeginSelf start and a server start do not both run.
            if (UIComponent<UIFight>.HasInstance)
            {
                if (UIComponent<UIFight>.Instance.GameBegin)
                {
                    return;
                }
            }
            //醒来后先从服务器拿时间
            int time = (int)e.jsondata["time_to_end"];

            // The match timer is taken from the server's remaining time, and the waiting mask is
            // removed.
            if (UIComponent<UIFight>.HasInstance)
            {
                UIComponent<UIFight>.Instance.GameBegin = true;
                UIComponent<UIFight>.Instance.zhezhao.gameObject.SetActive(false);
                UIComponent<UIFight>.Instance.SetMatchTime(time);
            }

            // Robots start acting only when the match begins, not when they are spawned.
            foreach (var go in PlayerCenter.m_mapRobot)
            {
                go.Value.GetComponent<AIBase>().StartAI();
            }
        }

        /// <summary>
        /// Local fallback start, using the same guard as OnMatchBegin. It prepares the socket
        /// reconnect first and then runs the match with a fixed 300-second timer.
        /// </summary>
        public void MatchBeginSelf()
        {
            //为了试试游戏是否开始了
            if (UIComponent<UIFight>.HasInstance)
            {
                if (UIComponent<UIFight>.Instance.GameBegin)
                {

                    return;
                }
            }


            SocketIOComponent.Instance.OnReConnect1();//若返回服务器没有此时的时间信息，则不影响，此时预先开启socket监听
            //超时的话就会走 Bagin计时器
            int time = 300;

            if (UIComponent<UIFight>.HasInstance)
            {
                UIComponent<UIFight>.Instance.GameBegin = true;
                UIComponent<UIFight>.Instance.zhezhao.gameObject.SetActive(false);
                UIComponent<UIFight>.Instance.SetMatchTime(time);
            }

            foreach (var go in PlayerCenter.m_mapRobot)
            {
                go.Value.GetComponent<AIBase>().StartAI();
            }
        }

        //比赛结束
        public void OnMatchEnd(SocketIOEvent e)
        {
            // The server's end message goes through the same DealMatchEnd used by the local PVE
            // end.
            CsNOTIFY_END_MATCH msg = JsonMapper.ToObject<CsNOTIFY_END_MATCH>(e.jsondata.ToJson());
            DealMatchEnd(msg);           
        }
        //比赛结束 阵营战
        public void OnRankingMatchEnd(SocketIOEvent e)
        {
            // Ranked ending: players are hidden and not destroyed, the fight screens are removed,
            // and the ranked result screen is filled from the message.
            CsNOTIFY_RANKING_GAME_OVER msg = JsonMapper.ToObject<CsNOTIFY_RANKING_GAME_OVER>(e.jsondata.ToJson());
            //隐藏场景中的角色
            foreach (var go in PlayerCenter.m_mapPlayer)
            {
                go.Value.gameObject.SetActive(false);
            }
            UISystem.Instance.DestroyTheUIByName("UIFight");
            UISystem.Instance.DestroyTheUIByName("UIThreeDManager");
            UISystem.Instance.CreateTheUIByName("UIRankingResult", true);
            UIComponent<UIRankingResult>.Instance.RefreshUI(msg);
        }

        /// <summary>
        /// Shared end step for server and local PVE endings. It hides every player object so the
        /// result screen stands alone; the objects themselves are removed later by OnQuitBatle.
        /// </summary>
        public void DealMatchEnd(CsNOTIFY_END_MATCH msg)
        {
            int score = msg.match_score;
            int ranking = msg.match_ranking;
            int result = msg.match_result;

            //隐藏场景中的角色
            foreach (var go in PlayerCenter.m_mapPlayer)
            {
                go.Value.gameObject.SetActive(false);
            }
            UISystem.Instance.DestroyTheUIByName("UIFight");
            UISystem.Instance.DestroyTheUIByName("UIThreeDManager");
            UISystem.Instance.CreateTheUIByName("UIRoomResult", true);
            UIComponent<UIRoomResult>.Instance.InitRoomResultInfo(msg.result_list, score, ranking, result, msg.awardList);
        }

        //发送请求游戏在结算里面new一个界面返回
        public void ReqMatchEnd()
        {
            // Leaves the room from the result screen. Only a success reply tears the battle down;
            // on an error the player stays where they are.
            JsonData msg = new JsonData();
            msg["user_id"] = GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
            msg["room_id"] = curRoomId;
            SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_QUIT_RANDOM_ROOM, msg, ResqReqMatchEnd);
        }

        /// <summary>
        /// On success QuitRoom tears down the battle and returns to the main menu.
        /// </summary>
        public void ResqReqMatchEnd(JsonData obj)
        {
            if ((int)obj["errno"] == 0)
            {
                QuitRoom();
            }
            else
            {
                //不强退
            }
        }

        /// <summary>
        /// Same quit request as ReqMatchEnd but without a room id; again only a success reply tears
        /// down the battle.
        /// </summary>
        public void OnQuitRoom()
        {
            JsonData msg = new JsonData();
            msg["user_id"] = GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
            SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_QUIT_RANDOM_ROOM, msg, ResqQuitRoom);
        }

        public void ResqQuitRoom(JsonData obj)
        {
            if ((int)obj["errno"] == 0)
            {
                QuitRoom();
            }
            else
            {
                //强退
            }
        }

        /// <summary>
        /// Teardown must come before the state change, because OnQuitBatle picks which death
        /// handler to remove by the current game state.
        /// </summary>
        public void QuitRoom()
        {
            OnQuitBatle();
            GameKernel.Get<IGameState>().SetGameState(EnmGameState.GS_MAIN_MENU);
        }

        //请求建造战斗道具
        public void OnReqBuildBattleItem()
        {
            // Builds an item locally without asking the server. A missing map configuration stops
            // the build with a log.
            if (GetCurMapInfo() == null)
            {
                Debug.LogError("Map Info Null");
                return;   
            }
            Vector3 pos = GetRandomPos();
            float x = pos.x;
            float y = pos.y;
            float z = pos.z;
            // The build goes ahead only if the little-blood pick count accepts one more; otherwise
            // nothing is built.
            if (!OnPickInfoChange((int)MapItemType.MapItemType_LittleBlood, 1))
                return;

            // This overload passes only the position; the server-driven overload in
            // OnNotifybattleItemBuild also passes an item id.
            PlayerCenter.OnBattleItemBuildNotify(pos);
        }

        public void ResquildBattleItem(JsonData obj)
        {
            
            if ((int)obj["errno"] == 0)
            {
 
            }
        }

        //有玩家创建道具
        public void OnNotifybattleItemBuild(SocketIOEvent e)
        {

            // A server-announced item goes through the same pick count gate as a local build
            // before PlayerCenter places it.
            CsNOTIFY_BUILD_BATTLE_ITEM msg = JsonMapper.ToObject<CsNOTIFY_BUILD_BATTLE_ITEM>(e.jsondata.ToJson());

            if (!OnPickInfoChange((int)MapItemType.MapItemType_LittleBlood, 1))
                return;

            PlayerCenter.OnBattleItemBuildNotify(msg.item_id, msg.position.ToVector3());
        }

        //请求拾取战斗道具
        public void OnReqPickBattleItem(int itemId, ulong Uid)
        {
            // Server path for a pick: the reply is handled by the JsonData overload of
            // ResqPickBattleItem.
            JsonData msg = new JsonData();
            msg["user_id"] = Uid;
            msg["room_id"] = curRoomId;
            msg["item_id"] = itemId;
            SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_PICK_BATTLE_ITEM, msg, ResqPickBattleItem);
        }

        //获取随机战斗道具
        public void OnReqPickBattleItem(ulong Uid)
        {
            // Local path for a pick: a random item is taken from the hero's or a robot's battle
            // item list and applied without a server round trip. An unknown uid leaves the id at
            // 0, and nothing is applied.
            int ItemId = 0;
            if (Uid == GameKernel.Get<IDatacenter>().GetTheRoleData().UID)
            {
                ItemId = GetRandomBattleItemId(GameKernel.Get<IDatacenter>().GetTheRoleData().mBattleItemInfoList);
         
            }
            else
            {
                RobotInfo robInfo;
                if (PlayerCenter.m_mapRobotInfo.TryGetValue(Uid, out robInfo))
                {
                    ItemId = GetRandomBattleItemId(robInfo.battleItemInfoList);
                }
            }

            // 0 is used as "nothing picked", so an item whose id is 0 could not be applied here.
            if (ItemId != 0)
            {
                ResqPickBattleItem(ItemId, Uid);
            }
        }

        /// <summary>
        /// The upper bound of the integer Random.Range is exclusive, so any index from 0 to Count -
        /// 1 can be picked with equal chance.
        /// </summary>
        public int GetRandomBattleItemId(List<itemInfo> infoList)
        {
            int i = UnityEngine.Random.Range (0, infoList.Count);
            return (int)infoList[i].id;
        }

        /// <summary>
        /// On a success reply the picked item is given to the hero's skill bar or to the robot's
        /// AI; picks by other players are not applied here.
        /// </summary>
        public void ResqPickBattleItem(JsonData obj)
        {
            if ((int)obj["errno"] == 0)
            {

                string  data = obj["data"].ToJson();
                CsREQ_PICK_BATTLE_ITEM msg = JsonMapper.ToObject<CsREQ_PICK_BATTLE_ITEM>(data);
                ulong userId = msg.user_id;
                int itemType = msg.item_type;
                // The server path maps UFO and double-speed items to the shoot item, unlike the
                // local overload below.
                if (itemType == (int)MapItemType.MapItemType_EquipmentUFO
                    || itemType == (int)MapItemType.MapItemType_TWOSPEEDUP)
                {
                    itemType = (int)MapItemType.MapItemType_Shoot;
                }

                //通知道具试用
                if (userId == GameKernel.Get<IDatacenter>().GetTheRoleData().UID)
                {       
                    // This reads UIFight.Instance without the HasInstance check used elsewhere, so
                    // the fight UI must exist when the hero picks.
                    UIComponent<UIFight>.Instance.RegistSkill(itemType);
                }
                else
                {
                    // Robot picks are passed to the robot's AIBase; a robot without one is
                    // skipped.
                    GameObject robotGo = null;
                    if (PlayerCenter.m_mapRobot.TryGetValue(userId, out robotGo))
                    {
                        AIBase ai = robotGo.GetComponent<AIBase>();

                        if (ai == null)
                            return;

                        ai.AddBattleItem(itemType);
                    }
                }
            }
        }

        /// <summary>
        /// Local overload: UFO becomes the monster equipment item, double speed becomes the CD-down
        /// item and attack-down becomes the double attack-up item before being applied. For
        /// example, a picked TWOSPEEDUP reaches RegistSkill as CDDOWN10.
        /// </summary>
        public void ResqPickBattleItem(int itemType, ulong UID)
        {
            if (itemType == (int)MapItemType.MapItemType_EquipmentUFO)
            {
                itemType = (int)MapItemType.MapItemType_EquipmentMonster;
            }
            else if (itemType == (int)MapItemType.MapItemType_TWOSPEEDUP)
            {
                itemType = (int)MapItemType.MapItemType_CDDOWN10;
            }
            else if (itemType == (int)MapItemType.MapItemType_ATKDPWN)
            {
                itemType = (int)MapItemType.MapItemType_ATKUPMaxTWOTIMES;
            }

            //通知道具试用
            if (UID == GameKernel.Get<IDatacenter>().GetTheRoleData().UID)
            {
                UIComponent<UIFight>.Instance.RegistSkill(itemType);
            }
            else
            {
                GameObject robotGo = null;
                if (PlayerCenter.m_mapRobot.TryGetValue(UID, out robotGo))
                {
                    AIBase ai = robotGo.GetComponent<AIBase>();
                    if (ai == null)
                    {
                        return;
                    }
                    ai.AddBattleItem(itemType);
                }
            }
        }

        //道具消失
        public void OnNotifybattleItemDisappear(SocketIOEvent e)
        {
            // The item is removed by id, and the little-blood count is lowered whatever kind of
            // item disappeared, mirroring the build paths that raise it.
            int itemId = (int)e.jsondata["item_id"];
            PlayerCenter.OnBattleItemDisAppearNotify(itemId);

            OnPickInfoChange((int)MapItemType.MapItemType_LittleBlood, -1);
        }

        #endregion

        #region buff
        /// <summary>
        /// Buffs are reported only in PVP; offline the call does nothing.
        /// </summary>
        public void OnReqAddBuffInRoom(int buffId, int buffLevel, ulong uid,int curHp)
        {
            if (!GameKernel.Get<ISkillsys>().GetPVPFlag())
            {
                return;
            }

            JsonData msg = new JsonData();
            msg["user_id"] = uid;
            msg["room_id"] = curRoomId;
            msg["buff_id"] = buffId;
            msg["buff_level"] = buffLevel;
            msg["self_hp"] = curHp;
            SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_ADD_BUFF, msg, OnReqsAddBuffInRoom);
        }

        public void OnReqsAddBuffInRoom(JsonData obj)
        {

        }

        /// <summary>
        /// Buffs announced by the server are applied through PlayerCenter for the given user.
        /// </summary>
        public void OnAddBuffNotify(SocketIOEvent e)
        {
            CsNOTIFY_ADD_BUFF msg = JsonMapper.ToObject<CsNOTIFY_ADD_BUFF>(e.jsondata.ToJson());

            PlayerCenter.OnPlayerAddBuffNotify(msg.user_id, msg.buff_id, msg.buff_level);
        }

        #endregion

        //获取当前关卡地图配置表
        public MapInfo GetCurMapInfo()
        {
            // Map configuration 1 is loaded on the first call whatever the scene, and the cached
            // value is returned afterwards.
            if (m_mapInfo != null)
                return m_mapInfo;
            m_mapInfo = GameKernel.Get<IResBindata>().GetTheMapConfigInfo(1);
            return m_mapInfo;
        }

        //分数改变（临时0503）
        public void OnScoreChangeNotify(SocketIOEvent e)
        {
            // PVP counterpart of the UI update in DealWithPveScore: the ranking and totals come
            // from the server.
            CsNOTIFY_SCORE_CHANGE msg = JsonMapper.ToObject<CsNOTIFY_SCORE_CHANGE>(e.jsondata.ToJson());

            if (UIComponent<UIFight>.HasInstance)
            {
                UIComponent<UIFight>.Instance.OnScoreChange(msg.ranking_list, msg.self_ranking, msg.self_killNum, msg.self_dieNum, msg.self_helpKillNum);
            }
        }

        //吃鸡 有玩家死亡通知
        public void OnChijiPersonDieNotify(SocketIOEvent e)
        {
            // Notifications that arrive before OnChijiInit or after the award reply are dropped.
            if (!chijiGameBegin ) { return; }

            CsNOTIFY_CHIJI_PERSON_DIE notifyPersonDieMsg = JsonMapper.ToObject<CsNOTIFY_CHIJI_PERSON_DIE>(e.jsondata.ToJson());

            // When the local player dies, the award is requested at once with an empty killer
            // name.
            if (notifyPersonDieMsg.dead_id == (int)GameKernel.Get<IDatacenter>().GetTheRoleData().UID)
            {
                ReqChijiAward(string.Empty);
            }

            if (UIComponent<UIFight>.HasInstance)
            {
                UIComponent<UIFight>.Instance.OnDieNotify(notifyPersonDieMsg);
            }
            
            
            // The dead player is removed through PlayerCenter before the survivor count is
            // checked.
            PlayerCenter.OnChijiPlayerDieNotify((ulong)notifyPersonDieMsg.dead_id);

            // With one player or none left in PlayerCenter's map, the match is over for this
            // client and the award is requested.
            if (PlayerCenter.m_mapPlayer.Count <= 1)
            {
                ReqChijiAward(string.Empty);
            }
        }

        /// <summary>
        /// Ranked score changes only update the fight UI when it exists.
        /// </summary>
        public void OnRankingScoreChangeNotify(SocketIOEvent e)
        {
            CsNOTIFY_RANKING_GAME_SCORE_CHANGE msg = JsonMapper.ToObject<CsNOTIFY_RANKING_GAME_SCORE_CHANGE>(e.jsondata.ToJson());
            if (UIComponent<UIFight>.HasInstance)
            {
                UIComponent<UIFight>.Instance.OnRankingScoreChange(msg);
            }
        }
        //其他人属性发生变化
        public void OnAttrChangeNotify(SocketIOEvent e)
        {
            // Applies a server attribute change to a remote player only; the local hero and robots
            // are skipped because their attributes change on this client.
            CsNOTIFY_CHANGE_ATTR msg = JsonMapper.ToObject<CsNOTIFY_CHANGE_ATTR>(e.jsondata.ToJson());

            ulong user_id = msg.user_id;
            AttrInfo attrInfo = new AttrInfo();
            attrInfo.name = msg.attr_name;
            attrInfo.AttrValue = msg.attr_value;
            //不是别人的人物

            if (user_id == GameKernel.Get<IDatacenter>().GetTheRoleData().UID ||
                PlayerCenter.m_mapRobot.ContainsKey(user_id))
                return;

            PlayerCenter.OnPlayerAttrChange(user_id, attrInfo);

        }

        /// <summary>
        /// Same filter as OnAttrChangeNotify: server skill changes are applied only to remote
        /// players.
        /// </summary>
        public void OnSkillChangeNotify(SocketIOEvent e)
        {
            CsNOTIFY_OTHERS_Add_Skill msg = JsonMapper.ToObject<CsNOTIFY_OTHERS_Add_Skill>(e.jsondata.ToJson());

            if (msg.user_id == GameKernel.Get<IDatacenter>().GetTheRoleData().UID ||
                PlayerCenter.m_mapRobot.ContainsKey(msg.user_id))
                return;

            PlayerCenter.OnSkillChange(msg.user_id, msg.skill_id);
        }

        //增加机器人和自己的血量并告诉服务器
        public void OnReqUpdateHp()
        {
            // Sends the current HP of every robot followed by the hero, so the server matches the
            // client after a local HP change such as a chiji rebirth.
            JsonData msg = new JsonData();

            msg["player_hp_list"] = new JsonData();

            JsonData[] datas = new JsonData[PlayerCenter.m_mapRobot.Count + 1];
            foreach (var Robot in PlayerCenter.m_mapRobot)
            {
                JsonData data = new JsonData();
                PlayerAttribute _att = Robot.Value.GetComponent<PlayerAttribute>();
                data["user_id"] = _att.uid;
                data["user_hp"] = (int)_att.GetAttributeValue(ROLE_ATTR_TYPE.HP_CURRENT);

                msg["player_hp_list"].Add(data);
            }
            // The hero's entry is added last, after the robots.
            JsonData self = new JsonData();
            PlayerAttribute att = HeroGo.GetComponent<PlayerAttribute>();
            self["user_id"] = att.uid;
            self["user_hp"] = (int)att.GetAttributeValue(ROLE_ATTR_TYPE.HP_CURRENT);
            msg["player_hp_list"].Add(self);
            msg["user_id"] = GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
            msg["room_id"] = curRoomId;
            msg["room_id"] = curRoomId;
            SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_UPDATE_HP, msg, ResqHpUpdate);
        }

        /// <summary>
        /// The reply holds the server's HP list; entries for the local player and robots are
        /// skipped, and each remote player found in the map gets that HP value.
        /// </summary>
        public void ResqHpUpdate(JsonData obj)
        {
            if ((int)obj["errno"] == 0)
            {
                CsREQ_UPDATE_HP msg = JsonMapper.ToObject<CsREQ_UPDATE_HP>(obj["data"].ToJson());
                for (int i = 0; i < msg.player_hp_list.Count; i++)
                {
                    // Local HP stays as the client set it, so only remote players are overwritten.
                    if (msg.player_hp_list[i].user_id == GameKernel.Get<IDatacenter>().GetTheRoleData().UID ||
                        PlayerCenter.m_mapRobotInfo.ContainsKey(msg.player_hp_list[i].user_id))
                        continue;
                    GameObject player;

                    if (PlayerCenter.m_mapPlayer.TryGetValue(msg.player_hp_list[i].user_id, out player))
                    {
                        PlayerAttribute att = player.GetComponent<PlayerAttribute>();
                        if (att != null)
                        {
                            att.SetAttributeValue_(ROLE_ATTR_TYPE.HP_CURRENT, msg.player_hp_list[i].user_hp);
                        }
                    }
                }
            }
            else
            {
                //什么都不做 我们前台直接是会增加血量的
            }
        }

        #region 为PVE添加

        /// <summary>
        /// Spawn position for players and items. The chiji and pre-chiji states use position list
        /// 3; other states use the list for sceneId. The list is cached in m_mapPositionList until
        /// quit or ClearTowerData.
        /// </summary>
        public Vector3 GetRandomPos()
        {
            // The cached list is not checked against the state, so it must be cleared between
            // matches, which OnQuitBatle and ClearTowerData do.
            if (GameKernel.Get<IGameState>().GetCurGameState() == EnmGameState.GS_CHIJI || GameKernel.Get<IGameState>().GetCurGameState() == EnmGameState.GS_PRECHIJI)
            {
                if (m_mapPositionList == null)
                    m_mapPositionList = GameKernel.Get<IResBindata>().GetCurScenePositionList(3);
            }
            else
            {
                if (m_mapPositionList == null)
                    m_mapPositionList = GameKernel.Get<IResBindata>().GetCurScenePositionList(sceneId);
            }

            if (m_mapPositionList == null)
            {
                Debug.LogError("Cur Scene Map Cfg Is Null");
            }
            int max = m_mapPositionList.posions.Length;
            int index = UnityEngine.Random.Range(1, max);
            // x and z get up to half a unit of random offset to keep spawns from stacking; y is
            // kept. For example, a point at (10, 0, 5) gives x between 9.5 and 10.5 and z between
            // 4.5 and 5.5.
            return new Vector3(m_mapPositionList.posions[index].x + UnityEngine.Random.Range(-0.5f,0.5f),
                m_mapPositionList.posions[index].y,
                m_mapPositionList.posions[index].z + UnityEngine.Random.Range(-0.5f,0.5f));
        }

        /// <summary>
        /// Starts every configured pick item at a count of 0. Item ids in the configuration must be
        /// unique, because Dictionary.Add throws on a repeated key.
        /// </summary>
        public void InitPickInfo()
        {
            List<PickItemConfig> pickItemList = GameKernel.Get<IResBindata>().GetPickItemList();
            PickItemDic.Clear();
            for (int i = 0, j = pickItemList.Count; i < j; ++i)
            {
                // Only ids added here can later change; OnPickInfoChange returns false for any
                // other id.
                PickItemDic.Add(pickItemList[i].ItemId, 0);
            }
        }

        /// <summary>
        /// Gate for map item counts: it returns false for unknown ids, refuses an increase once the
        /// count is above the configured maximum, and refuses a decrease once the count is below
        /// zero. Otherwise it applies the change and returns true.
        /// </summary>
        public bool OnPickInfoChange(int id, int ChangeValue)
        {
            if (PickItemDic.ContainsKey(id))
            {
                var MaxNum = GameKernel.Get<IResBindata>().GetPickItem(id).MaxNum;
                if (ChangeValue > 0 && PickItemDic[id] > GameKernel.Get<IResBindata>().GetPickItem(id).MaxNum)
                {
                    return false;
                }
                else if (ChangeValue < 0 && PickItemDic[id] < 0)
                {
                    return false;
                }
                // Callers create or remove the item only when this returns true, so the count and
                // the items on the map move together.
                PickItemDic[id] += ChangeValue;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Places a medical pack only if the count allows one more, using a pooled effect object at
        /// a random spawn point with a fixed rotation.
        /// </summary>
        public void BuildYiliaobao()
        {
            if (OnPickInfoChange((int)MapItemType.MapItemType_Yiliaobao, 1))
            {
                GameObject go = EffectPool.instance.GetbulletFrompool(ENMEFFECTTYPE.YILIAOBAO);
                if (go != null)
                {
                    // The position comes from the kernel's registered IBattlesys, which is this
                    // class's GetRandomPos when this instance is the one registered.
                    go.transform.position = GameKernel.Get<IBattlesys>().GetRandomPos();
                    go.transform.localRotation = Quaternion.Euler(-90f, 37.99f, 0f);
                }
            }
        }

        #endregion
        #region Tower

        //Tower
        public void OnTowerBattleInit()
        {
            // Tower setup does not call OnEnterBattle, so no room socket handlers are registered;
            // damage goes to OnDamageInTower instead.
            m_battleTye = BattleType.BattleType_Tower;
            if (PlayerCenter == null)
                PlayerCenter = new DuowanjiaDataCenter();
            sceneId = 1;
            // The hero must exist before OnEnterTowerBattle, which reads its start coin.
            CreateTowerSelf();
            OnEnterTowerBattle();

            // The hero's controller radius is shrunk and its "dc" child hidden, the same as for
            // tower soldiers.
            HeroGo.GetComponent<CharacterController>().radius = 0.1f;
            HeroGo.transform.FindChild("dc").gameObject.SetActive(false);
            if (UIComponent<UIFight>.HasInstance)
            {
                UIComponent<UIFight>.Instance.InitTower();
            }

            // The wave count is read last; OnTowerMonsDie compares CurTurn against it.
            maxLoopNum = GameKernel.Get<IResBindata>().GetMaxTowerLoopNum();
            
        }

        /// <summary>
        /// Turns the PVP flag off, subscribes OnDamageInTower, loads damage and score values and
        /// resets the base, score, gold and wave. The start score is 200 plus any positive start
        /// coin; for example, a coin of 50 gives 250.
        /// </summary>
        void OnEnterTowerBattle()
        {
            GameKernel.Get<ISkillsys>().SetPVPFlag(false);
            GameKernel.Get<ISkillsys>().OnDamageEvent += OnDamageInTower;
            bossDamage = GameKernel.Get<IResBindata>().GetTowerComConfig().BossDamage;
            MonsDamage = GameKernel.Get<IResBindata>().GetTowerComConfig().CommonMonsDamage;
            BossScore = GameKernel.Get<IResBindata>().GetTowerComConfig().BossScore;
            MonsScore = GameKernel.Get<IResBindata>().GetTowerComConfig().CommonMonsScore;
            TowerHp = 10;

            // A start coin of 0 or less adds nothing.
            int initCoin = HeroGo.GetComponent<PlayerAttribute>().TowerBattleStartCoin;
            if (initCoin > 0)
            {
                CurScore = 200 + initCoin;
            }
            else
            {
                CurScore = 200;
            }
            CurGold = 0;
            CurTurn = 1;
            TowerEnded = false;
        }

        /// <summary>
        /// BattleSystem is a plain class, not a MonoBehaviour, so the spawn coroutine is started
        /// through the kernel.
        /// </summary>
        public void CreateTowerMonster(int id)
        {
            GameKernel.StartMonoCoroutine(CreateTowerMonsterIeu(id));
        }

        /// <summary>
        /// Tower damage path: like DealWithPVEDamage, but a kill goes to OnTowerMonsDie as a kill
        /// by the player side, and no score table is updated.
        /// </summary>
        public void OnDamageInTower(GameObject caster, GameObject target, DamageInfo damage)
        {
            PlayerAttribute tarPlayerAttr = target.GetComponent<PlayerAttribute>();
            PlayerAttribute casterPlayerAttr = caster.GetComponent<PlayerAttribute>();

            // OnTowerMonsDie is called without IfSelfDie, so the death counts as a kill and adds
            // score.
            if (tarPlayerAttr.DoSubHp(damage.DamageHp))
            {
                OnTowerMonsDie(target);
                
            }

            if (casterPlayerAttr.uid == GameKernel.Get<IDatacenter>().GetTheRoleData().UID || tarPlayerAttr.uid == GameKernel.Get<IDatacenter>().GetTheRoleData().UID)
            {
                if (target.GetComponent<TipsOfDamage>() == null)
                    target.AddComponent<TipsOfDamage>();
                TipsType type;
                if (casterPlayerAttr.uid != GameKernel.Get<IDatacenter>().GetTheRoleData().UID)
                    type = damage.isCrit ? TipsType.CRIT : TipsType.NORMAL;
                else
                    type = TipsType.Self;
                type = damage.isCrit ? TipsType.CRIT : TipsType.NORMAL;
                target.GetComponent<TipsOfDamage>().CreateDamageTip(damage.DamageHp.ToString(), type);
            }
            //debuff伤害处理
            if (damage.isBlind || damage.isBurn || damage.isConfuse || damage.isIce || damage.isStun)
            {
                // 处理debuff
                BuffManager buffMana = target.GetComponent<BuffManager>();
                if (buffMana == null)
                {
                    buffMana = target.AddComponent<BuffManager>();
                }
                buffMana.AddBuff(damage);

                if (damage.isBurn)
                {
                    buffMana.SetZhuoshao(casterPlayerAttr.uid);
                }
            }
        }

        /// <summary>
        /// Spawns one wave. IfCreateMons stays true until the last monster is out, and the
        /// remaining count is set to the full wave size first. Each monster walks the same path and
        /// starts from its first point.
        /// </summary>
        IEnumerator CreateTowerMonsterIeu(int id)
        {
            // While this is true, a wave cannot end early even if every monster spawned so far has
            // died.
            IfCreateMons = true;
            TowerMonsterConfig m_monsConfig = GameKernel.Get<IResBindata>().GetTowerMonsterConfig(id);
            CurTowerMonsterNum = m_monsConfig.MonsNum;

            //怪物路线
            List<Vector3> MonsterPathing = new List<Vector3>();
            // All waves use path configuration 1.
            TowerMonsterPathing psthing = GameKernel.Get<IResBindata>().GetTheTowerMonsPathing(1);
            BossTurn = m_monsConfig.IfBoss == 1?true:false;
          
            for (int n =0;n < psthing.Posist.Length;n++)
            {
                // A position id of 0 ends the path list; later entries are not read.
                if (psthing.Posist[n] == 0)
                    break;
                TowerMonsterPosition pos = GameKernel.Get<IResBindata>().GetTheTowerMonsPosition(psthing.Posist[n]);
                MonsterPathing.Add(new Vector3(pos.x, pos.y, pos.z));
            }

            // The first path point is the spawn point, so the path must contain at least one
            // position.
            Vector3 BornmPos = MonsterPathing[0];
            
            for (int i = 0; i < m_monsConfig.MonsNum; ++i)
            {
                // Waits one second before each spawn, so the first monster appears after 1 second.
                // For example, a wave of 5 finishes spawning after about 5 seconds.
                yield return new WaitForSeconds(1f);

                roleInfo mroleInfo = new roleInfo();
                mroleInfo.id = m_monsConfig.MonsterList[i];
                mroleInfo.level = 1;

                RoleAttribute m_roleAttribute = GameKernel.Get<IDatacenter>().BuildAttribute(mroleInfo);
                // Every tower monster and soldier uses uid 999, so uid lookups cannot tell them
                // apart.
                ulong Uid = 999;
                string name = "Monstar";
                PlayerBaseInfo_Client mInfo = new PlayerBaseInfo_Client(BornmPos, (byte)mroleInfo.id, Uid, m_roleAttribute, name);
                GameObject go = PlayerCenter.GetPlayerFromPool(mInfo, true);

                go.AddComponent<PlayerAttribute>().InitAttributeValue(m_roleAttribute,Uid ,1);
                if (go.GetComponent<PlayerAttribute>() != null)
                {
                    // HP falling to 0 or below also raises OnPlayerAttributChange, which marks the
                    // monster dead while PVP is off.
                    go.GetComponent<PlayerAttribute>().OnAttributeModifyEvt += OnPlayerAttributChange;
                }
                go.AddComponent<NavMeshAgent>();//只给Ai添加的组建
                 
                //添加tag
                go.tag = "Tower_Mons";

                if (go.GetComponent<StatusBar>() == null)
                    go.gameObject.AddComponent<StatusBar>();

                go.GetComponent<StatusBar>().InitStatusBar(string.Empty, false, false);
                if (go.GetComponent<PlayerCtrl>() != null)
                {
                    go.GetComponent<PlayerCtrl>().InitRole(m_roleAttribute);
                }
                    

                go.AddComponent<TipsOfDamage>();

                if (go.GetComponent<SkillManager>() == null)
                    go.AddComponent<SkillManager>();

                go.GetComponent<SkillManager>().InitSkiilManager(mroleInfo.id, Uid);

                AiTowerMonster aitowerMonster = go.GetComponent<AiTowerMonster>();
                if (aitowerMonster == null)
                {
                    aitowerMonster = go.AddComponent<AiTowerMonster>();
                }
                // The AI gets the whole path; as the existing comment in OnTowerMonsDie says, the
                // end of the path counts as getting through, reported with IfSelfDie true.
                aitowerMonster.Init(MonsterPathing);
                go.GetComponent<CharacterController>().radius = 0.1f;
                go.transform.position = BornmPos;
                go.transform.rotation = Quaternion.Euler(new Vector3(0, 169, 0));
            }
                // Only after this can OnTowerMonsDie close the wave.
                IfCreateMons = false;
        }

        /// <summary>
        /// Creates a player-side tower soldier at the given x and z with y fixed at 0.5. It returns
        /// the object so the caller can place or track it.
        /// </summary>
        public GameObject CreateTowerSolider(int id, Vector3 position)
        {
            roleInfo mroleInfo = new roleInfo();
            mroleInfo.id = id;
            mroleInfo.level = 1;

            RoleAttribute m_roleAttribute = GameKernel.Get<IDatacenter>().BuildAttribute(mroleInfo);

            ulong Uid = 999;

            string name = "Monstar";

            // Only x and z of the given position are used; y is replaced by 0.5.
            PlayerBaseInfo_Client mInfo = new PlayerBaseInfo_Client(new Vector3(position.x, 0.5f, position.z), (byte)mroleInfo.id, Uid, m_roleAttribute, name);
            GameObject go = PlayerCenter.GetPlayerFromPool(mInfo, true);

            go.AddComponent<PlayerAttribute>().InitAttributeValue(m_roleAttribute,Uid, 1);
            if (go.GetComponent<PlayerAttribute>() != null)
            {
                go.GetComponent<PlayerAttribute>().OnAttributeModifyEvt += OnPlayerAttributChange;
            }

            //添加子物体范围
            GameObject range = new GameObject("RangeAc");
            // A child trigger capsule of radius 5 on the FightRange layer carries a
            // TowerFightRange component, giving the soldier a detection area.
            range.AddComponent<CapsuleCollider>().isTrigger = true;
            range.GetComponent<CapsuleCollider>().radius = 5f;
            range.AddComponent<TowerFightRange>();
            range.layer = LayerMask.NameToLayer("FightRange");
            range.transform.SetParent(go.transform);
            range.transform.localScale = Vector3.one;
            range.transform.localPosition = Vector3.zero;
            // Unity raises trigger events only when one of the colliders has a Rigidbody, so a
            // kinematic one is added without making the child physics-driven.
            range.AddComponent<Rigidbody>().isKinematic = true;

            if (go.GetComponent<PlayerCtrl>() != null)
            {
                go.GetComponent<PlayerCtrl>().InitRole(m_roleAttribute);
                // Marks the controller as a tower soldier rather than a monster.
                go.GetComponent<PlayerCtrl>().ifTowerSloider = true;
            }
                
            
            go.AddComponent<TipsOfDamage>();

            if (go.GetComponent<SkillManager>() == null)
                go.AddComponent<SkillManager>();

            go.GetComponent<SkillManager>().InitSkiilManager(mroleInfo.id, Uid);

            go.AddComponent<AITowerSolider>();
            go.transform.FindChild("dc").gameObject.SetActive(false);
            go.GetComponent<CharacterController>().radius = 0.1f;
            return go;
        }

        /// <summary>
        /// Handles a monster's end: killed by the player side, or with IfSelfDie true when it gets
        /// through to the base. The object is cleaned up and destroyed first, then the wave count,
        /// base health, score and gold are updated.
        /// </summary>
        public void OnTowerMonsDie(GameObject dieGo ,bool IfSelfDie=false)
        {
            dieGo.GetComponent<PlayerCtrl>().m_animator.SetInteger("DieStete", 1);
            dieGo.GetComponent<PlayerCtrl>().OnDieParamChange(1);
            dieGo.GetComponent<PlayerCtrl>().DC.enabled = false;
            dieGo.GetComponent<StatusBar>().SetActive(false);
            dieGo.GetComponent<TipsOfDamage>().ClearAllTips();

            GameObject.Destroy(dieGo);
            // After the end (the base lost or the last wave gone) a monster still dying or getting
            // through changes nothing, so the end is sent once.
            if (TowerEnded)
                return;
            // A death or a breakthrough both lower the remaining count of the wave.
            CurTowerMonsterNum--;
            // The wave ends when the count reaches 0 and spawning is done. The wave number goes
            // up, and if it passes maxLoopNum, this last monster is counted and the battle ends as
            // won.
            if (CurTowerMonsterNum <= 0 && !IfCreateMons)
            {
                CurTurn += 1;
                if (CurTurn > maxLoopNum)
                {
                    //机器人死判定己方失败
                    if (IfSelfDie)
                    {
                        // On the final wave the last monster's damage or score is applied here,
                        // because the return below skips the normal per-death update.
                        int Damage = BossTurn ? bossDamage : MonsDamage;
                        TowerHp -= Damage;
                    }
                    else
                    {
                        if (BossTurn)
                            BossNum++;
                        else
                            soliderNum++;
                        int score = BossTurn ? BossScore : MonsScore;
                        CurScore += score;
                        CurGold += score * 5;
                    }                  
                    OnTowerEnd(true);
                    return;
                }
                else
                {
                    //下一回合 清空怪物
                    UIComponent<UIFight>.Instance.OnCurTurnEnd();
                }
            }          

            // For a monster that gets through, the wave's damage is taken from the base. For
            // example, with a base of 10 and 3 damage each, the fourth breakthrough takes it to -2
            // and ends the battle as lost.
            if (IfSelfDie)
            {
                int Damage = BossTurn ? bossDamage : MonsDamage;
                TowerHp -= Damage;
                //胜利条件
                if (TowerHp <= 0)
                {
                    // OnTowerEnd sets TowerEnded, so later deaths stop at the check above; the UI
                    // still shows this hit.
                    OnTowerEnd(false);
                }
                UIComponent<UIFight>.Instance.OnTowerDamage(Damage);
            }
            else
            {
                if (BossTurn)
                    BossNum++;
                else
                    soliderNum++;
                // A kill adds its score once and five times that to gold. For example, a common
                // score of 10 adds 10 to CurScore and 50 to CurGold.
                int score = BossTurn ? BossScore : MonsScore;
                CurScore += score;
                CurGold += score*5;
                UIComponent<UIFight>.Instance.OnScoreAdd(score,CurGold);
            }

        }

        /// <summary>
        /// Sends the tower result, then on a success reply shows the result screen and resets the
        /// tower state. TowerEnded is set at once so later deaths do not send a second end.
        /// </summary>
        public void OnTowerEnd(bool Result)
        {
            TowerEnded = true;
            JsonData msg = new JsonData();
            msg["user_id"] = GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
   
            // CurTurn has already moved past the last finished wave, so one is subtracted. After a
            // win CurTurn is maxLoopNum + 1, so maxLoopNum waves are reported.
            msg["loop_num"] = CurTurn - 1;
            // Gold is five times the kill scores, so dividing by 5 gives the kill score back. For
            // example, a CurGold of 250 reports 50.
            msg["score"] = (int)CurGold/5;
            msg["if_complete"] = Result;

            SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_TOWER_BATTLE_END,msg, (JsonData obj) =>
            {
                if ((int)obj["errno"] == 0)
                {
                    CsREQ_TOWER_BATTLE_END resultTower = JsonMapper.ToObject<CsREQ_TOWER_BATTLE_END>(obj["data"].ToJson());
                    UISystem.Instance.CreateTheUIByName("TowerResult", false);
                    // The result screen shows the first award's amount, so the reply must contain
                    // at least one award.
                    UIComponent<TowerResult>.Instance.refresh(soliderNum, BossNum, TowerHp, resultTower.award_list[0].m_awardNum);

                    UISystem.Instance.DestroyTheUIByName("UIFight");
                    // References are dropped and the damage handler removed only on success; on an
                    // error they remain and a tip is shown.
                    PlayerCenter = null;
                    HeroGo = null;
              
                    GameKernel.Get<ISkillsys>().SetPVPFlag(false);
                    GameKernel.Get<ISkillsys>().OnDamageEvent -= OnDamageInTower;
                    bossDamage = GameKernel.Get<IResBindata>().GetTowerComConfig().BossDamage;
                    MonsDamage = GameKernel.Get<IResBindata>().GetTowerComConfig().CommonMonsDamage;
                    BossScore = GameKernel.Get<IResBindata>().GetTowerComConfig().BossScore;
                    MonsScore = GameKernel.Get<IResBindata>().GetTowerComConfig().CommonMonsScore;
                    TowerHp = 10;
                    //分数清空 
                    CurScore = 500;
                    CurGold = 0;
                    CurTurn = 0;
                    BossNum = 0;
                    soliderNum = 0;
                    sceneId = 0;
                }
                else
                {
                    // The error text is shown, and the tower state is left as it was.
                    UISystem.Instance.showTip((string)obj["errstr"]);
                }
            });          
            // 向服务器请求积分 -> 打开UI UITower -> 刷新UI
        }

        /// <summary>
        /// Returns the tower score, which starts at 200 plus coin and can be overwritten by
        /// SetCurtowerScore.
        /// </summary>
        public int GetCurtowerScore()
        {
            return CurScore;
        }
        //暂时这样
        public void SetCurtowerScore(int score)
        {
            // Overwrites the score and refreshes the fight UI when it exists.
            CurScore = score;
            if (UIComponent<UIFight>.HasInstance)
            {
                UIComponent<UIFight>.Instance.OnScoreChange(CurScore);
            }
        }
        //中途离开战斗之后数据的处理
        public void ClearTowerData()
        {
            // Exit from a tower battle before it ends: the damage handler is removed and the game
            // returns to the main menu. Counters are left as they are, because OnEnterTowerBattle
            // sets them again.
            GameKernel.Get<ISkillsys>().OnDamageEvent -= OnDamageInTower;
            GameKernel.Get<IGameState>().SetGameState(EnmGameState.GS_MAIN_MENU);
            sceneId = 0;
            m_mapPositionList = null;
        }
        #endregion

        /// <summary>
        /// Same sequence as OnBattleInit, plus hiding the fog object. GameObject.Find only returns
        /// active objects, so the check also covers a fog that is already hidden.
        /// </summary>
        public void OnChijiPreInit()
        {
            InitPickInfo();
            OnEnterBattle();
            CreateSelf();
            CreateRobotPlayer();

        
            OnEnterRoomReady();
            // The fog object is found twice by name, once to test and once to hide it.
            if (GameObject.Find("fx_smog") != null)
            {
                GameObject.Find("fx_smog").gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// Same sequence as OnBattleInit, then asks for the chiji state and opens death handling.
        /// The fog gets the hero so it can affect the local player.
        /// </summary>
        public void OnChijiInit()
        {
            InitPickInfo();
            OnEnterBattle();
            CreateSelf();
            CreateRobotPlayer();

            OnEnterRoomReady();

            // The request is sent before death handling opens; its reply sets the timer and the
            // survivor count.
            ReqChijiInfo();
            // From here on OnChijiPersonDieNotify processes deaths.
            chijiGameBegin = true;
                
            // The fog gets the hero reference only if both the hero and the fog object exist.
            if (HeroGo != null && GameObject.Find("fx_smog") != null)
            {
                GameObject.Find("fx_smog").GetComponent<ForgControl>().goHero = HeroGo;
            }
        }

        /// <summary>
        /// On success the fog is scaled up and set with the remaining time and room, and the fight
        /// UI gets the timer, the survivor count and a kill count of 0. An error is only logged.
        /// </summary>
        public void ReqChijiInfo()
        {
            JsonData msg = new JsonData();
            msg["room_id"] = curRoomId;

            SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_CHIJI_BATTLE_INFO, msg, (JsonData obj) =>
            {
                if ((int)obj["errno"] == 0)
                {
                    CsREQ_CHIJI_BATTLE_INFO chijiInfo = JsonMapper.ToObject<CsREQ_CHIJI_BATTLE_INFO>(obj["data"].ToJson());
                    GameObject findFrog = GameObject.Find("fx_smog");
                    if (findFrog != null)
                    {
                        // The fog's scale and timing are reset from the server's remaining time,
                        // so a client that joins late matches the fog's progress.
                        findFrog.transform.localScale = new Vector3(20, 20 ,20);
                        findFrog.GetComponent<ForgControl>().SetCurFrogCpnfig((int)chijiInfo.time_to_end, curRoomId);
                    }

                    if (UIComponent<UIFight>.HasInstance)
                    {
                        UIComponent<UIFight>.Instance.SetMatchTime((int)chijiInfo.time_to_end);
                        UIComponent<UIFight>.Instance.chijiBegin = true;
                        UIComponent<UIFight>.Instance.CunhuoLabel.text = chijiInfo.person_num.ToString();
                        UIComponent<UIFight>.Instance.JishaLabel.text = "0";
                    }

                }
                else
                {
                    Debug.LogError(obj["errstr"].ToJson());
                }
            });
        }

        /// <summary>
        /// Asks for the chiji result with the killer's name; an empty name is used when the local
        /// player won or the killer is unknown.
        /// </summary>
        public void ReqChijiAward(string name)
        {
            JsonData msg = new JsonData();
            msg["room_id"] = curRoomId;
            msg["user_id"] = GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
            msg["killer_name"] = name;
            // The remaining time is read when the request is sent, not when the reply comes; this
            // also needs the fight UI to exist.
            int lastTime = UIComponent<UIFight>.Instance.LastTime;

            SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_CHIJI_BATTLE_AWARD, msg, (JsonData obj) =>
            {
                if ((int)obj["errno"] == 0)
                {
                    // Closing death handling first means notifications arriving after the result
                    // are dropped.
                    chijiGameBegin = false;
                    CsREQ_CHIJI_BATTLE_AWARD awardInfo = JsonMapper.ToObject<CsREQ_CHIJI_BATTLE_AWARD>(obj["data"].ToJson());
                    UISystem.Instance.CreateTheUIByName("UIChijiResult", true);

                    if (GameObject.Find("fx_smog") != null)
                    {
                        GameObject.Find("fx_smog").GetComponent<ForgControl>().goHero = null;
                    }

                    // Players are hidden, not destroyed, under the result screen.
                    foreach (var ss in GetPlayerCenter().m_mapPlayer)
                    {
                        ss.Value.SetActive(false);
                    }

                    UIComponent<UIChijiResult>.Instance.InitReslutUI(awardInfo, lastTime);
                }
                else
                {
                    Debug.LogError(obj["errstr"].ToJson());
                }
            });
        }

        //处理吃鸡伤害
        public void dealWithChijiDamage(ulong kill_id, bool ifForg = false)
        {

            // Called after the hero takes chiji damage; it does nothing without a hero or an
            // attribute component, and acts only when HP is 0 or below.
            if (HeroGo == null)
                return;

            PlayerAttribute heroAtt = HeroGo.GetComponent<PlayerAttribute>();
            if (heroAtt != null)
            {
                // With no rebirth left the match ends through the award request, naming the fog
                // for fog damage or the killer from PlayerCenter otherwise.
                if ((int)heroAtt.GetAttributeValue(ROLE_ATTR_TYPE.HP_CURRENT) <= 0)
                {
                    //是否有复活次数
                    if (heroAtt.ChijiRebornNum <= 0)
                    {
                        // The name stays empty if PlayerCenter is gone and the damage was not from
                        // the fog.
                        string name = string.Empty;
                        if (ifForg)
                        {
                            name = "毒雾";
                        }
                        else if (PlayerCenter != null)
                        {
                            name = PlayerCenter.GetPlayerName(kill_id); 
                        }

                        // The award request ends the chiji match for this client even when other
                        // players are still alive.
                        ReqChijiAward(name);
                    }
                    else
                    {
                        // One rebirth is used to restore full HP on the client. For example, with
                        // ChijiRebornNum 1 the first lethal hit restores HP and the second ends
                        // the match.
                        heroAtt.ChijiRebornNum -= 1;
                        UISystem.Instance.showTip("大天使之翼发动特效：满血复活！");
                        //用客服端扣血
                        int maxValue = HeroGo.GetComponent<PlayerAttribute>().GetFinalMaxHp();
                        HeroGo.GetComponent<PlayerAttribute>().SetAttributeValue_(ROLE_ATTR_TYPE.HP_CURRENT, maxValue);
                        // The restored HP is sent to the server so its view matches the client.
                        OnReqUpdateHp();
                    }
                }
            }
        }

        //吃鸡 每秒扣自己10%的血量
        public void SetSeflDuwuDamage()
        {
            // Fog damage takes 10 percent of max HP, truncated, from current HP, shows the number,
            // and then runs the death check with the fog flag. For example, a max HP of 250 takes
            // 25.
            if (HeroGo != null)
            {
                int curValue = (int)HeroGo.GetComponent<PlayerAttribute>().GetAttributeValue(ROLE_ATTR_TYPE.HP_CURRENT);
                int maxValue = HeroGo.GetComponent<PlayerAttribute>().GetFinalMaxHp();
                // HP may go below zero here; dealWithChijiDamage treats any value of 0 or less as
                // death.
                HeroGo.GetComponent<PlayerAttribute>().SetAttributeValue_(ROLE_ATTR_TYPE.HP_CURRENT, curValue - (int)(maxValue * 0.1f));

                
                if (HeroGo.GetComponent<TipsOfDamage>() == null)
                    HeroGo.AddComponent<TipsOfDamage>();

                TipsType type = TipsType.NORMAL;

                HeroGo.GetComponent<TipsOfDamage>().CreateDamageTip(((int)(maxValue * 0.1f)).ToString(), type);  

                //判断死亡
                dealWithChijiDamage(0,true);
            }
        }
    }
}
