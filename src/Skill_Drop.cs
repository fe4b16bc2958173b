/*
 * Drops a strike from 30 units above a target point that is projected onto a sphere. SetBullet
 * must come first: it copies the stat, mirrors posZ for enemy bullets and hides the object.
 * MagicStart then picks the target and starts the fall. Update moves the strike down until it
 * lands exactly, then calls the player's ExplodeOn and begins the fade-out.
 */
using UnityEngine;
using System.Collections;

public class Skill_Drop : MonoBehaviour 
{
	Transform				myTransform;
	
	public GameObject		core;
	public ParticleSystem	pt_fire;
	public float 			speed = 3.0f;
	public float 			finishDelay = 2.0f;
	public int				posZ;
	
	bool 					shoot;
	Vector3					targetPos = Vector3.zero;
	Cha_Control				script_cha;
	
	bulletStat				myBulletStat = new bulletStat();
	
	void Awake()
	{
		myTransform = transform;
		script_cha = GameObject.FindWithTag("Player").GetComponent<Cha_Control> ();
	}
	
	public void	MagicStart()
	{
		shoot = true;
		
		// Falls back to a point posZ units along world forward when no target object is found.
		Transform _targetObj = script_cha.GetTargetObj( myBulletStat._chaIndex );
		if (_targetObj != null)
			targetPos = _targetObj.position;
		else
			targetPos = myTransform.position + Vector3.forward * posZ;
		
		// Snaps the point onto a sphere of radius 78.5 centred at (0,-78.5,0). For example, a
		// target at the origin becomes (0,78.5,0), normalizes to (0,1,0), scales to (0,78.5,0) and
		// shifts back to the origin.
		targetPos = Vector3.Normalize( targetPos + Vector3.up * 78.5f ) * 78.5f - Vector3.up * 78.5f;
		
		myTransform.position = targetPos + Vector3.up * 30.0f;
		myTransform.rotation = Quaternion.identity;
		
		if (core != null)
			core.SetActive(true);
		
		if (pt_fire != null)
			pt_fire.Play ();
	}
	
	public void SetBullet( bulletStat _myStat )
	{
		if( _myStat._isEnemyBullet )
		{
			posZ *= -1;
			gameObject.layer = 18;
		}
		
		myBulletStat = _myStat;
		
		gameObject.SetActive( false );
	}
	
	/// <summary>
	/// Hides the core and stops emission first, then waits finishDelay so the particles already
	/// emitted can play out before the object is deactivated.
	/// </summary>
	IEnumerator DestroyObj()
	{
		if (core != null)
			core.SetActive(false);
		
		if (pt_fire != null)
			pt_fire.Stop();
		
		yield return new WaitForSeconds(finishDelay);
		gameObject.SetActive(false);
	}
	
	void Update () 
	{
		if (!shoot)
			return;
		
		myTransform.position = Vector3.MoveTowards (myTransform.position, targetPos, Time.deltaTime * speed );
		
		// MoveTowards lands exactly on the target, so this equality does become true. Clearing
		// shoot stops the explosion from firing again on the next frame.
		if (myTransform.position == targetPos)
		{
			StartCoroutine( script_cha.ExplodeOn( myBulletStat, targetPos ) );
			
			StartCoroutine( DestroyObj() );
			shoot = false;
		}
	}
}
