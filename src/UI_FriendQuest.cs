/*
 * Shows the selected friend's nickname, levels and knight attack with a captured portrait, and
 * starts a friend-mode stage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TalvoLio;
using EvvafenStd;
using GameAsset;

public class UI_FriendQuest : MonoBehaviour {


	// Use this for initialization
	void Start () {
		Transform myTransform = transform;
		BaseFriendData data = FriendManager.Instance.GetSelectFriendData ();
		// Without a selected friend, the labels keep their prefab text.
		if (data != null) {
			myTransform.GetChild (0).GetComponent<UILabel> ().text = data.strNickName;
			myTransform.GetChild (0).GetChild (0).GetComponent<UILabel> ().text = data.guildLevel.ToString ();
			myTransform.GetChild (1).GetChild (0).GetComponent<UILabel> ().text = data.knightLevel.ToString ();
			
			KnightPlayer knightPlayer = FriendManager.Instance.GetSelectFriendPlayer ();
			if (knightPlayer != null) {
				myTransform.GetChild (2).GetComponent<UILabel> ().text = knightPlayer.attackUI.ToString ();
				GameObject.FindWithTag ("render").GetComponent<RenderKnightImage> ().CaptureKnightImage (knightPlayer, false);
				// The capture is requested first; SetPortrait then waits two frames before loading
				// the texture by the capture's name.
				StartCoroutine (SetPortrait (knightPlayer.GetCaptureImgName ()));
			}
			myTransform.GetChild (3).GetComponent<UILabel> ().text = Localization.Get ("helpMe");
		}
	}
	IEnumerator SetPortrait(string _imgName){
		yield return null;
		yield return null;
		StartCoroutine (GameManager.Instance.LoadPortraitTex (_imgName, transform.GetChild (1)));
	}
	#region AnimationEvent
	void OnStartUI() {
	}
	void OnCloseUI() {
		// Closing tells the house player controller to end the friend meeting.
		GameObject.FindWithTag ("Player").GetComponent<Cha_Control_House> ().MeetFriendOff ();
	}
	#endregion
	public void StageStart(){
		// A value of zero or less for param 10 blocks the start with a toast.
		if (GuildManager.Instance.GetParam (10) <= 0) {
			string desc = Localization.Get ("errorMsg_102");
			GameManager.Instance.CommonPopup (GameManager.eCommonPopupType.TOAST, desc);
			return;
		}
		// Looks up the DISPATCH stage for argument 1 and runs it in FRIEND mode.
		AssetStageData sData = AssetManager.Instance.StageList.FindStage (STAGE_MODE.DISPATCH, 1);
		StageManager.Instance.SetStageMode(STAGE_MODE.FRIEND, sData);
	}
}
