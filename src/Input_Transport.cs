/*
 * Turns a held mouse or touch drag into a horizontal position for the main character, clamped to a
 * side limit, and asks the character to retarget every so often. A first press that hits a
 * collider through the UI camera is ignored. Otherwise the press records the screen point and the
 * character's position. While held, the scaled screen offset is added to that position. Release
 * tells the character that input has ended.
 */
using UnityEngine;
using Crypto = EvvafenStd.Crypto;

public class Input_Transport : MonoBehaviour 
{
    
	private Cha_Control		script_cha;
	private float 			controlSensitivity = 0.06f;
	
	private bool 			keydown;
	private Vector2 		inputPos_s;
	private Vector2			inputPos;
	private Vector3			dragStartPos; 
	private Vector3			dragPos			= Vector3.zero;	
	private float 			mainAllyPosX;
	private int				sideLimit		= 9;
	private Camera			uiCamera;
	
	private float			delay_retarget	= 1;
	void Awake()
	{
		script_cha = GetComponent<Cha_Control>();
		uiCamera = GameObject.FindWithTag("pack_ui").transform.GetChild(0).camera;
	}
    void Start()
    {
       
		float control1 = Crypto.GetPrefsFloat("controlSensitivity",0.5f);
        SetControlSensitivity(control1);
         
    }
	
    public void ControlStop()
    {
        Destroy(this);
    }

	public void SetSideLimit(int _value)
	{
		sideLimit = _value;
	}
	
	void SetControlSensitivity(float _value)
	{
		// Scales inversely with screen width, e.g. a stored 0.5 on a 1000-pixel screen gives
		// (0.5+0.5)/1000*40 = 0.04 units per pixel.
		controlSensitivity = (_value + 0.5F) / Screen.width * 40;
		Debug.Log("controlSensitivity = " + _value + "  :   " + controlSensitivity);
	}
	
    void ActionControl()
    {
        bool isPress = false;
        if (Input.anyKey) isPress = true;
        if (isPress == true)
        {
            if (keydown == false)
            {
                Ray ray = uiCamera.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, 10)) {
                    return;
                }
    			
				EvvafenStd.Singleton<UI_Control>.Instance.CloseLastUI();
    			inputPos_s = Input.mousePosition;
    			inputPos = inputPos_s;
               
                // While paused, keydown stays false, so each frame of a held press repeats this
                // branch.
                if (Time.timeScale == 0)
                    return;
				
    			keydown = true;
                script_cha.SetInput_Transport(true);

    			dragStartPos = script_cha.GetMainChaPos();
            }
            else
            {
                inputPos = Input.mousePosition;
				
				dragPos.x = (inputPos.x - inputPos_s.x) * controlSensitivity;
				dragPos.y = (inputPos.y - inputPos_s.y) * controlSensitivity;
				
				mainAllyPosX = dragPos.x + dragStartPos.x;
				
				// Clamping moves the anchor to the edge and resets the screen start, so dragging
				// back responds at once instead of first undoing the overshoot.
				if(mainAllyPosX > sideLimit)
				{
					mainAllyPosX = sideLimit;
					dragStartPos.x = sideLimit;
					inputPos_s.x = inputPos.x;
				}
				else if(mainAllyPosX < -sideLimit)
				{
					mainAllyPosX = -sideLimit;
					dragStartPos.x = -sideLimit;
					inputPos_s.x = inputPos.x;
				}
            }
			// On the first press frame this sends the value left over from the previous drag.
			script_cha.SetMainAllyPosX(mainAllyPosX);
        }
        else
        {
            if (keydown == true)
            {
                keydown = false;
                script_cha.SetInput_Transport(false);
            }
        }
    }

    void Update()
    {
        ActionControl();

        //刷新目标
        if (delay_retarget < 0) 
		{
			delay_retarget = 0.1F;
            script_cha.ReTargettingArea();
        } 
		else 
		{
            delay_retarget -= Time.deltaTime;
        }
    }
}
