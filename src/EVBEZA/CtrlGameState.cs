/*
 * Tracks the current and previous game state and, for each state, keeps the scene to load, the UI
 * names to create and destroy, and a flag for automatic hero creation. Setup code fills these maps
 * through the Add and Set methods before any transition. SetGameState and SetGameStateToLogin then
 * load the new state's scene, destroy the previous state's UI and any queued UI names, drop the
 * previous state's include scene name and raise OnGameStateChanged. SetGameStateFromLoading
 * finishes a loading state by mapping it to its target state, without loading a scene. It also
 * listens on four socket events and hands match-entry data to the IBattlesys service.
 */
using JALTEVIO.Framework;

namespace EVBEZA
{
    public class CtrlGameState: IGameState,Iinitializeable
    {
        /// <summary>
        /// UI names per state, kept in the order they were added; LoadUI and DestroyUI walk these
        /// lists. Duplicates are kept, so a name added twice is raised twice.
        /// </summary>
        System.Collections.Generic.Dictionary<EnmGameState,System.Collections.Generic.List<string>> m_DicInitUI=new System.Collections.Generic.Dictionary<EnmGameState, System.Collections.Generic.List<string>> ();
        System.Collections.Generic.Dictionary<EnmGameState,bool> m_DicAutoCreateHero=new System.Collections.Generic.Dictionary<EnmGameState, bool> ();
        System.Collections.Generic.Dictionary<EnmGameState,string> m_DicSceneName=new System.Collections.Generic.Dictionary<EnmGameState, string> ();
        /// <summary>
        /// Fallback scene names, consulted last by GetBindingSceneName. An entry is removed
        /// whenever its state is left, so each one lasts only until the next transition out of that
        /// state.
        /// </summary>
        System.Collections.Generic.Dictionary<EnmGameState,string> m_DicIncludeScenename=new System.Collections.Generic.Dictionary<EnmGameState, string> ();
        /// <summary>
        /// Names queued by addDestroyUIName. DestroyAllUI destroys them on the next transition that
        /// destroys previous UI, and then empties the list.
        /// </summary>
        public System.Collections.Generic.List<string> UITodestroy=new System.Collections.Generic.List<string> ();
        /// <summary>
        /// Per-state functions that supply a scene name when m_DicSceneName has none, or an empty
        /// one, for that state.
        /// </summary>
        System.Collections.Generic.Dictionary<EnmGameState,GetBindingScenenameDelegate> m_DicSceneNameDelegate=new System.Collections.Generic.Dictionary<EnmGameState, GetBindingScenenameDelegate> ();
        /// <summary>
        /// Starts at GS_LOGIN with GS_NONE as the previous state, so the first transition reports
        /// GS_LOGIN as its previous state.
        /// </summary>
        private EnmGameState m_eGamestate=EnmGameState.GS_LOGIN;
        private EnmGameState m_ePreGameState=EnmGameState.GS_NONE;
        /// <summary>
        /// Each event starts from an ActionOfEmpty value instead of null, and LoadUI and DestroyUI
        /// raise EvtLoadUI and EvtDestroyUI without a null check.
        /// </summary>
        public event System.Action<EnmGameState,EnmGameState> OnGameStateChanged= ActionOfEmpty<EnmGameState, EnmGameState>.Empty;
        public event System.Action<EnmGameState> OnloadSceneFinish=ActionOfEmpty<EnmGameState>.Empty;
        public event System.Action<string> EvtLoadUI = ActionOfEmpty<string>.Empty;
        public event System.Action<string> EvtDestroyUI = ActionOfEmpty<string>.Empty;

        public delegate string GetBindingScenenameDelegate();


        public void Initialize ()
        {
            // Handlers are registered under the decimal string of each number. UnInitialize must
            // pass the same names and method groups to remove them.
            SocketIO.SocketIOComponent.Instance.On (10011.ToString(), OnNptifyEnterRandomMatch);
            SocketIO.SocketIOComponent.Instance.On (15104.ToString(), OnNptifyEnterRandkingMatch);
			SocketIO.SocketIOComponent.Instance.On (15204.ToString(), OnNptifyEnterPreChiji);
			SocketIO.SocketIOComponent.Instance.On (15205.ToString(), OnNptifyEnterChiji);

        }

