/*
 * Fills one row of a match result list from a RoomResultInfo. Each stat becomes label text, the
 * ranking chooses the sprite by name, and ranks 1 to 3 also recolor the score. When isSelf is set,
 * the name is wrapped again in an NGUI color tag.
 */
using UnityEngine;

public class ScoreResultElement : MonoBehaviour
{
    public UILabel nameLabel;
    public UILabel killLabel;
    public UILabel helpLabel;
    public UILabel dieLabel;
    public UILabel scoreLabel;
    public UILabel rankingLabel;
    public UISprite rangkingSprit;

    // Use this for initialization
    public void InitScoreResult(RoomResultInfo resultInfo,bool isSelf)
    {
        // Only the name is guarded here; the self branch below joins userName, which is safe when it is null.
        if (resultInfo.userName != null)
        {
                   
            nameLabel.text = resultInfo.userName.ToString();
        }
        killLabel.text = resultInfo.killNum.ToString();
        helpLabel.text = resultInfo.helpKillNum.ToString();
        dieLabel.text = resultInfo.dieNum.ToString();
        scoreLabel.text = resultInfo.score.ToString();
        rankingLabel.text = resultInfo.ranking.ToString(); 
        // The sprite name is the ranking number as text, so a rank of 5 expects a sprite named
        // "5". The branches below set the same names for ranks 1 to 3 and add only the score
        // color.
        rangkingSprit.spriteName = resultInfo.ranking.ToString();
        if(resultInfo.ranking == 1)
        {
            rangkingSprit.spriteName = "1";
            // Channels are written as 0–255 values over 255 because Unity's Color takes floats
            // from 0 to 1; for example, 225/255 is about 0.88.
            scoreLabel.color = new Color(225f / 255f, 218f / 255f, 6f / 255f, 1f);
        }
        else if (resultInfo.ranking == 2)
        {
            rangkingSprit.spriteName = "2";
            scoreLabel.color = new Color(40f / 255f, 233f / 255f, 254f / 255f, 1f);
        }
        else if (resultInfo.ranking == 3)
        {
            rangkingSprit.spriteName = "3";
            scoreLabel.color = new Color(15f / 255f, 201f/ 255f, 7f / 255f, 1f);
        }
        // Runs after the plain name assignment and replaces it, so the local player's row always
        // ends up tagged. NGUI reads [-] as the end of the color.
        if (isSelf == true)
        {
         
             nameLabel.text = "[fccf32]" + resultInfo.userName +  "[-]";       
        }
    }
}
