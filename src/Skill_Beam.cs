/*
 * Runs a beam for 1.5 seconds. MagicStart raises it and starts a collider toggle every 0.1
 * seconds. Update grows the beam toward 1.1 scale while time remains, then collapses its width and
 * height.
 */
using UnityEngine;

public class Skill_Beam : MonoBehaviour 
{
	bool					shootOn;
	float					duration;
	Transform				myTransform;
	Collider				mycollider;
	
	void Awake()
	{
		myTransform = transform;
		mycollider = collider;
	}
	public void	MagicStart()
	{
		duration = 1.5F;
		
		myTransform.localScale = Vector3.one;
		myTransform.position += Vector3.up * 2.0F;
		shootOn = true;
		
		InvokeRepeating( "RepeatDamage" , 0.1f, 0.1f );
	}
	
	void RepeatDamage()
	{
		// Switching the collider off and on again makes the physics engine report overlapping
		// objects as new contacts on each tick.
		mycollider.enabled = false;
		mycollider.enabled = true;
	}
	
	void Update()
	{
		if (!shootOn) return;
		
		if (duration < 0 )
		{
			// Lerping toward (0,0,1) shrinks x and y while z stays near 1. At 60 fps, x falls from
			// 1.1 to below 0.1 in roughly 28 frames, about 0.47 seconds.
			myTransform.localScale = Vector3.Lerp(myTransform.localScale, Vector3.forward, Time.deltaTime * 5);
			if (myTransform.localScale.x < 0.1F)
			{
				gameObject.SetActive (false);
				shootOn=false;
				
				CancelInvoke( "RepeatDamage" );
				mycollider.enabled = false;
			}
		}
		else
		{
			myTransform.localScale = Vector3.Lerp(myTransform.localScale, Vector3.one * 1.1F, Time.deltaTime * 5);
			
			duration -= Time.deltaTime;
		}
	}
}
