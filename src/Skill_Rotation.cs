/*
 * Spins an object about its local X axis for duration seconds and then deactivates it. MagicStart
 * moves it 78.5 units below the origin and sets its yaw from its facing: 0 when it faces positive
 * Z, 180 otherwise. It also adds startRotX to the pitch, plus a further -20 when facing back.
 */
using UnityEngine;
public class Skill_Rotation : MonoBehaviour
{
    public int startRotX = 0 ;
    public int rotSpeed = 50 ;
    public float duration = 3 ;

    private Transform myTransform;
    private float delay;
    void Awake()
    {
        myTransform = transform;
    }
    public void MagicStart()
    {
        int ammonus = 1 ;
        int dir = 0 ;
        myTransform.position = -Vector3.up*78.5f ;
        if ( myTransform.forward.z > 0 )
        {
            ammonus = 0;
        }
        else
        {
            ammonus = -20 ;
            dir = 180 ;
        }
        myTransform.rotation = Quaternion.Euler( myTransform.eulerAngles.x + startRotX +ammonus, dir, 0 ) ;
        // delay is reset only here, so enabling the object without calling MagicStart deactivates
        // it on the next frame.
        delay = 0;
    }
    void Update()
    {
        if ( delay < duration ) 
        {
            myTransform.Rotate( Vector3.right * rotSpeed * Time.deltaTime );
            delay += Time.deltaTime;
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
