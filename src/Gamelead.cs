/*
 * Bootstraps a scene on Awake: it loads the UI for the inspector-set mstate, starts background
 * music, then runs the battle setup that matches that state.
 */
using UnityEngine;

using EVBEZA;
using JALTEVIO.Framework;

public class Gamelead : MonoBehaviour
{
    public EnmGameState mstate;

    void Awake()
    {

        GameKernel.Get<IGameState>().LoadUI(mstate);
        AudioSystem.Instance.PlayBgm();

        // For both battle maps, the current game state rather than mstate chooses chiji, pre-chiji
        // or normal battle init; other states get no battle init.
        switch (mstate)
        {
            case EnmGameState.GS_BATTLE_GONGCHANG:
            case EnmGameState.GS_BATTLE_SENLIN:
                if (GameKernel.Get<IGameState>().GetCurGameState() == EnmGameState.GS_CHIJI)
                {
                    GameKernel.Get<IBattlesys>().OnChijiInit();
                }
                else if (GameKernel.Get<IGameState>().GetCurGameState() == EnmGameState.GS_PRECHIJI)
                {
                    GameKernel.Get<IBattlesys>().OnChijiPreInit();
                }
                else
                {
                    GameKernel.Get<IBattlesys>().OnBattleInit();
                }
                break;
            case EnmGameState.GS_TOWER:
                GameKernel.Get<IBattlesys>().OnTowerBattleInit();
                break;
        }
    }

    void Update()
    {

    }

}
