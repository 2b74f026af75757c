/*
 * Fills one leaderboard row from rank and score strings. Ranks "1" to "3" show a medal sprite and
 * any other rank shows as text; the own-player flag tints the background. Initialize serves
 * ordinary rows. Initialize_My serves the player's own summary row and also sets the localization
 * key of its caption label. Both only ever activate widgets, so Clear, which hides rank, score and
 * caption but not the background, must run before a row is reused, or an old medal and new rank
 * text can both show.
 */
using UnityEngine;

public class LeaderboardPlayerInfo : MonoBehaviour {
	[SerializeField]
	private UISprite num_UISprite;
	[SerializeField]
	private UILabel num_UILabel;
	[SerializeField]
	private UILabel count_UILabel;
	[SerializeField]
	private UILabel label_UILabel;
	[SerializeField]
	private UISprite bg;
	
	public void Initialize(string num,string count,bool isMine) {
		// Rank is compared as a string, so "01" or " 1" falls through to the text branch.
		if (num == "1") {
			num_UISprite.spriteName = "GoldMedal";
			num_UISprite.gameObject.SetActive(true);
		}
		else if (num == "2") {
			num_UISprite.spriteName = "SilverMedal";
			num_UISprite.gameObject.SetActive(true);
		}
		else if (num == "3") {
			num_UISprite.spriteName = "CopperMedal";
			num_UISprite.gameObject.SetActive(true);
		}
		else {
			num_UILabel.text = num;
			num_UILabel.gameObject.SetActive (true);
		}
		
		count_UILabel.text = count;
		count_UILabel.gameObject.SetActive (true);
		
		if (isMine) {
			// Colour (1, 1, 0.2488) is a yellow tint; other rows are set back to plain white so a
			// reused row loses the highlight.
			bg.color =  new Color(1f,1f,0.2488f,1f);
		}
		else {
			bg.color =  new Color(1f,1f,1f,1f);
		}
		bg.gameObject.SetActive (true);
	}

	public void Initialize_My(string num,string count,bool isMine) {
		// The default key is set before the rank check so that the "--" branch can overwrite it
		// with "Unranked".
		label_UILabel.GetComponent<UILocalize> ().key = "You rank";

		if (num == "1") {
			num_UISprite.spriteName = "GoldMedal";
			num_UISprite.gameObject.SetActive(true);
		}
		else if (num == "2") {
			num_UISprite.spriteName = "SilverMedal";
			num_UISprite.gameObject.SetActive(true);
		}
		else if (num == "3") {
			num_UISprite.spriteName = "CopperMedal";
			num_UISprite.gameObject.SetActive(true);
		}
		else if (num == "--") {
			label_UILabel.GetComponent<UILocalize>().key = "Unranked";
			num_UILabel.text = num;
			num_UILabel.gameObject.SetActive (true);
		}
		else {
			num_UILabel.text = num;
			num_UILabel.gameObject.SetActive (true);
		}

		// Cycling the label's active state re-runs OnEnable on its components, which is how the
		// changed UILocalize key gets applied.
		label_UILabel.gameObject.SetActive (false);
		label_UILabel.gameObject.SetActive (true);

		count_UILabel.text = count;
		count_UILabel.gameObject.SetActive (true);

		if (isMine) {
			bg.color =  new Color(1f,1f,0.2488f,1f);
		}
		else {
			bg.color =  new Color(1f,1f,1f,1f);
		}

		bg.gameObject.SetActive (true);
	}
	
	public void Clear() {
		num_UISprite.gameObject.SetActive (false);
		num_UILabel.gameObject.SetActive (false);
		count_UILabel.gameObject.SetActive(false);
		label_UILabel.gameObject.SetActive (false);
	}
}
