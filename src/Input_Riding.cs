/*
 * Steers the lead character by dragging while riding. Start spawns the ride from Resources, sets
 * the ride's shadow material, mounts the character on the ride's returned node, marks it and starts a
 * jump. Dragging follows the same clamped formula as on foot, but it is triggered by any key,
 * tests the UI within 30 units, still drags after closing a UI, and sends the X position every
 * frame.
 */
using UnityEngine;
using EvvafenStd;

public class Input_Riding : MonoBehaviour 
{

	RidePet script_ridePet;


	Cha_Control script_cha;



	bool keydown=false;

	Vector2 inputPos_s,inputPos;

	Vector3 dragStartPos;
	Vector3 dragPos=Vector3.zero;

	float controlSensitivity=0.06f;

	float mainAllyPosX;

	Camera uiCamera;

	int sideLimit=9;
	//================================================

	void Awake () 
	{
		script_cha=GetComponent<Cha_Control>();
		uiCamera=GameObject.FindWithTag("pack_ui").transform.GetChild(0).camera;
	}

	// Use this for initialization
	void Start () 
	{
		float _value=Crypto.GetPrefsFloat("controlSensitivity",0.5f);
		SetControlSensitivity(_value);



		// The dino_ride prefab must exist in Resources; cloning its transform returns the new
		// instance's Transform.
		Transform riding=(Transform)Instantiate((Resources.Load("dino_ride") as GameObject).transform);
		script_ridePet=riding.GetComponent<RidePet>();

		// The shadow is the ride's child 1, given the character's shadow material.
		Transform riding_shadow=riding.GetChild(1);
		riding_shadow.renderer.sharedMaterial=script_cha.shadowMaterial;

		// The transform returned by RideOn is handed to RideTarget along with the ride.
		Transform riderNode=riding.GetComponent<RidePet>().RideOn();
		script_cha.RideTarget(riding,riderNode);

		script_cha.MarkOn(true);

		script_ridePet.Jump();
	}


	public void ControlStop()
	{
		Destroy(this);
	}

	void SetControlSensitivity(float _value)
	{
		controlSensitivity=(_value+0.5f)/Screen.width*40f;
		Debug.Log("controlSensitivity = "+_value+"  :   "+controlSensitivity);
	}


	void ActionControl()
	{
		bool _action;
		
		// Input.anyKey counts held keys and mouse buttons.
		if (Input.anyKey)
		{
			_action=true;
		}
		else
		{
			_action=false;
		}
		
		//==========================================
		
		if(_action)
		{
			if(!keydown)
			{
				Ray _ray=uiCamera.ScreenPointToRay(Input.mousePosition);
				RaycastHit _hit;
				if (Physics.Raycast(_ray, out _hit, 30f))
				{
					return;
				}
				
				// The result is ignored, so a press that closes a UI still starts a drag.
				Singleton<UI_Control>.Instance.CloseLastUI();
				
				
				
				
				
				inputPos_s=Input.mousePosition;
				inputPos=inputPos_s;
				
				if(Time.timeScale==0f){return;}
				
				keydown=true;
				dragStartPos=script_cha.GetMainChaPos();
				
			}
			else
			{
				inputPos=Input.mousePosition;
				
				dragPos.x=(inputPos.x-inputPos_s.x)*controlSensitivity;
				dragPos.y=(inputPos.y-inputPos_s.y)*controlSensitivity;
				
				
				
				mainAllyPosX=dragPos.x+dragStartPos.x;
				
				
				// This clamps X and moves the drag origin the same way as on foot.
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
			}
		}
		else
		{
			if(keydown)
			{
				keydown=false;
			}
		}

		// This runs outside the input branch, so the last X is resent every frame; it is 0 before
		// the first drag.
		script_cha.SetMainAllyPosX(mainAllyPosX);
	}

	public void StageFinish()
	{
		script_ridePet.MoveStop();
	}


	void Update () 
	{
		ActionControl();
	}
}