        /// <summary>
        /// GameKernel calls this during shutdown, in reverse of the initialization order.
        /// </summary>
        public void UnInitialize ()
        {
            SocketIO.SocketIOComponent.Instance.Off(10011.ToString(), OnNptifyEnterRandomMatch);
            SocketIO.SocketIOComponent.Instance.Off (15104.ToString(), OnNptifyEnterRandkingMatch);
			SocketIO.SocketIOComponent.Instance.Off (15204.ToString(), OnNptifyEnterPreChiji);
			SocketIO.SocketIOComponent.Instance.Off (15205.ToString(), OnNptifyEnterChiji);
        }

        public void InitSocket (UnityEngine.Object o)
        {

        }

        public void addDestroyUIName(string s)
        {
            UITodestroy.Add (s);
        }

        public EnmGameState GetCurGameState()
        {
            return m_eGamestate;
        }

        public bool IsGameStateNeedAutoCreateHero(EnmGameState _eState)
        {
            bool _ret = false;
            // TryGetValue leaves false for a state that was never registered, so unknown states
            // report no automatic hero creation.
            m_DicAutoCreateHero.TryGetValue (_eState, out _ret);

            return _ret;
        }



        public void RemoveBindingUI(EnmGameState eState, string strUIName)
        {
            System.Collections.Generic.List<string> _listUI = null;
            // Removing from a state that has no list, or a name that is not in the list, does
            // nothing. Only the first matching entry is removed.
            if (m_DicInitUI.TryGetValue (eState, out _listUI)) {
                _listUI.Remove (strUIName);
            }
        }

        public void AddBindingUI(EnmGameState eState, string strUIName)
        {
            System.Collections.Generic.List<string> _listUI = null;
            // Creates the state's list on first use and appends later names, so LoadUI raises them
            // in this order.
            if (m_DicInitUI.TryGetValue (eState, out _listUI)) {
                _listUI.Add (strUIName);
            } else {
                _listUI = new System.Collections.Generic.List<string> ();
                _listUI.Add (strUIName);
                m_DicInitUI.Add (eState, _listUI);
            }
        }

        public  void AddBindingSceneName(EnmGameState eState,string strSceneName,bool _autoCreateHero)
        {
            // Dictionary.Add throws if the state already has a scene name or an include name, so
            // this method only works for first-time registration; SetBindingScenename and
            // SetStateIncludeSceneName replace instead. The same name becomes both the primary
            // name and the include name.
            m_DicSceneName.Add(eState,strSceneName);
            m_DicIncludeScenename.Add(eState,strSceneName);
            if (m_DicAutoCreateHero.ContainsKey (eState)) {
                m_DicAutoCreateHero [eState] = _autoCreateHero;
            }else{
                m_DicAutoCreateHero.Add (eState, _autoCreateHero);
            }
        }

        public string GetBindingSceneName()
        {
            string strSceneName = string.Empty;
            // Lookup order: the fixed name first, then the state's delegate if the fixed name is
            // null or empty, then the include name. For an unbound state TryGetValue resets the
            // local to null, so when nothing is registered the result is null, not empty. Example:
            // after the installer binds GS_LOGIN to "LoginScene", the first step returns that name
            // and the delegate is never called.
            m_DicSceneName.TryGetValue(m_eGamestate,out strSceneName );
            if(string.IsNullOrEmpty(strSceneName))
            {
                GetBindingScenenameDelegate _delegateFuntion = null;
                m_DicSceneNameDelegate.TryGetValue(m_eGamestate,out _delegateFuntion );
                if(_delegateFuntion!=null)
                {
                    strSceneName =_delegateFuntion();
                }
                if(string.IsNullOrEmpty(strSceneName))
                {
                    strSceneName = GetIncludeSceneName(m_eGamestate);
                }
            }
          
            return strSceneName;
        }



        /// <summary>
        /// Same three-step lookup as the overload above, but for the given state instead of the
        /// current one.
        /// </summary>
        public string GetBindingSceneName(EnmGameState state)
        {
            string strSceneName = string.Empty;
            m_DicSceneName.TryGetValue(state,out strSceneName );
            if(string.IsNullOrEmpty(strSceneName))
            {
                GetBindingScenenameDelegate _delegateFuntion = null;
                m_DicSceneNameDelegate.TryGetValue(state,out _delegateFuntion );
                if(_delegateFuntion!=null)
                {
                    strSceneName =_delegateFuntion();
                }
                if(string.IsNullOrEmpty(strSceneName))
                {
                    strSceneName = GetIncludeSceneName(state);
                }
            }

            return strSceneName;
        }



