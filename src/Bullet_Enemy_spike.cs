/*
 * Enemy hazard that advances in steps. Every 0.6 seconds Update starts SpikeOn, which plays the
 * second child's particles, swings the object about the point 78.5 units below the origin, and
 * holds spikeOn for 0.4 seconds. While spikeOn is set, the first child is driven toward local y -2
 * and the collider switches on as the child passes -4. Otherwise the child sinks toward -10 and
 * the collider switches off below -5. The impact flag limits each switch to once per phase.
 */
using UnityEngine;
using System.Collections;

public class Bullet_Enemy_spike : MonoBehaviour {

	private Transform myTransform;
	private Transform spike;
	private float delay;
	private Vector3 axis;
	
	private bool spikeOn;
	
	private bool impact;

	void Awake(){
		myTransform = transform;
		spike = myTransform.GetChild(0);
		myTransform.parent = GameObject.FindWithTag("Respawn").transform;
	}

	private float oldPosZ;

	void OnEnable(){
		Vector3 dir = myTransform.forward;
		Vector3 crossDir = Vector3.Cross(myTransform.position + Vector3.up * 78.5f, -myTransform.right);
		if( crossDir.z > 0){
			crossDir.z *= -1;
		}
		myTransform.forward = crossDir;
		// Setting both forward and up, with up pointing away from the centre point, fixes the roll
		// before right is stored as the swing axis.
		myTransform.rotation = Quaternion.LookRotation(crossDir, myTransform.position + Vector3.up * 78.5f);	
		collider.enabled = true;
		
		axis = myTransform.right;
		myTransform.localScale = Vector3.one;
		// A zero delay makes the first Update start a step immediately.
		delay = 0;
		oldPosZ = myTransform.position.z;
	}
			
	public void DisableCollider(){
		collider.enabled = false;
	}
	
	public void Erase(){
		DestroyObj();
	}

	private float speed = 5;

	IEnumerator SpikeOn(){
		spikeOn = true;
		impact = false;
		myTransform.GetChild(1).particleSystem.Play();

		// Step size grows with the rise in z since the previous step. A 2-unit rise gives 7
		// degrees; a drop of 6 gives -1, which is clamped to 1; any rise above 5 is clamped to 10.
		speed = 5 + (myTransform.position.z - oldPosZ);
		speed = Mathf.Clamp(speed, 1, 10);


		myTransform.RotateAround(-Vector3.up * 78.5f, axis, speed);	

		yield return new WaitForSeconds(0.4f);
		spikeOn = false;
		impact = false;
	
		oldPosZ = myTransform.position.z;
		// A step that ends with z below -10 deactivates the object.
		if(oldPosZ < -10) DestroyObj();
	}
	
	public void DestroyObj(){
		gameObject.SetActive(false);
	}
	
	void Update(){
		
		delay -= Time.deltaTime;
		if(delay < 0){
			delay = 0.6f;
			StartCoroutine(SpikeOn());
		}
		
		if(spikeOn){
			spike.localPosition = Vector3.MoveTowards(spike.localPosition, Vector3.up * -2, Time.deltaTime * 50f);

			if(spike.localPosition.y > -4 && !impact){
				collider.enabled = true;
				impact = true;
			}
		}else{
			spike.localPosition = Vector3.MoveTowards(spike.localPosition, Vector3.up * -10, Time.deltaTime * 30f);
			if(spike.localPosition.y < -5 && !impact) {
				collider.enabled = false;
				impact = true;
			}
		}
	}
	
	
}
