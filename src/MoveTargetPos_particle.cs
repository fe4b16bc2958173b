/*
 * Each time the object is enabled it snaps back to its Awake position and moves at speed units per
 * second toward targetPos, with the particle emitter on only for the length of the trip.
 */
using UnityEngine;
using System.Collections;

public class MoveTargetPos_particle : MonoBehaviour {
	public Vector3 targetPos;
	private Vector3 originPos;
	private Transform myTransform;
	public ParticleEmitter myParticle;
	public int speed = 8;

	void Awake()
	{
		myTransform = transform;
		originPos = myTransform.localPosition;
	}
	
	void OnEnable() 
	{
		MoveOn(true);
	}

	public void MoveOn (bool _on) 
	{
		// _on is ignored: every call restarts the forward run.
		StartCoroutine(MoveForward());
	}

	IEnumerator MoveForward() 
	{
			myTransform.localPosition = originPos;
			
			if(myParticle != null)
				myParticle.emit = true; 
		
			yield return null; 

		while(myTransform.localPosition != targetPos)
		{	
			myTransform.localPosition = Vector3.MoveTowards(myTransform.localPosition, targetPos, Time.deltaTime * speed);
			
			yield return null;	
		}	
			
			if(myParticle != null)
					myParticle.emit = false;

			myTransform.localPosition = targetPos;
	}

}
