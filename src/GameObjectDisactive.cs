/*
 * Turns its GameObject off `duration` seconds after each enable; disabling first cancels the
 * pending timer.
 */
using UnityEngine;
using System.Collections; 

public class GameObjectDisactive : MonoBehaviour {
	
	public float duration = 1.0f;
	
	void OnEnable() {
		StartCoroutine(Finish());
	}
	
	private IEnumerator Finish() {
		yield return new WaitForSeconds(duration);
		gameObject.SetActive(false);
	}
	
	void OnDisable() {
		StopAllCoroutines();
	}
}
