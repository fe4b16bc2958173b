/*
 * Moves a house-scene camera each LateUpdate. It eases toward its starting position plus offsets
 * dx (horizontal), dy (height) and dz (depth), plus a zoom term. Drag and button handlers change
 * these offsets within clamps, and FixCam makes dx follow a given transform until it is released.
 * After each unfixed frame, the camera's x picks one of three areas. A change of area updates the
 * UI, the night light colour and the ambient loop. Awake records the origin and finds the player
 * and UI objects by tag.
 */
using UnityEngine;
using EvvafenStd;
public class Camera_Main_House : MonoBehaviour
{
	public Transform uiCam;
	public Light light;
	private AudioClip[] envSfx = new AudioClip[2];

	private Transform myTransform;
	private Transform target;
	private Vector3 originPos, originLookPos, lookPos;
	public float dx;
	private float dx_og, dy_og;
	private float dy;
	private float dz;
	private float camspeed = 4f;
	private float zoomFactor;
	private bool fixCam;
	private Vector3 zoomPos = Vector3.zero;

	private Cha_Control_House script_cha;
	private UI_House script_ui;

	/// <summary>
	/// Area thresholds on x. Below -44 is area 0, below 37 is area 1, and anything else is area 2;
	/// for example, x = 0 gives area 1.
	/// </summary>
	private int[] areaPos = new int[2]{-44, 37};
	private int areaIndex = 1;
	private bool extraCamMove;
	private bool battleReady;

	private bool nightTime;
	private Vector3 plus_lookPos, plus_camPos;
	private int limitX_right = -80;

