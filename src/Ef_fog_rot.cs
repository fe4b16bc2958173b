/*
 * Spins and scales the object, starting from startScale, at a rate dt that begins at startSpeed
 * and drops by easyFactor per unscaled second. Growth and rotation therefore slow down and then
 * reverse once dt goes negative. With the defaults of 10 and 10, autoDestroy disables the object
 * after 0.9 s, when dt falls below 1; the movePos drift uses scaled time.
 */
using UnityEngine;

public class Ef_fog_rot : MonoBehaviour {
	
	public bool autoDestroy;
	public bool xyScaleOnly;

	private Transform myTransform;
	
	public float startSpeed = 10;
	public Vector3 startScale = new Vector3(0,4,0);
	public float easyFactor = 10;
	public Vector3 movePos = Vector3.zero;
	public int rotationSpeed = 40;

	private float dt = 10;
	
	
	
	void Awake () {
		myTransform = transform;
		dt = startSpeed;
	}
	
	void OnEnable(){
		myTransform.localScale = startScale;
		dt = startSpeed;
	}
	
	void Update () {

		dt -= RealTime.deltaTime * easyFactor;

		if(xyScaleOnly){
			myTransform.localScale += new Vector3(dt, 0,dt)  * RealTime.deltaTime;
		}
		else myTransform.localScale += Vector3.one * dt * RealTime.deltaTime;
		
		myTransform.Rotate(-Vector3.up * RealTime.deltaTime * dt * rotationSpeed);

		myTransform.position += movePos * Time.deltaTime * startSpeed;

		if(autoDestroy && dt < 1) gameObject.SetActive(false);
	}
}
