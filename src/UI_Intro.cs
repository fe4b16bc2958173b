/*
 * Plays a three-panel intro story and then starts the tutorial stage. Start runs ShowStory, which
 * loads each panel image from Resources, fades it in with a color tween while shrinking it from
 * 1.3x, and shows the matching localized caption for about 2.4 seconds. After the last panel, or
 * when Skip is called, NextScene registers three temporary knights and switches the stage manager
 * to tutorial mode.
 */
using UnityEngine;
using System.Collections;

public class UI_Intro : MonoBehaviour
{
	public Transform bg_black;
	// Use this for initialization
	void Start ()
	{
		StartCoroutine( ShowStory() );
	}
	public void Skip() {
		NextScene ();
	}
	private IEnumerator ShowStory() {
		yield return null;
		UILabel txt_story = bg_black.Find ("txt_story").GetComponent<UILabel>();
		Transform img = bg_black.Find ("img");
		
		for(int i=0;i<3;i++) {
			float duration = 2.0f;
			img.gameObject.SetActive(true);
			img.GetComponent<UITexture>().mainTexture = Resources.Load("story/story"+(i+1)) as Texture;
			img.GetComponent<TweenColor>().tweenFactor = 0.0f;
			img.GetComponent<TweenColor>().to = Color.white;
			img.localScale = Vector3.one * 1.3f;
			img.GetComponent<TweenColor>().PlayForward();
			string txt = "story0_"+i;
			txt_story.text = Localization.Get(txt);
			while (duration > 0) {
				if (img.gameObject.activeInHierarchy) {
					// The Lerp factor is Time.deltaTime, so each frame closes only a fraction of
					// the remaining gap and the scale eases toward 1.
					img.localScale = Vector3.Lerp(img.localScale, Vector3.one, Time.deltaTime);
				}
				duration -= Time.deltaTime;
				yield return null;
			}
			duration = 0.4f;
			while (duration > 0) {
				yield return null;
				duration -= Time.deltaTime;
				img.localScale = Vector3.Lerp (img.localScale, Vector3.one, Time.deltaTime);
			}
		}
		NextScene ();
	}
	private void NextScene() {
		int[] DSKTempKnight = new int[3] {30001001, 30001011, 30001009};
		for (int i = 0; i < 3; i++) {
			EvvafenStd.Singleton<KnightManager>.Instance.SetTempKnightPlayer(i, DSKTempKnight[i]);
		}
		EvvafenStd.Singleton<TalvoLio.StageManager>.Instance.SetStageModeTutorial ();
	}
}
