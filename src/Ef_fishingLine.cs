/*
 * Draws a two-point line from this object straight down 3 world units, refreshed every frame so
 * the line follows the object.
 */
using UnityEngine;

public class Ef_fishingLine : MonoBehaviour {

	private Transform myTransform;
	private LineRenderer myLineRender;
	private Vector3 targetPos;

	void Awake () {
		myTransform = transform;
		myLineRender = GetComponent<LineRenderer>();
	}
	
	// Update is called once per frame
	void Update () {

		Vector3 originPos = myTransform.position;

		targetPos = originPos;

		targetPos.y = originPos.y - 3;

		myLineRender.SetPosition(0, originPos);
		myLineRender.SetPosition(1, targetPos);
	}
}
