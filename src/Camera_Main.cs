/*
 * Main camera that eases toward a position and look point in each LateUpdate and also manages
 * Time.timeScale effects. With no target it follows dxVector plus extraPos. With a target it
 * trails it, and in dramatic mode it places itself relative to targetRoot's facing. ZoomCam sets
 * these modes and the slow-motion state. Hitcam and VibrationCam add shakes that dramatic mode
 * suppresses unless told otherwise. The easing uses RealTime.deltaTime.
 */
using UnityEngine;
using System.Collections;

//카메라는 타겟을 바라보고 있다.

public class Camera_Main : MonoBehaviour
{
	Transform myTransform;
	Transform target;
	private Vector3 extraPos = new Vector3(0, 5, 15);
	private Vector3 targetLookPos;
	private Vector3 plusLookPos;
	private Vector3 lookPos;
	private Vector3 dxVector;
	private float shakeFactor = 0.4f;
	bool timeTune;
	bool timeTuneReverse;
	float camspeed = 1f;
	private Vector3 vibrationPos = Vector3.zero;
	Transform targetRoot;
	bool dramatic;
	float timeReverseFactor = 1f;

	void Awake()
	{
		myTransform = transform;
		targetLookPos = new Vector3(0, 4, 0);
		lookPos = targetLookPos;
	}
	
	public void SetPosX(Vector3 _dxVector)
	{
		dxVector = _dxVector;
	}
	
    public void Hitcam(float _factor)
    {
		if(dramatic)
			return;
		
		// The sign flips on each hit, so x jolts alternately by ±0.4, while y jolts randomly
		// within ±_factor.
		shakeFactor *= -1;
		
		Vector3 dx = new Vector3(shakeFactor, UnityEngine.Random.Range(-_factor, _factor), 0);
		myTransform.position += dx;
		lookPos += dx;
    }

	public void StageFinish()
	{
		timeTune = false;
		timeTuneReverse = false;
		Time.timeScale = 1;
	}
	
	public void VibrationCam(Vector3 _pos, bool _ignoreDramatic)
	{
		if(dramatic && !_ignoreDramatic)
			return;
		
		// A zero offset means no Vibration loop is running; a call during a shake only replaces
		// the amplitude, and the running loop carries on.
		if(vibrationPos == Vector3.zero)
		{
			vibrationPos = _pos;
			StartCoroutine(Vibration());
		}
		else
		{
			vibrationPos = _pos;
		}
	}
	
    IEnumerator Vibration()
    {
        while(Mathf.Abs(vibrationPos.y) > 0.01f)
		{
			yield return new WaitForSeconds(0.07f);
			
			// Every 0.07 s the offset flips and shrinks to 60%, so a y of 1 falls under 0.01 after
			// 10 steps.
			vibrationPos *= -0.6f;
		}
	  vibrationPos = Vector3.zero;
    }
	
	public void ResetVibration()
	{
		vibrationPos = Vector3.zero;
	}
	
	public void SetCamDirect(Vector3 _camPos, Vector3 _lookPos)
	{
		myTransform.position = _camPos;
		lookPos = _lookPos;
		myTransform.LookAt(lookPos);
	}
		
	public void ZoomCam(bool _dramatic, Vector3 _pos, Vector3 _lookPos, Transform _target, Transform _targetRoot, float _camspeed, float _timeScale)
	{
		dramatic = _dramatic;
		extraPos = _pos;
		camspeed = _camspeed;
		targetLookPos = _lookPos;
		target = _target;
		
		if(_target)
		{
			target = _target;
			plusLookPos = _lookPos;
			targetRoot = _targetRoot;
		}
		
		// A scale below 1 starts slow motion that ramps back to 1. A scale above 1 starts at
		// normal speed, eases down to 0.2 at a rate of _timeScale - 1 per real second, and then
		// ramps back up.
		if(_timeScale < 1)
		{
			Time.timeScale = _timeScale;
			timeTune = true;
			timeTuneReverse = false;
		}
		else if(_timeScale > 1)
		{
			timeReverseFactor = _timeScale - 1f;
			Time.timeScale = 1f;
			timeTuneReverse = true;
			timeTune = false;
		}
		else
		{
			Time.timeScale = 1;
			timeTuneReverse = false;
			timeTune = false;
		}
	}
	
	public void ResetTimeScale()
	{
		Time.timeScale = 1;
		timeTuneReverse = false;
		timeTune = false;
	}
	
	public void TimeTune(float _factor)
	{
		Time.timeScale = _factor;
		timeTune = true;
	}
	
	void LateUpdate()
    {
		if(timeTune)
		{
			// Scaled deltaTime drives the ramp, so recovery is slower the lower the scale.
			Time.timeScale += Time.deltaTime *2f;
			if(Time.timeScale >= 1)
			{
				Time.timeScale = 1;
				timeTune = false;
			}
		}
		else if(timeTuneReverse)
		{
			//Time.deltaTime → RealTime.deltaTime으로 바꾸면 timeScale에 영향 받지 않음
			Time.timeScale = Mathf.MoveTowards(Time.timeScale, 0.2f, RealTime.deltaTime*timeReverseFactor);
			if(Time.timeScale <= 0.2f)
			{
				timeTuneReverse = false;
				// Hands over to the ramp back up to 1.
				timeTune = true;
			}
		}
		
		if(target == null)
		{
			myTransform.position = Vector3.Lerp(myTransform.position, (dxVector) + extraPos, RealTime.deltaTime * camspeed) + vibrationPos;
		}
		else if(!dramatic)
		{
			myTransform.position = Vector3.Lerp(myTransform.position, target.position + extraPos, RealTime.deltaTime * camspeed);
			targetLookPos = target.position + plusLookPos;
		}
		else
		{
			// Dramatic framing drops any sideways offset.
			dxVector = Vector3.zero;
			Vector3 notYAxis = target.position;
			notYAxis.y = 0;
			targetLookPos = target.position + Vector3.up * plusLookPos.y + targetRoot.forward * plusLookPos.z + targetRoot.right * plusLookPos.x;
			myTransform.position = Vector3.Lerp(myTransform.position, notYAxis + Vector3.up*extraPos.y + targetRoot.forward*extraPos.z + targetRoot.right * extraPos.x, RealTime.deltaTime * camspeed);
			vibrationPos *= 0.7f;
		}
		// The y of dxVector is removed so the sideways offset does not tilt the look point.
		dxVector.y = 0;
		// vibrationPos is added after the lerp, so the shake applies at full size in each frame.
		lookPos = Vector3.Lerp(lookPos, targetLookPos + dxVector, RealTime.deltaTime*camspeed) + vibrationPos;
		myTransform.LookAt(lookPos);
	}
}