	void Awake () 
	{
		myTransform = transform;
		target = GameObject.FindWithTag("Player").transform;
		script_cha = target.GetComponent<Cha_Control_House>();
		script_ui = GameObject.FindWithTag("ui").GetComponent<UI_House>();
		ExpandArea();

		originPos = myTransform.position;
		originLookPos = originPos;
		// The look point is the origin moved to z = 0 and lowered by 2, so the camera looks
		// slightly down toward the scene plane.
		originLookPos.z = 0f;
		originLookPos.y += -2f;
		myTransform.position = originPos + Vector3.right * dx;
		lookPos = myTransform.position;

	}
	void Start()
	{
		SetVolume(Crypto.GetPrefsFloat ("volume_sfx", 0.5f));

		if(GameManager.Instance.IsNightTime())
		{
			nightTime = true;
			NightLight();
			envSfx[1] = Resources.Load("soundEf/outDoor_night") as AudioClip;
		}
		else
		{
			envSfx[1] = Resources.Load("soundEf/outDoor_daylight") as AudioClip;
		}
	}
	public void SetVolume(float _vol)
	{
		audio.volume = _vol;
	}
	private System.Collections.IEnumerator TimeFlow()
	{
		originPos.y += 20f;
		lookPos.y += 20f;
		yield return new WaitForSeconds(2f);
		originPos.y -= 20f;
		lookPos.y -= 20f;
	}
	public void ExpandArea()
	{
		// With fewer than 3 knights, dx cannot go left of -40; otherwise it can reach -80.
		if(Singleton<KnightManager>.Instance.GetCount() < 3)
		{
			limitX_right = -40;
		}
		else
		{
			limitX_right = -80;
		}
	}
	public System.Collections.IEnumerator SetExtraCamPos(Transform _target)
	{
		extraCamMove = true;
		// The loop stops when the target becomes inactive or StopExtraCamPos clears the flag. Each
		// frame it puts the target 50 above the camera at x = 0, using the camera's rotation.
		while(_target.gameObject.activeInHierarchy && extraCamMove)
		{
			yield return null;
			Vector3 myPos = myTransform.position;
			myPos.x = 0f;
			myPos.y += 50f;
			_target.position = myPos;
			_target.rotation = myTransform.rotation;
		}
	}
	public void StopExtraCamPos()
	{
		extraCamMove = false;
	}
	public void ResetCam()
	{
		dy = 0f;
		dz = 0f;
		camspeed = 4f;
	}
	public void SetPosX_Focus(float _factor)
	{
		dx = _factor;
		dx_og = dx;
		dz = -1.5f;
	}
	public void SetPosX_Direct(float _factor, bool _moveNow = false)
	{
		dx = _factor;
		dx_og = dx;
		dx = Mathf.Clamp(dx, limitX_right, 108f);
		if(_moveNow)
		{
			plus_lookPos.x = dx;
			plus_camPos.x = dx;
			plus_camPos.y = dy;
			plus_camPos.z = dz;
			myTransform.position = originPos + plus_camPos + zoomPos;
			lookPos = originLookPos + plus_lookPos + zoomPos;
			myTransform.LookAt(lookPos);
		}
	}
	public void SetPosY_Direct(float _factor)
	{
		dy = _factor;
		dy_og = dy;
		dy = Mathf.Clamp(dy, -3f, 5f);
		// Raising the camera pulls it back. dy = 5 gives dz = -2, while dy = -3 gives 1.2, which
		// is clamped to 0.
		dz = dy * -0.4f;
		dz = Mathf.Clamp(dz, -5f, 0f);
	}
	public void SetPosY(float _factorY)
	{
		// Passing 0 rebases dy_og on the current dy, so the following calls offset from where the
		// camera now is.
		if(_factorY == 0f)
		{
			dy_og = dy;
		}
		dy = dy_og + _factorY;
		dy = Mathf.Clamp(dy, -3f, 5f);
		dz = dy * -0.4f;
		dz = Mathf.Clamp(dz, -5f, 0f);
	}
	public void SetPosX(float _factorX)
	{
		if(fixCam) return;

		// The drag amount is subtracted from the base dx_og. Outside battle, dx below -46 snaps to
		// -80; inside battle, dx above -78 snaps to -40. Both snaps also rebase dx_og. For
		// example, dx_og = 0 and a factor of 50 gives -50, which snaps to -80 when not in battle.
		dx = dx_og - _factorX;
		dx = Mathf.Clamp(dx, limitX_right, 108f);
		if(!battleReady)
		{
			if(dx < -46f)
			{
				dx = -80f;
				dx_og = dx;
			}
		}
		else
		{
			if(dx > -78f)
			{
				dx = -40f;
				dx_og = dx;
			}
		}
	}
	public void FixCam(Transform _target, float _height, float _zoomFactor, float _duration, bool _uioff)
	{
		// A non-null target locks the camera onto it at speed 20. Null releases the lock and
		// resets the zoom and look offsets.
		target = _target;
		zoomFactor = _zoomFactor;
		if(target != null)
		{
			fixCam = true;
			if(_height != 0f)
			{
				plus_lookPos.y = _height;
			}
			camspeed = 20f;
		}
		else
		{
			fixCam = false;
			zoomPos = Vector3.zero;
			plus_lookPos = Vector3.zero;
			camspeed = 4f;
		}

		if(_duration > 0f)
		{
			StartCoroutine(FixCamOff(_duration, _uioff));
		}
	}
	private System.Collections.IEnumerator FixCamOff(float _delay, bool _uioff)
	{
		yield return new WaitForSeconds(_delay);
		FixCam(null, 0f, 0f, 0f, false);
	}
	public void StopCam()
	{
		dx = lookPos.x;
	}
	public void AreaMoveDirect()
	{
		// The index comes from the clicked button. Indices other than 0–2 leave dx unchanged.
		int index = UIButton.current.transform.GetComponent<ButtonHelper>().index;
		if(index == 0)
		{
			dx = -80f;
		}
		else if (index == 1)
		{
			dx = 0f;
		}
		else if (index == 2)
		{
			dx = 80f;
		}
		script_cha.MoveDirect(dx);
	}
	public void AreaMoveLeft()
	{
		SetPosX_Direct(dx + 80f, false);
	}
	public void AreaMoveRight()
	{
		SetPosX_Direct(dx - 80f, false);
	}
	private void SetAreaPos(int _index)
	{
		if(_index != areaIndex)
		{
			if(_index == 0)
			{
				battleReady = true;
				dx = -80f;
				dx_og = dx;
			}
			else
			{
				battleReady = false;
			}
			script_ui.SetArea(_index);
			// The product is zero only when the old or the new area is 0, so the battle state is
			// sent to the UI when entering or leaving area 0.
			if(areaIndex * _index == 0)
			{
				script_ui.BattleReady(battleReady, false);
			}

			areaIndex = _index;

			if(nightTime)
			{
				NightLight();
			}
			// Area 1 plays clip 0, and areas 0 and 2 play clip 1.
			audio.clip = envSfx[(areaIndex + 1) % 2];
			audio.Play();
		}
	}
	public void NightLight()
	{
		if(areaIndex == 1)
		{
			light.color = Color.white;
		}
		else if(areaIndex == 0)
		{
			light.color = Color.gray;
		}
		else if(areaIndex == 2)
		{
			light.color = Color.gray;
		}
	}
	public void SetAreaIndex(int _index)
	{
		areaIndex = _index;
	}
	void LateUpdate()
	{
		if(fixCam)
		{
			dx = target.position.x;
			dx_og = dx;
			// Zoom pushes the camera along world forward by the target's z scaled by zoomFactor.
			zoomPos = Vector3.forward * target.position.z * zoomFactor;
		}
		plus_lookPos.x = dx;
		plus_camPos.x = dx;
		plus_camPos.y = dy;
		plus_camPos.z = dz;
		// Lerping by deltaTime × camspeed eases toward the goal. At 60 fps with speed 4, about
		// 6.7% of the remaining distance is covered each frame.
		myTransform.position = Vector3.Lerp(myTransform.position, originPos + plus_camPos + zoomPos, Time.deltaTime * camspeed);
		lookPos = Vector3.Lerp(lookPos, originLookPos + plus_lookPos + zoomPos, Time.deltaTime * camspeed);
		myTransform.LookAt(lookPos);
		if(!fixCam)
		{
			SetAreaPos(GetAreaIndex());
		}
	}
	/// <summary>
	/// Uses dx_og, the intended destination, whereas GetAreaIndex uses the camera's actual x.
	/// </summary>
	public int GetTargetAreaIndex()
	{
		int index = 2;
		for(int i = 0; i < 2; i++)
		{
			if(dx_og < areaPos[i])
			{
				index = i;
				break;
			}
		}
		return index;
	}
	private int GetAreaIndex()
	{
		int index = 2;
		for(int i = 0; i < 2; i++)
		{
			if(myTransform.position.x < areaPos[i])
			{
				index = i;
				break;
			}
		}
		return index;
	}
}
