/*
 * Runs the loading screen. It shows a random tip, asks IGameState which scene matches the current
 * state, and loads that scene asynchronously with activation held back. The shown percentage rises
 * one point per frame toward the real progress. After loading reaches 0.9 the number climbs to 99,
 * the scene may activate, and the game state moves on from loading.
 */
using UnityEngine;
using System.Collections;
using EVBEZA;
using JALTEVIO.Framework;
using Framework = JALTEVIO.Framework;
public class UILoading : UIComponent<UILoading>{

	public UISprite proLoadingBar;
	public UILabel labProgress;
	public UILabel tipLabel;
	private string[] TipsStrs = new string[]{  "关注公众号可以获得大量免费钻石！","首充可以领取双倍金币，更有强力英雄免费送！","升级道具能更大幅提高游戏胜率，助您取得更好的名次！",
		"参加每日塔防比赛可以赢取大量金币，成就您的亿万富翁梦!","在角色界面解锁新角色可以获得不同的武器进行体验！","参加排位模式可以获得大量钻石和角色碎片奖励！"};

	// Use this for initialization
	void Start () {
		// The int overload of Random.Range leaves out its upper bound, so the index falls between
		// 0 and Length-1.
		tipLabel.text = TipsStrs[Random.Range(0,TipsStrs.Length)];
		LoadGame ();
	}
	
	public void LoadGame(){
		Debug.LogError("LoadGame");
		EnmGameState cur_state = (EnmGameState)(Framework.GameKernel.Get<IGameState>().GetCurGameState());
		EnmGameState loading_state = Framework.GameKernel.Get<IGameState>().GetGameStateByLoading(cur_state);
		Debug.LogError("LoadGame1");
		StartCoroutine(StartLoading(Framework.GameKernel.Get<IGameState>().GetBindingSceneName(loading_state)));
	}
	
	IEnumerator StartLoading(string sceneName){
		Debug.LogError("StartLoading"+sceneName);
		int displayProgress = 0;
		int toProgress = 0;
		AsyncOperation op = Application.LoadLevelAsync(sceneName);
		// With activation off, Unity stops progress at 0.9, which is why the loop below tests for
		// 0.9 and not 1.
		op.allowSceneActivation = false;
		while (op.progress < 0.9f) {
		
			toProgress = (int)(op.progress * 100);
			// The display catches up one point per frame so the bar never jumps. Progress 0.45
			// gives toProgress 45, which takes 45 frames from 0.
			while( displayProgress < toProgress ) {
				Debug.LogError("displayProgress"+displayProgress+"toProgress"+toProgress);
				++displayProgress;
				SetLoadingPercentage( displayProgress );
				yield return new WaitForEndOfFrame();
			}
			yield return new WaitForEndOfFrame();
		}
		Resources.UnloadUnusedAssets ();
		System.GC.Collect ();

		// The shown value stops at 99; 100 is never displayed before activation.
		toProgress = 99;
		while( displayProgress < toProgress ) {
			++displayProgress;
			SetLoadingPercentage( displayProgress );
			yield return new WaitForEndOfFrame();
		}
		op.allowSceneActivation = true;
		Framework.GameKernel.Get<IGameState>().SetGameStateFromLoading();
	}
	
	void SetLoadingPercentage(int DisplayProgress)
	{
		// The percentage becomes a fill between 0 and 1; 57 gives 0.57.
		proLoadingBar.fillAmount = DisplayProgress * 0.01f;
		labProgress.text = "拼命加载中..." + DisplayProgress.ToString() + "%";
	}
}
