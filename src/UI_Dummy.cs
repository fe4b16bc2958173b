/*
 * Loads GameManager's next scene in the background, shows its progress on a bar, and activates the
 * scene once loading reaches 0.9; it also shows a midnight or noon icon.
 */
using UnityEngine;
using EvvafenStd;
using TalvoLio;


public class UI_Dummy : MonoBehaviour {

	AsyncOperation async;
	public UIProgressBar gauge_loading;

	void Start () {
		string sceneName = GameManager.Instance.nextSceneName;
		async = Application.LoadLevelAsync(sceneName);
		// Holding activation makes Unity stop progress at 0.9, the point Update waits for.
		async.allowSceneActivation = false;
		if (GameManager.Instance.IsNightTime ()) {
			GameObject.Find ("time").GetComponent<UISprite> ().spriteName = "icon_midnight";
		} else {
			GameObject.Find ("time").GetComponent<UISprite> ().spriteName = "icon_noon";
		}
	}
	void ChangeScene(){
		if (async != null) {
			async.allowSceneActivation = true;
			Debug.Log ("loadingObj_change scene done!");
			GameManager.Instance.LoadSceneFinish ();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (async != null) {
			gauge_loading.value = async.progress;
			// The allowSceneActivation check makes ChangeScene run only once.
			if (async.progress >= 0.9f && !async.allowSceneActivation) {
				ChangeScene ();
			}
		}
	}
}
