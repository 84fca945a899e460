/*
 * Renders one leaderboard row. It marks the viewer's own name and gives the top three places a
 * sprite and a score color.
 */
using UnityEngine;
using XX_cont;
using SocketIO;

public class ScoreElement : MonoBehaviour {

	public UILabel RankingLabel;
	public UISprite rankingSprit;
	public UILabel nameLabel;
	public UILabel scoreLabel;

	private Color scoreDefaultColor;
	private bool scoreColorSaved;

	public void OnScoreChange(Rankinfo rankInfo,bool isSelf)
	{
		// Saves the score label's starting color on first use, so rows that later fall below third
		// can go back to it.
		if (!scoreColorSaved) {
			scoreDefaultColor = scoreLabel.color;
			scoreColorSaved = true;
		}
		transform.localScale = Vector3.one;
		RankingLabel.text = rankInfo.ranking.ToString ();
		nameLabel.text = rankInfo.userName;
		scoreLabel.text = rankInfo.score.ToString ();
		if (isSelf) {
			// The viewer's name is wrapped in an NGUI color tag, replacing the plain name set just
			// above.
			nameLabel.text = "[fccf32]"+rankInfo.userName + "[-]";
		}
		// Places 1 to 3 use sprites named "1", "2" and "3" and also recolor the score. Rows below
		// third restore the score label's original color.
		if (rankInfo.ranking <= 3) {
			rankingSprit.enabled = true;
			rankingSprit.spriteName = rankInfo.ranking.ToString();
			if (rankInfo.ranking == 1) {
				scoreLabel.color = new Color((232/255.0f),(212/255.0f),(82/255.0f));
			}else if(rankInfo.ranking == 2)
			{
				scoreLabel.color = new Color((77/255.0f),(217/255.0f),(243/255.0f));
			}else if(rankInfo.ranking == 3)
			{
				scoreLabel.color = new Color((43/255.0f),(254/255.0f),(88/255.0f));
			}
		}else
		{
			rankingSprit.enabled = false;
			scoreLabel.color = scoreDefaultColor;
		}
	}
}