        /// <summary>
        /// Like GetBindingSceneName(state), but without the include-name fallback. SetGameState and
        /// SetGameStateToLogin use this, so an include name on its own never picks the scene they
        /// load.
        /// </summary>
        private string getStsteBindingSceneName(EnmGameState eState)
        {
            string strSceneName = string.Empty;
            m_DicSceneName.TryGetValue(eState,out strSceneName );
            if(string.IsNullOrEmpty(strSceneName))
            {
                GetBindingScenenameDelegate _delegateFuntion = null;
                m_DicSceneNameDelegate.TryGetValue(eState,out _delegateFuntion );
                if(_delegateFuntion!=null)
                {
                    strSceneName =_delegateFuntion();
                }

            }

            return strSceneName;
        }



        public void SetBindingScenename(EnmGameState estate,string strSceneName)
        {
            // Replaces any existing name. Removing first avoids the exception that Dictionary.Add
            // raises on an existing key.
            if (m_DicSceneName.ContainsKey (estate)) {
                m_DicSceneName.Remove (estate);
            }
            m_DicSceneName.Add (estate, strSceneName);

        }


        public void AddBindingSceneNameFunction(EnmGameState eState,GetBindingScenenameDelegate funcDelegate)
        {
            GetBindingScenenameDelegate _delegateFunction = null;
            // Replaces any function already registered for the state, so only one function per
            // state is kept.
            if(!m_DicSceneNameDelegate.TryGetValue(eState,out _delegateFunction))
            {
                m_DicSceneNameDelegate.Add(eState,funcDelegate);

            }else
            {
                m_DicSceneNameDelegate.Remove(eState);
                m_DicSceneNameDelegate.Add(eState,funcDelegate);
            }
        }


        public void SetStateIncludeSceneName(EnmGameState estate,string strSceneName)
        {
            // Replaces any earlier include name. The entry is dropped again when the game leaves
            // this state.
            if (m_DicIncludeScenename.ContainsKey (estate)) {
                m_DicIncludeScenename.Remove (estate);
            }
            m_DicIncludeScenename.Add (estate, strSceneName);
        }

        private string GetIncludeSceneName(EnmGameState estate)
        {
            string strSceneName=string.Empty;
            m_DicIncludeScenename.TryGetValue (estate, out strSceneName);
            return strSceneName;
        }

        private void RemoveIncludeSceneName(EnmGameState eState)
        {
            if (m_DicIncludeScenename.ContainsKey(eState)) {
                m_DicIncludeScenename.Remove (eState);
            }
        }


        private bool isLoadSceneState()
        {
            return false;
        }

        private bool JudgeLoadScene()
        {
            return true;
        }



        public void SetGameState(EnmGameState eState,bool bloadUI=true,bool bDestroyPreUI=true,bool bDestroyImmediately=false)
        {
            // The scene name is resolved before the state changes. Time scale is reset to 1 only
            // when moving to a different state, so re-entering the current state keeps whatever
            // time scale was set.
            string strSceneName=getStsteBindingSceneName (eState);
            if(eState!=m_eGamestate)
            {
                UnityEngine.Time.timeScale=1.0f;
            }
            UnityEngine.Application.LoadLevel(strSceneName);
            
            // The previous state is recorded so that DestroyUI runs on the list of the state being
            // left. The include name of that state is then removed, so it cannot feed a later
            // lookup.
            m_ePreGameState=m_eGamestate;
            m_eGamestate=eState;
            if(bDestroyPreUI)
            {
                // Both steps are skipped when bDestroyPreUI is false; in that case UITodestroy
                // stays queued for a later transition.
                DestroyUI (m_ePreGameState);
                DestroyAllUI ();
            }
            RemoveIncludeSceneName (m_ePreGameState);
            if(OnGameStateChanged!=null)
            {
                OnGameStateChanged(m_ePreGameState,m_eGamestate);
            }
        }

