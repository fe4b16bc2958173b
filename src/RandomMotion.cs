/*
 * Only stores two animation clip names set in the editor; its update methods are empty.
 */
using UnityEngine;

public class RandomMotion : MonoBehaviour {
	
	public string idleMotion;

	public string idleMotion2;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}	
}
