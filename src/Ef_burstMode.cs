/*
 * Grows the object from zero scale toward 7 on each axis, moving 5 units of vector length per
 * unscaled second, and disables it after about one second.
 */
using UnityEngine;

public class Ef_burstMode : MonoBehaviour {

	private Transform myTransform;
	private float duration;

	void Awake () {
		myTransform = transform;
	}
	
	void OnEnable(){
		duration = 0;
		myTransform.localScale = Vector3.zero;
	}

	void Update () {
		myTransform.localScale = Vector3.MoveTowards(myTransform.localScale, Vector3.one * 7, RealTime.deltaTime * 5);

		if(duration > 1) gameObject.SetActive(false);
		else duration += RealTime.deltaTime;
	}
}
