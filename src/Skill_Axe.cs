/*
 * Drives an axe strike in two steps. MagicStart pushes it 9 units forward, keeps the collider off
 * and schedules the object to switch off after delayFinish. SetEvent then plays effect 5 further
 * ahead, calls the player's vibration and turns the collider on, so the axe can hit only between
 * SetEvent and the end of the delay.
 */
using UnityEngine;
using System.Collections;

public class Skill_Axe : MonoBehaviour 
{
	Transform				myTransform;
	Cha_Control				script_cha;
	
	public float 			delayFinish = 1.0F;
	
	void Awake()
	{
		myTransform = transform;
		script_cha = GameObject.FindWithTag("Player").GetComponent<Cha_Control> ();
	}
	
	public void MagicStart()
	{
		StartCoroutine( CastOff() );
		myTransform.position += myTransform.forward * 9.0F;
		collider.enabled = false;
	}
	
	public void SetEvent()
	{
		Vector3 _effectPos = myTransform.position;
		_effectPos += myTransform.forward * 18.0F;
		
		script_cha.Vibration( false );
		script_cha.EffectOn( 5, _effectPos );
		
		collider.enabled = true;
	}
	
	IEnumerator CastOff()
	{
		yield return new WaitForSeconds( delayFinish );
		gameObject.SetActive( false );
		collider.enabled = false;
	}
}
