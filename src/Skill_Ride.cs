/*
 * Shows a mount spawning. MagicStart plays the spawn animation at 0.7 speed, moves the object 2
 * units back along world Z and deactivates it after 1.5 seconds. Spawn and FootStep hand positions
 * to the player control for fog and vibration.
 */
using System.Collections;
using UnityEngine;

public class Skill_Ride : MonoBehaviour
{
    private Transform myTransform;
    private Animation myAnimation;
    
    private Cha_Control script_cha;
    
    void Awake()
    {
        myTransform = transform;
        myAnimation = animation;
        script_cha = GameObject.FindWithTag("Player").GetComponent<Cha_Control>();

        myAnimation["robot_spawn"].speed = 0.7f;
    }
    public void MagicStart()
    {
        myAnimation.Play("robot_spawn");
        myTransform.position -= Vector3.forward*2 ;
        
        StartCoroutine(CastOff( ));
    }
    IEnumerator CastOff( )
    {
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive(false);
    }
    public void Spawn()
    {
        script_cha.FogOnRotDissolve( myTransform.position );
        script_cha.Vibration(true) ;        
    }
    public void FootStep( int _side )
    {
        // _side scales the sideways offset, so -1 and 1 put the step 3 units left or right of the
        // mount and 2 units ahead of it.
        Vector3 _eyePos = myTransform.position + myTransform.right*_side*3 + myTransform.forward*2 ;
        script_cha.FogOnStep (_eyePos,myTransform.forward);
        script_cha.Vibration(true) ;
    }
}
