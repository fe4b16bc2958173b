/*
 * One-shot enemy spike. On enable the child spike is reset to local y -10, given a random yaw, and
 * raised at 40 units per second with the collider on until it reaches -2. It is held there for
 * duration seconds, then the collider is switched off and the spike lowered to -10 before the
 * object deactivates. Erase instead cuts the collider and shrinks the whole object.
 */
using UnityEngine;
using System.Collections;

public class Bullet_Enemy_spike_simple : MonoBehaviour {

	private Transform myTransform;
	private Transform spike;
	public float duration = 1;

	void Awake(){
		myTransform = transform;
		spike = myTransform.GetChild(0);
		myTransform.parent = GameObject.FindWithTag("Respawn").transform;

	}

	void OnEnable(){
	
		myTransform.localScale = Vector3.one;
		spike.localPosition = Vector3.up * -10;
		StartCoroutine(SpikeOn());
	}

	IEnumerator SpikeOn(){
		collider.enabled = true;

		spike.localRotation = Quaternion.Euler(0, Random.Range(0, 360), 0);

		// Rising 8 units at 40 per second takes about 0.2 seconds, and the last frame can
		// overshoot -2 slightly.
		while(spike.localPosition.y < -2f){
			spike.localPosition +=  Vector3.up * Time.deltaTime * 40;
			yield return null;
		}

		yield return new WaitForSeconds(duration);

		collider.enabled = false;


		while(spike.localPosition.y > -10f){
			spike.localPosition -=  Vector3.up * Time.deltaTime * 40;
			yield return null;
		}
		DestroyObj();
		
	}

	public void DisableCollider(){
		collider.enabled = false;
	}
	
	public void Erase(){
		collider.enabled = false;
		StartCoroutine(EraseStart());
	}
	
	IEnumerator EraseStart(){
		while (myTransform.localScale.x > 0) {
			yield return null;
			myTransform.localScale -= Vector3.one * Time.deltaTime * 3;
		}
		DestroyObj();
	}
	
	public void DestroyObj(){
		gameObject.SetActive(false);
	}


}
