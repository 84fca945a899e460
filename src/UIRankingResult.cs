/*
 * Shows the end-of-match ranking for two camps. The local player's camp always fills
 * LabelCamp1Score and Camp1Elements, and the other camp fills the Camp2 side. Within the player's
 * own camp, the local player's entry is swapped into slot 0. OnBacktoHall leaves the room, and
 * Share starts a share through SdkManager.
 */
using UnityEngine;
using XX_cont;
using JALTEVIO.Framework;
using EVBEZA;

public class UIRankingResult : UIComponent<UIRankingResult>
{
    public UILabel LabelCamp1Score;
    public UILabel LabelCamp2Score;
    public RankingResultElement[] Camp1Elements;
    public RankingResultElement[] Camp2Elements;
    public UISprite resultSprite;

    public void RefreshUI(CsNOTIFY_RANKING_GAME_OVER info)
    {
        // Removes any UIZhezhao screen still open before the results appear.
        if (UIZhezhao.HasInstance)
        {
            UISystem.Instance.DestroyTheUIByName("UIZhezhao");
        }

        //判断我是1阵营还是2阵营
        ulong uid = GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
        int Index = 0;

        // Both branches index result lists 0 to 4 directly, so each list and Camp1Elements need at
        // least five entries.
        if (GameKernel.Get<IBattlesys>().GetCampId() == 1)
        {
            // The sprite changes only when the player's camp scored lower; a tie or a win keeps
            // the prefab's sprite.
            if (info.camp1_score < info.camp2_score)
            {
                resultSprite.spriteName = "shibai";
            }

            LabelCamp1Score.text = info.camp1_score.ToString();
            LabelCamp2Score.text = info.camp2_score.ToString();

            // Walks entries 4 down to 1. If the local uid is at entry 3, slot 0 gets entry 3 and
            // slots 4, 2 and 1 get their own entries.
            for (int i = 4; i >= 1; i--)
            {
                if (info.camp1_result_list[i].uid == uid)
                {
                    Camp1Elements[0].RefreshUI(info.camp1_result_list[i]);
                    Index = i;
                }
                else
                {
                    Camp1Elements[i].RefreshUI(info.camp1_result_list[i]);
                }
            }
            // Entry 0 goes into the slot the player vacated, completing the swap; if the player
            // was not found in 1 to 4, Index stays 0 and slot 0 shows entry 0.
            Camp1Elements[Index].RefreshUI(info.camp1_result_list[0]);

            for (int i = 0; i < Camp2Elements.Length; i++)
            {
                Camp2Elements[i].RefreshUI(info.camp2_result_list[i]);
            }

        }
        else
        {
            if (info.camp1_score > info.camp2_score)
            {
                resultSprite.spriteName = "shibai";
            }

            // Scores are swapped so the player's camp 2 score sits on the Camp1 label.
            LabelCamp2Score.text = info.camp1_score.ToString();
            LabelCamp1Score.text = info.camp2_score.ToString();

            // The bound is Camp1Elements.Length but Camp2Elements and camp1_result_list are
            // indexed, so both need at least that many entries.
            for (int i = 0; i < Camp1Elements.Length; i++)
            {
                Camp2Elements[i].RefreshUI(info.camp1_result_list[i]);
            }
            for (int i = 4; i >= 1; i--)
            {
                if (info.camp2_result_list[i].uid == uid)
                {
                    Camp1Elements[0].RefreshUI(info.camp2_result_list[i]);
                    Index = i;
                }
                else
                {
                    Camp1Elements[i].RefreshUI(info.camp2_result_list[i]);
                }
            }
            Camp1Elements[Index].RefreshUI(info.camp2_result_list[0]);
        }

    }

    public void OnBacktoHall()
    {
        GameKernel.Get<IBattlesys>().QuitRoom();
    }

    public void Share()
    {
        SdkManager.Instance.StartShareWx("https://www.taptap.com/app/62314", "枪手大作战", "群雄逐鹿，挑战枪手大作战！");
    }

}
