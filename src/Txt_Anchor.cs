using UnityEngine;

public class Txt_Anchor : MonoBehaviour {

	public TextMesh target;
	public float dx = 0.4f;

	// Use this for initialization
	void Start ()
	{
		Bounds targetBounds = target.renderer.bounds;

		transform.position = new Vector3(
			targetBounds.min.x - dx, targetBounds.center.y, targetBounds.center.z);
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