        //切换到登录界面
        public void SetGameStateToLogin (EnmGameState eState,bool bloadUI=true,bool bDestroyPreUI=true,bool bDestroyImmediately=false)
        {
            // Leaving either battle state first tells the battle system to quit. The current state
            // is read through the IGameState service rather than from m_eGamestate.
            if (GameKernel.Get<IGameState>().GetCurGameState() == EnmGameState.GS_BATTLE_SENLIN ||
                GameKernel.Get<IGameState>().GetCurGameState()==EnmGameState.GS_BATTLE_GONGCHANG) {
                GameKernel.Get<IBattlesys> ().OnQuitBatle ();
            }
            //清除一些界面数据
            clearAllData ();

            // From here the steps match SetGameState. The login UI is created last, after the
            // previous state's UI has been handled.
            string strSceneName = getStsteBindingSceneName (eState);
            if (eState != m_eGamestate) {
                UnityEngine.Time.timeScale = 1.0f;
            }
            UnityEngine.Application.LoadLevel (strSceneName);
            
            m_ePreGameState = m_eGamestate;
            m_eGamestate = eState;
            if (bDestroyPreUI) {
                DestroyUI (m_ePreGameState);
                DestroyAllUI ();
            }
            RemoveIncludeSceneName (m_ePreGameState);
            if (OnGameStateChanged != null) {
                OnGameStateChanged (m_ePreGameState, m_eGamestate);
            }
            UISystem.Instance.CreateTheUIByName("UILogin",true);
        }



        public  void SetGameStateFromLoading()
        {
            // Finishes a loading state: no scene is loaded here, only the state is switched.
            // Example: from GS_LOAD_TOWER the new state becomes GS_TOWER, the UILoading bound to
            // GS_LOAD_TOWER is destroyed, and DoAfterLoading then initializes the effect pool.
            m_ePreGameState=m_eGamestate;
            m_eGamestate=GetGameStateByLoading(m_ePreGameState);
            // Unlike SetGameState, this always destroys the previous state's UI and the queued
            // names.
            DestroyUI (m_ePreGameState);
            DestroyAllUI ();
            RemoveIncludeSceneName (m_ePreGameState);
            if(OnGameStateChanged!=null)
            {
                OnGameStateChanged (m_ePreGameState,m_eGamestate);
            }
            //加载后的执行操作
            DoAfterLoading();
        }



        public  EnmGameState GetGameStateByLoading(EnmGameState LoadGamestate)
        {
            // GS_NONE stands for the current state. Any state not listed below, including states
            // that are not loading states, maps to GS_NONE.
            if(LoadGamestate==EnmGameState.GS_NONE)
            {
                LoadGamestate=GetCurGameState();
            }
            EnmGameState estateTemp=EnmGameState.GS_NONE;
            switch(LoadGamestate)
            {

            case EnmGameState.GS_LOAD_MAIN_MENU:
                estateTemp=EnmGameState.GS_MAIN_MENU;
                break;
            case EnmGameState.GS_LOAD_BATTLE_SENLIN:
                estateTemp=EnmGameState.GS_BATTLE_SENLIN;
                break;
            case EnmGameState.GS_LOAD_BATTLE_GONGCHANG:
                estateTemp=EnmGameState.GS_BATTLE_GONGCHANG;
                break;
            case EnmGameState.GS_LOAD_TOWER:
                estateTemp=EnmGameState.GS_TOWER;
                break;
            case EnmGameState.GS_LOAD_PRECHIJI:
                estateTemp=EnmGameState.GS_PRECHIJI;
                break;
            case EnmGameState.GS_LOAD_CHIJI:
                estateTemp=EnmGameState.GS_CHIJI;
                break;
            }

            return estateTemp;
        }





        public void LoadUI(EnmGameState eStete)
        {
            System.Collections.Generic.List<string> _listUINames=null;
            if(m_DicInitUI.TryGetValue(eStete,out _listUINames))
            {
                for(int i=0;i<_listUINames.Count;++i)
                {
                    EvtLoadUI(_listUINames[i]);
                }
            }
        }

        void DestroyUI(EnmGameState eState)
        {
            System.Collections.Generic.List<string> _listUINames=null;
            if(m_DicInitUI.TryGetValue(eState,out _listUINames))
            {
                for(int i=0;i<_listUINames.Count;++i)
                {
                    // Empty names are skipped instead of being passed to EvtDestroyUI.
                    if(_listUINames[i].Length>0)
                    {
                        EvtDestroyUI(_listUINames[i]);
                    }
                }

            }
        }

        //销毁全部无用的ui
        void DestroyAllUI()
        {
            for (int i = 0; i < UITodestroy.Count; ++i) {
                UISystem.Instance.DestroyTheUIByName (UITodestroy [i]);
            }
            // Every queued name is destroyed once and the list is then cleared, so a name must be
            // queued again to be destroyed on a later transition.
            UITodestroy.Clear ();
        }

