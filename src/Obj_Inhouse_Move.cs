/*
 * Plays an optional clip when a collider enters this object's trigger and another when one leaves,
 * both running at the shared aniSpeed.
 */
using UnityEngine;

public class Obj_Inhouse_Move : MonoBehaviour {

	public string enterAni = string.Empty;
	public string exitAni = string.Empty;
	public float aniSpeed = 0.3f;
	// Use this for initialization

	void Start () {
		// An empty name skips that clip, so an object may set only one of the two.
		if (enterAni != string.Empty) animation[enterAni].speed = aniSpeed;
		if (exitAni != string.Empty) animation[exitAni].speed = aniSpeed;
	}

	void OnTriggerEnter () {
		if (enterAni != string.Empty) animation.Play (enterAni);
	}

	void OnTriggerExit () {
		if (exitAni != string.Empty) animation.Play (exitAni);
	}
}
