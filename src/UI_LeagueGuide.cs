/*
 * At Start, fills the first child with ten rows cloned from bt_league, one per league, stacked by
 * GameManager's vertical layout helper. Each row is labelled with a score band, a badge, a
 * localized name and numeric values.
 */
using UnityEngine;

public class UI_LeagueGuide : MonoBehaviour {
	public GameObject bt_league;

	void Start()
	{
		GameObject grid_league = transform.GetChild(0).gameObject;
		for(int i=0; i<10; i++)
		{
			Transform cop = NGUITools.AddChild(grid_league, bt_league).transform;
			cop.localPosition = GameManager.Instance.SetIconArrayPosY(10, i, -90);
			
			// The last row has no upper bound, so it reads "1800 +"; row 2, for example, reads 400
			// then 600.
			if(i==9) {
				cop.GetChild(0).GetComponent<UILabel>().text = (i*200) + " +";
			} else {
				cop.GetChild(0).GetComponent<UILabel>().text = (i*200) + "      \n - " + ((i+1)*200);
			}
			cop.GetChild(1).GetComponent<UISprite>().spriteName = "icon_badge2_" + (i+1);
			cop.GetChild(2).GetComponent<UILabel>().text = Localization.Get("league_" + (i+1));
			cop.GetChild(3).GetComponent<UILabel>().text = 10.ToString();
			cop.GetChild(4).GetComponent<UILabel>().text = (1000*(i+1)).ToString();
			cop.GetChild(5).GetComponent<UILabel>().text = (5*(i+1)).ToString();
		}
	}



	
}
