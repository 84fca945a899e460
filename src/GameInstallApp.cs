/*
 * Configures the game at startup. It binds one instance of each system service to its interface,
 * then, through the IGameState service, registers the UI names and scene names for each game state
 * and connects the state's UI events to UISystem. GameKernel.Create sets its instance before
 * calling DoInstall, so GameKernel.Get can already reach services bound earlier in the same call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JALTEVIO.Framework ;
using EVBEZA;


public class GameinstallApp :UnityGameInstaller
{
    private List<System.Type> _initializeablesOrder = new List<System.Type> ();
    private	List<System.Type> _updateablesOrder= new List<System.Type> () ;
    private	List<System.Type> _lateupdateablesOrder = new List<System.Type>() ;
	
	public GameinstallApp ()
	{
	}

	public override void DoInstall (IServiceLocator binder)
	{
        // AllServiceInit must come first, because the three later steps fetch IGameState from the
        // container it fills.
        AllServiceInit(binder);
        InitGameStateUI();
        initStateBindingSceneID();
        initGamestate();
	}

    void AllServiceInit(IServiceLocator binder)
    {
        binder.BindService<IDatacenter>(new EVBEZA.Datacenter());
        binder.BindService<IBattlesys>(new EVBEZA.BattleSystem());
        binder.BindService<IGameState>(new EVBEZA.CtrlGameState());
        binder.BindService<ISkillsys>(new EVBEZA.SkillSystem());
        binder.BindService<IResBindata>(new EVBEZA.ResBindata());
        binder.BindService<IMailSys>(new EVBEZA.MailSystem());
        binder.BindService<IShopSys>(new ShopSystem());
        binder.BindService<ISettingSys>(new EVBEZA.SettingSystem());
        binder.BindService<IActSys>(new ActivitySystem());
        binder.BindService<IGuidesys>(new GuideSystem());
        binder.BindService<ITaskSys>(new TaskSystem());
        binder.BindService<IFriendSys>(new FriendSystem());
		binder.BindService<IChijiSys>(new ChijiSystem());
        binder.BindService<IFashionSys>(new FashionSystem());

    }

    void initGamestate()
    {
        IGameState _game=GameKernel.Get<IGameState>();
		// The lambda reads UISystem.Instance at each call and uses the one-argument
		// CreateTheUIByName. The method-group subscription below captures the UISystem.Instance
		// that exists at install time.
		_game.EvtLoadUI+=(uiName)=>UISystem.Instance.CreateTheUIByName(uiName);
		_game.EvtDestroyUI+=UISystem.Instance.DestroyTheUIByName;
        
    }

    void initStateBindingSceneID()
    {
        IGameState _game=GameKernel.Get<IGameState>();
        // Every loading state shares the Loading scene, and GS_PRECHIJI and GS_CHIJI share
        // Battle_5. These names are fixed and non-empty, so GetBindingSceneName never reaches
        // delegates or include names for these states.
        _game.SetBindingScenename(EnmGameState.GS_LOGIN,"LoginScene");
        _game.SetBindingScenename(EnmGameState.GS_MAIN_MENU,"MainMenu_Scene");
        _game.SetBindingScenename(EnmGameState.GS_BATTLE_SENLIN,"Battle_1");
		_game.SetBindingScenename(EnmGameState.GS_LOAD_MAIN_MENU,"Loading");
		_game.SetBindingScenename(EnmGameState.GS_LOAD_BATTLE_SENLIN,"Loading");
		_game.SetBindingScenename(EnmGameState.GS_LOAD_BATTLE_GONGCHANG,"Loading");
		_game.SetBindingScenename(EnmGameState.GS_BATTLE_GONGCHANG,"Battle_2");
		_game.SetBindingScenename(EnmGameState.GS_LOAD_TOWER,"Loading");
		_game.SetBindingScenename(EnmGameState.GS_TOWER,"Battle_3");
		_game.SetBindingScenename(EnmGameState.GS_LOAD_PRECHIJI,"Loading");
		_game.SetBindingScenename(EnmGameState.GS_PRECHIJI,"Battle_5");
		_game.SetBindingScenename(EnmGameState.GS_LOAD_CHIJI,"Loading");
		_game.SetBindingScenename(EnmGameState.GS_CHIJI,"Battle_5");
        
    }

    void InitGameStateUI()
    {
        IGameState _game=GameKernel.Get<IGameState>();
        // Battle, tower and pre-room states each get UIFight and UIThreeDManager, and loading
        // states get UILoading. GS_LOGIN and GS_CHIJI get no bound UI here, so these lists create
        // or destroy nothing for them.
        _game.AddBindingUI(EnmGameState.GS_BATTLE_SENLIN,"UIFight");
        _game.AddBindingUI(EnmGameState.GS_BATTLE_SENLIN,"UIThreeDManager");
        _game.AddBindingUI(EnmGameState.GS_BATTLE_GONGCHANG,"UIFight");
        _game.AddBindingUI(EnmGameState.GS_BATTLE_GONGCHANG,"UIThreeDManager");

        _game.AddBindingUI (EnmGameState.GS_MAIN_MENU, "UIMainMenu");

		_game.AddBindingUI(EnmGameState.GS_LOAD_MAIN_MENU,"UILoading");
		_game.AddBindingUI(EnmGameState.GS_LOAD_BATTLE_SENLIN,"UILoading");
		_game.AddBindingUI(EnmGameState.GS_LOAD_BATTLE_GONGCHANG,"UILoading");
		_game.AddBindingUI(EnmGameState.GS_LOAD_TOWER,"UILoading");
		_game.AddBindingUI(EnmGameState.GS_LOAD_PRECHIJI,"UILoading");
		_game.AddBindingUI(EnmGameState.GS_LOAD_CHIJI,"UILoading");
        _game.AddBindingUI(EnmGameState.GS_TOWER,"UIFight");
        _game.AddBindingUI(EnmGameState.GS_TOWER,"UIThreeDManager");
        _game.AddBindingUI(EnmGameState.GS_PRECHIJI,"UIFight");
        _game.AddBindingUI(EnmGameState.GS_PRECHIJI,"UIThreeDManager");
    }


    protected override void DoAwake ()
    {
        base.DoAwake();

        

    }

	/// <summary>
	/// These lists stay empty in this class, so GameKernel orders services only by the container's
	/// own listing of all services.
	/// </summary>
	public override IList<Type> InitializeablesOrder  {
		get {
            return this._initializeablesOrder;
		}
	}

	public override IList<Type> UpdateablesOrder {
		get {
			return _updateablesOrder;
		}
	}
	public override IList<Type> LateUpdateablesOrder {
		get {
			return _lateupdateablesOrder;
		}
	}
}
