/*
 * Drives the animations of a mount the player rides. Awake caches the player's Cha_Control and
 * sets clip speeds and layers, and RideOn returns the seat transform. The remaining methods play
 * jump, turn and stop clips or pass footstep points to the player script.
 */
using UnityEngine;

public class RidePet : MonoBehaviour
{
    Transform myTransform;
    Animation myAnimation;

    public Transform cockpit;       //애완몹을 타고 이동중입니다.
    bool rideOn;
    Cha_Control script_cha;

    void Awake()
    {
        myTransform = transform;
        myAnimation = animation;

        // Throws during Awake if no object tagged Player exists.
        Transform p_P = GameObject.FindWithTag("Player").transform;
        script_cha = p_P.GetComponent<Cha_Control>();

        myAnimation["turn_left"].speed = 0.2f;
        myAnimation["turn_right"].speed = 0.2f;

        // Layer 2 with additive blending lets the turn clips add onto whatever movement clip is
        // playing instead of replacing it.
        myAnimation["turn_left"].layer = 2;
        myAnimation["turn_right"].layer = 2;
        myAnimation["jump"].layer = 2;

        myAnimation["turn_left"].blendMode = AnimationBlendMode.Additive;
        myAnimation["turn_right"].blendMode = AnimationBlendMode.Additive;

        myAnimation["yarn"].speed = 0.2f;
        myAnimation["jump"].speed = 0.3f;
    }
    public Transform RideOn()
    {
        rideOn = true;

        return cockpit;
    }

    public void Jump()
    {
        myAnimation.Play("jump");
    }

    public void TurnAni(bool _isRight)
    {
        if(_isRight) myAnimation.Blend("turn_left",2f);
        else myAnimation.Blend("turn_right",2f);
    }
	
	
	public void FootStep(int _side)
	{
		// Places the step point _side units along the mount's right axis and 2 units ahead: -1
		// gives the left side, 1 the right.
		Vector3 _pos = myTransform.position +(myTransform.right*_side) +(myTransform.forward*2);
		script_cha.FogOnStep(_pos,myTransform.forward);
	}

    public void MoveStop()
    {
        myAnimation.Stop();
        myAnimation.Play("yarn");
    }

    
}
