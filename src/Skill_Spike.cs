/*
 * Raises a spike from below its placed position, holds it, then sinks it and deactivates it for
 * reuse. On every enable it records its local position as the top, starts at 90% of that vector,
 * takes a random yaw and enables its collider. Update raises it at 60 units per second until
 * finishdelay seconds have passed. It then lowers it at 40 units per second back to the start
 * point and deactivates it.
 */
using UnityEngine;

public class Skill_Spike : MonoBehaviour
{
    public float finishdelay = 4.2f ;

    private Transform myTransform;
    private float delay ;
    
    private Collider mycollider ;
    
    Vector3 originPos;
    Vector3 underPos;
    
    void Awake()
    {
        myTransform = transform;
        mycollider = collider;
        
        // Starts inactive with the collider off, so the spike only appears once something enables
        // it.
        DestroyObj();
    }
    void OnEnable()
    {
        delay = 0 ;
        originPos = myTransform.localPosition;
        
        // Scaling the local vector toward the parent's origin is what puts the start point below
        // the top.
        underPos = originPos*0.9f ;
        myTransform.localPosition = underPos;
        myTransform.Rotate(Vector3.up*Random.Range(0,360));
        mycollider.enabled = true;
    }
    void DestroyObj()
    {
        delay = 0 ;
        mycollider.enabled = false;
        gameObject.SetActive(false);
    }

    void Update()
    {
        delay += Time.deltaTime ;
        if ( delay > finishdelay )
        {
            
            myTransform.localPosition = Vector3.MoveTowards( myTransform.localPosition, underPos , Time.deltaTime*40 ) ;
            if ( myTransform.localPosition == underPos )
            {
                DestroyObj();
            }
        }
        else
        {
            myTransform.localPosition = Vector3.MoveTowards( myTransform.localPosition, originPos , Time.deltaTime*60 ) ;
        }
    }
}
