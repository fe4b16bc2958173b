/*
 * Moves a bullet along an arc around the fixed point (0,-78.5,0), turning about a horizontal axis
 * perpendicular to its starting forward direction. MagicStart lifts the bullet, offsets it along
 * the arc by startPosZ degrees and fires it, optionally after startDelay. Update then advances it
 * until the travelled amount reaches range, and after that it is parked and switched off.
 */
using UnityEngine;
using System.Collections;

public class Skill_Bullet : MonoBehaviour 
{
	Transform					myTransform;
	
	public float 				speed = 40.0f;
	public float				duration = 1.0F;
	
	/// <summary>
	/// Measured in the same units as the RotateAround angle. At speed 40, a range of 50 takes 1.25
	/// seconds.
	/// </summary>
	int							range = 50;
	float				 		cur_range;
	public float 				startDelay;
	
	bool						fire;
	
	public int 					startPosZ;
	public int					startPosY = 2;
	public bool					plant;
	public int					startRotationZ;
	
	Vector3				 		axis = Vector3.right;
	
	void Awake()
	{
		myTransform = transform;
		
		if (plant)
		{
			myTransform.parent = GameObject.FindWithTag ("Respawn").transform;
		}
	}
		
	public void MagicStart()
	{
		cur_range = 0;
		
		myTransform.position += myTransform.up * startPosY;
		
		// The axis is stored before startRotationZ may overwrite the rotation, so changing the
		// rotation later alters only the bullet's facing, not its path.
		axis = Vector3.Cross (Vector3.up, myTransform.forward) ;
		myTransform.RotateAround (-Vector3.up * 78.5f, axis, startPosZ);
		
		if (startDelay>0)
			StartCoroutine(DelayStart( startDelay ));
		else
			fire = true;
		
		if (startRotationZ>0)
		{
			myTransform.rotation = Quaternion.Euler( 0, 0, startRotationZ );
		}
	}
	
	IEnumerator DelayStart( float _delay )
	{
		fire = false;
		yield return new WaitForSeconds( _delay );
		fire = true;
	}
	
	void DestroyObj()
	{
		myTransform.position = Vector3.up * 60.0F;
		gameObject.SetActive( false );
		fire = false;
	}
	
	void Update () 
	{
		if (!fire)
			return;
		
		// cur_range grows even when speed is not positive, but the bullet moves only while speed
		// is positive.
		if (cur_range < range)
		{
			float _distance = Time.deltaTime * speed;
			cur_range += _distance;
			
			// axisMove
			if (speed > 0)
			{
				myTransform.RotateAround (-Vector3.up * 78.5f, axis, _distance);
			}
		}
		else
		{
			DestroyObj();
		}
	}
}
