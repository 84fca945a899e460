/*
 * Game states run from login and the menus through paired load and play states for each mode.
 * IGameState binds UI names and scene names to states, and raises events on state change, on scene
 * load and on UI load or destroy. GS_NONE is -1, so an unset field defaults to GS_LOAD_MAIN_MENU,
 * which is zero, and not to GS_NONE.
 */
using UnityEngine;
using EVBEZA;

namespace EVBEZA
{
	/// <summary>
	/// 游戏状态
	/// </summary>
	public enum EnmGameState
	{
		/// <summary>
		/// 状态未初始化
		/// </summary>
		GS_NONE = -1,
		/// <summary>
		/// 加载主场景状态等待界面中
		/// </summary>
		GS_LOAD_MAIN_MENU,
		/// <summary>
		/// 等待登陆状态
		/// </summary>
		GS_LOGIN,
		/// <summary>
		/// 登陆游戏大厅状态
		/// </summary>
		GS_MAIN_MENU,
		/// <summary>
		/// 游戏正在加载战前界面
		/// </summary>
		GS_LOAD_BATTLE_SENLIN,
		/// <summary>
		/// 游戏正在加载战前矿场地图
		/// </summary>
		GS_LOAD_BATTLE_GONGCHANG,
		/// <summary>
		/// 战斗状态
		/// </summary>
		GS_BATTLE_GONGCHANG,
		/// <summary>
		/// 战斗状态
		/// </summary>
		GS_BATTLE_SENLIN,

		/// <summary>
		/// 游戏正在加载战前塔防界面
		/// </summary>
		GS_LOAD_TOWER,
		/// <summary>
		/// 战斗状态
		/// </summary>
		GS_TOWER,

		/// <summary>
		/// Members without explicit values count up from GS_LOAD_MAIN_MENU at zero, which makes
		/// this one nine and GS_CHIJI twelve.
		/// </summary>
		GS_LOAD_PRECHIJI,

		GS_PRECHIJI,

		GS_LOAD_CHIJI,

		GS_CHIJI,
	}
	public delegate string GetBindingScenenameDelegate();
	
	public interface IGameState
	{
		EnmGameState GetCurGameState();
		bool IsGameStateNeedAutoCreateHero(EnmGameState _eState);

		event System.Action<EnmGameState,EnmGameState> OnGameStateChanged;

		event System.Action<EnmGameState> OnloadSceneFinish;
		event System.Action<string>EvtLoadUI;

		event System.Action<string>EvtDestroyUI;
		void RemoveBindingUI(EnmGameState eState,string strUIName);
		void AddBindingUI(EnmGameState eState,string strUIName);
		void LoadUI(EnmGameState eStete);

		void AddBindingSceneName(EnmGameState eState,string strSceneName,bool _autoCreateHero);
		string GetBindingSceneName();

		void SetBindingScenename(EnmGameState estate,string strSceneName);
		void SetStateIncludeSceneName(EnmGameState estate,string strSceneName);
		/// <summary>
		/// bloadUI and bDestroyPreUI default to true, and bDestroyImmediately defaults to false.
		/// </summary>
		void SetGameState(EnmGameState eState,bool bloadUI=true,bool bDestroyPreUI=true,bool bDestroyImmediately=false);
		void addDestroyUIName(string s);


		void SetGameStateFromLoading();

		EnmGameState GetGameStateByLoading(EnmGameState LoadGamestate);

		string GetBindingSceneName(EnmGameState state);

		/// <summary>
		/// Takes the same parameters, with the same defaults, as SetGameState.
		/// </summary>
		void SetGameStateToLogin(EnmGameState eState,bool bloadUI=true,bool bDestroyPreUI=true,bool bDestroyImmediately=false);
	}
}
