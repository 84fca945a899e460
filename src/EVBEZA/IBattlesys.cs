/*
 * Battle-side contracts: IBattlesys covers room entry
 * and exit, match start and end, item pickup and building, buffs, hit points, and the tower and
 * Chiji modes. Getter and setter pairs hold the battle name, BattleLunshu, the battle type and the
 * tower score, so a value given to a setter is what the matching getter reports.
 */
using UnityEngine;
using EVBEZA;
using XX_cont;
namespace EVBEZA
{
	public interface IBattlesys
	{

		int getCurRoomId();

		GameObject GetHero();
		
		void OnBattleInit();
		void OnTowerBattleInit();

		void RebornPlayer();
		void OnStartEnterRandomMatch(ulong roomId,int sceneId);
		
		DuowanjiaDataCenter GetPlayerCenter();

		void OnReqPickBattleItem(int itemId,ulong Uid);
		void OnReqPickBattleItem(ulong Uid);
		void OnQuitRoom();


        void OnReqAddBuffInRoom(int buffId, int buffLevel, ulong uid, int curHp);
        void QuitRoom();


		void OnReqBuildBattleItem();

        Vector3 GetRandomPos();

		void ReqMatchEnd();
		void OnReqUpdateHp();


		string GetBattleName();
		int GetBattleLunshu();
		void SetBattleName(string value);
		void SetBattleLunshu(int value);
		/// <summary>
		/// Takes a sub-game id along with the GAMETYPE, but GetBattleType hands back only the
		/// GAMETYPE.
		/// </summary>
		void SetBattleType(GAMETYPE value, int _subGameId);
		GAMETYPE GetBattleType();
		int GetSceneId();

		bool OnPickInfoChange (int id,int ChangeValue);

		void BuildYiliaobao();

		void OnQuitBatle ();
		void MatchBeginSelf();

		void DealwithPveEnd();
		void DealWithZhuoshao(ulong casterId, ulong TarId, PlayerAttribute targo);
		void CheckNeedSendReady();

		//塔防
		void CreateTowerMonster(int id);
		GameObject CreateTowerSolider(int id, Vector3 position);
		void OnTowerEnd(bool result);
		/// <summary>
		/// IfSelfDie defaults to false, so callers that leave it out get the false case.
		/// </summary>
		void OnTowerMonsDie(GameObject dieGo, bool IfSelfDie=false);


		/// <summary>
		/// 逃生舱
		/// </summary>
		void OnStartEnterRankingMatch (ulong roomId,int k_sceneId,int campId);
		int GetCampId ();

		/// <summary>
		/// Returns BattleType, a different enum from the GAMETYPE that GetBattleType returns.
		/// </summary>
		BattleType GetTheBattleType();
		void ClearTowerData ();

		int GetCurtowerScore ();

		void SetCurtowerScore (int score);

		//战神殿
		void OnStartEnterPreChiji (ulong roomId);
		void OnStartEnterChiji (ulong roomId);
		/// <summary>
		/// 机器人创建
		/// </summary>
		void OnChijiPreInit();
		/// <summary>
		/// 正式开始战斗 
		/// </summary>
		void OnChijiInit();
		void dealWithChijiDamage(ulong kill_id,bool ifForg = false);
		void ReqChijiAward(string name);
		void SetSeflDuwuDamage ();

		bool CheckPaiweiAndSameCamp (int kcampId);
	}
}