        public void OnNptifyEnterRandomMatch(SocketIO.SocketIOEvent e)
        {
            // The event payload is turned back into JSON and mapped onto the message class by
            // LitJson. After entry starts, each robot in robot_list is registered with the player
            // center under its uid.
            string jsonStr = e.jsondata.ToJson ();
            CsNOTIFY_ENTER_RANDOM_MATCH rankinginfo = LitJson.JsonMapper.ToObject<CsNOTIFY_ENTER_RANDOM_MATCH> (jsonStr);
            ulong roomId = rankinginfo.room_id;
            GameKernel.Get<IBattlesys> ().OnStartEnterRandomMatch(roomId,rankinginfo.scene_id);
            for (int i = 0; i < rankinginfo.robot_list.Count; ++i) {
                GameKernel.Get<IBattlesys> ().GetPlayerCenter().AddRobotInfo (rankinginfo.robot_list [i].uid, rankinginfo.robot_list [i]);
            }
        }

        public void OnNptifyEnterRandkingMatch(SocketIO.SocketIOEvent e)
        {
            string jsonStr = e.jsondata.ToJson ();
            CsNOTIFY_ENTER_RANKING_GAME_ROOM rankinginfo = LitJson.JsonMapper.ToObject<CsNOTIFY_ENTER_RANKING_GAME_ROOM> (jsonStr);
            var roomId = rankinginfo.room_id;

            // room_id is cast to ulong here, and campId is passed along only for ranking matches.
            GameKernel.Get<IBattlesys>().OnStartEnterRankingMatch((ulong)roomId,rankinginfo.scene_id,rankinginfo.campId);
            for (int i = 0;i < rankinginfo.robot_list.Count;++i ) {
                GameKernel.Get<IBattlesys>().GetPlayerCenter().AddRobotInfo(rankinginfo.robot_list[i].uid, rankinginfo.robot_list[i]);
            }
        }

		public void OnNptifyEnterPreChiji(SocketIO.SocketIOEvent e)
		{
            // The notification is ignored unless the main-menu UI exists. Otherwise the player is
            // asked to confirm: only the confirm handler enters, using the captured room id, and
            // cancel does nothing.
            if (!UIComponent<UIMainMenu>.HasInstance) {
                return;
            }

            string jsonStr = e.jsondata.ToJson();
			CsNOTIFY_ENTER_PRE_CHIJI rankinginfo = LitJson.JsonMapper.ToObject<CsNOTIFY_ENTER_PRE_CHIJI>(jsonStr);
			long roomId = rankinginfo.room_id;
			ChoosePanel.ChooseOkHandle ChoosePanelhl = delegate() {
				GameKernel.Get<IBattlesys> ().OnStartEnterPreChiji ((ulong)roomId);
			};

			ChoosePanel.ChooseCancelHandle hl = delegate() {

			};
			UISystem.Instance.showChoosePanel (ChoosePanelhl, hl, "是否马上前往大逃杀预备厅？", UnityEngine.Vector3.zero, string.Empty, string.Empty, "提示", "anniu", "确认", "取消", "jinbi");
		}
		public void OnNptifyEnterChiji(SocketIO.SocketIOEvent e)
		{
			string jsonStr = e.jsondata.ToJson();
			// Reads the room id through the same message class as the pre-room notification, then
			// enters directly without a prompt.
			CsNOTIFY_ENTER_PRE_CHIJI rankinginfo = LitJson.JsonMapper.ToObject<CsNOTIFY_ENTER_PRE_CHIJI>(jsonStr);
			long roomId = rankinginfo.room_id;
			GameKernel.Get<IBattlesys> ().OnStartEnterChiji ((ulong)roomId);
		}


        /// <summary>
        /// 加载完场景之后做的操作。
        /// </summary>
        public void DoAfterLoading()
        {
            // Only the two battle states and GS_TOWER initialize the effect pool. GS_PRECHIJI and
            // GS_CHIJI pass through the switch with nothing done.
            EnmGameState _gameState = GetCurGameState();
            switch(   _gameState)
            {
                case EnmGameState.GS_BATTLE_GONGCHANG:
                case EnmGameState.GS_BATTLE_SENLIN:
                    case EnmGameState.GS_TOWER:
                    EffectPool.InitialEffectPool();
                break;
            }
        }

        /// <summary>
        /// 清除一些缓存数据
        /// </summary>
        public void clearAllData()
        {
            // Empties both lists of the IDatacenter role data. SetGameStateToLogin calls this
            // before loading the login scene.
            GameKernel.Get<IDatacenter>().GetTheRoleData().mRoleInfoList.Clear();
            GameKernel.Get<IDatacenter>().GetTheRoleData().mBattleItemList.Clear();
        }
    }
}
