/*
 * Animates the main texture's tiling scale on one or both axes. The scale grows by aniSpeed per
 * second and drops back by 1 once it passes 1, while the other axis stays at 1. Timing, disabling
 * and the choice of material work the same way as the offset scroller.
 */
using UnityEngine;

public class Ef_ani_UV_tiling : MonoBehaviour {
	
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
		

		if(realTime) dy += aniSpeed * RealTime.deltaTime;
		else dy += aniSpeed * Time.deltaTime;
		
		// Only upward passes are wrapped: 1.02 becomes 0.02, while a negative speed keeps
		// decreasing.
		if(dy > 1) dy--;
		
		if(playTime > 0.1f){

			if( Mathf.Abs(dy) >= playTime ){
				if(autoDisable) gameObject.SetActive(false);
				else return;
			}
		}

		Vector2 dytmp;
		
		if(isCross){
			dytmp = Vector2.one * dy;
		}
		else if(isVertical) dytmp = new Vector2(1, dy);
		else dytmp = new Vector2(dy, 1);
		
		mymaterial.SetTextureScale("_MainTex",dytmp);
	}
}
