/*
 * Steers the lead character on foot by dragging. A press starts a drag unless it hits the UI,
 * closes an open UI, happens while the game is paused, or Cha_Control refuses it. While dragging,
 * the horizontal offset times the sensitivity is added to the character's start X and clamped to
 * ±sideLimit. A release within 0.1 seconds of the press triggers the next ultimate skill. Update
 * also counts down to repeated retargeting.
 */
using UnityEngine;
using EvvafenStd;

public class Input_Explore : MonoBehaviour 
{

	Cha_Control script_cha;



	bool keydown=false;

	Vector2 inputPos_s,inputPos;

	Vector3 dragStartPos;
	Vector3 dragPos=Vector3.zero;

	float controlSensitivity=0.06f;

	float mainAllyPosX;

	Camera uiCamera;

	//-------------------------------------------
	float delay_key=1f;

	int sideLimit=9;

	float delay_retarget=3f;

	//================================================

	void Awake () 
	{
		script_cha=GetComponent<Cha_Control>();
		// Presses are raycast through the first child camera of the pack_ui object to detect
		// touches on the UI.
		uiCamera=GameObject.FindWithTag("pack_ui").transform.GetChild(0).camera;
	}


	// Use this for initialization
	

	void Start () 
	{
		float _value=Crypto.GetPrefsFloat("controlSensitivity",0.5f);
		SetControlSensitivity(_value);
	}



	public void SetSideLimit(int _value)
	{
		sideLimit=_value;
	}

	void SetControlSensitivity(float _value)
	{
		// A saved 0.5 on a 1080-pixel screen gives (0.5+0.5)/1080*40, about 0.037 units per pixel.
		controlSensitivity=(_value+0.5f)/Screen.width*40f;
		Debug.Log("controlSensitivity = "+_value+"  :   "+controlSensitivity);
	}

	public void ControlStop()
	{
		// Only this component is removed, which ends the drag control.
		Destroy(this);
		
	}


	void ActionControl()
	{
		bool _action;

		
		if (Input.GetMouseButton(0))
		{
			_action=true;
		}
		else
		{
			_action=false;
		}
		
		if(_action)
		{
			if(!keydown)
			{
				Ray _ray=uiCamera.ScreenPointToRay(Input.mousePosition);
				RaycastHit _hit;
				if (Physics.Raycast(_ray, out _hit, 10f))
				{
					return;
				}
				
				// Closing a UI panel uses up the press.
				if(Singleton<UI_Control>.Instance.CloseLastUI())
				{
					return;
				}
				
				inputPos_s=Input.mousePosition;
				inputPos=inputPos_s;
				
				if(Time.timeScale==0f){return;}
				
				
				if(!script_cha.SetInput_Explore(true))
				{
					return;
				}
				
				keydown=true;
				dragStartPos=script_cha.GetMainChaPos();
				
				delay_key=0f;
			}
			else
			{
				inputPos=Input.mousePosition;
				
				dragPos.x=(inputPos.x-inputPos_s.x)*controlSensitivity;
				dragPos.y=(inputPos.y-inputPos_s.y)*controlSensitivity;
				
				
				delay_key+=Time.deltaTime;
				
				
				
				mainAllyPosX=dragPos.x+dragStartPos.x;
				
				
				// At the edge, the drag origin moves to the edge and to the current finger, so a
				// reverse drag moves away at once. With a limit of 9, a start of 5 and an offset
				// of 6, X is held at 9.
				if(mainAllyPosX>sideLimit)
				{
					mainAllyPosX=sideLimit;
					dragStartPos.x=sideLimit;
					inputPos_s.x=inputPos.x;
				}
				else if(mainAllyPosX<-sideLimit)
				{
					mainAllyPosX=-sideLimit;
					dragStartPos.x=-sideLimit;
					inputPos_s.x=inputPos.x;
				}
				
				
				script_cha.SetMainAllyPosX(mainAllyPosX);
			}
		}
		else
		{
			if(keydown)
			{
				keydown=false;
				
				script_cha.SetInput_Explore(false);
				
				// delay_key is reset to 0 on the press, so only a short tap reaches this.
				if(delay_key<0.1f)
				{
					script_cha.SetMainAllyPosX(mainAllyPosX);
					script_cha.UltimateSkillNext();
				}
			}
		}
		
	}


	public void SetDelay(int _value)
	{
		delay_retarget=_value;
	}


	void Update () 
	{
		ActionControl();


		// The first retarget comes after 3 seconds, or after SetDelay's value, and then about
		// every 0.1 seconds.
		if(delay_retarget<0)
		{
			delay_retarget=0.1f;

			script_cha.ReTargetting();
		}
		else
		{
			delay_retarget-=Time.deltaTime;
		}
	}
}
