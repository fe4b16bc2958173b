/*
 * Scrolls the renderer's main texture offset each frame by aniSpeed per second along x, y or both
 * axes. The offset wraps within one unit unless playTime sets a distance at which to stop. After
 * duration seconds, or once the offset reaches playTime, the object is disabled; with autoDisable
 * off, the offset just stops moving.
 */
using UnityEngine;

public class Ef_ani_UV : MonoBehaviour {

	private Material mymaterial;
	public bool instanceMaterial = true;
	public bool isCross;
	public bool isVertical;

	public float aniSpeed = 1;
	public bool reset;

	
	public bool autoDisable = true;
	
	public bool realTime;
	
	public float playTime;
	public float duration;

	private float dy;
	
	private float curTime;

	
	// Use this for initialization
	void Awake () {
		// renderer.material gives this renderer its own material copy, while sharedMaterial
		// scrolls every renderer that uses the material.
		if(instanceMaterial) mymaterial = renderer.material;
		else mymaterial = renderer.sharedMaterial;
	}
	
	void OnEnable(){
		curTime = 0;

		if(reset) dy = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if(duration > 0){
			curTime += realTime ? RealTime.deltaTime : Time.deltaTime;
			if(curTime > duration){
				if(autoDisable) gameObject.SetActive(false);
				else return;
			}
		}

		if(realTime)dy += aniSpeed * RealTime.deltaTime;
		else dy += aniSpeed * Time.deltaTime;

		if(playTime > 0.1f){

			if( Mathf.Abs(dy) >= playTime ){
				if(autoDisable) gameObject.SetActive(false);
				else return;
			}
		}else{
			// C# % keeps the sign, so dy 1.5 becomes 0.5 and a negative speed wraps into (-1, 0].
			dy = dy % 1;
		}
		Vector2 dytmp;

		if(isCross ){
			dytmp = Vector2.one * dy;
		}
		else if(isVertical) dytmp = new Vector2(0, dy);
		else dytmp = new Vector2(dy, 0);



		mymaterial.mainTextureOffset = dytmp;
	}
}
