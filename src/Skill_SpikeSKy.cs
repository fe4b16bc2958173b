/*
 * Drops a spike from above onto its placed position, raises a hit effect when it lands, then
 * shrinks it and deactivates it. On every enable it resets the scale, records its local position
 * as the landing point and starts at 120% of that vector. It is also tilted 30 degrees about a
 * point below the origin, with the sign flipped for enemy bullets so it comes in from the other
 * side.
 */
using UnityEngine;

public class Skill_SpikeSKy : MonoBehaviour
{
    public float finishdelay = 4.2f ;

    private bool impact ;
    private Transform myTransform;
    private float delay ;
    
    private Collider mycollider ;
    
    Vector3 originPos;
    void Awake()
    {
        myTransform = transform;
        mycollider = collider;
        
        DestroyObj();
    }
    void OnEnable()
    {
        delay = 0 ;
        impact = false ;
        myTransform.localScale = Vector3.one ;
        originPos = myTransform.localPosition;
        
        Vector3 local = originPos*1.2f ;
        myTransform.localPosition = local;

        // Reads the side from the Skill_stat on the same object, so that component must be
        // present.
        bool enemy = GetComponent<Skill_stat>().IsEnemy() ;
        int mun = 1 ;
        if ( enemy )
        {
            mun = -1 ;
        }
        myTransform.RotateAround(Vector3.up*(-78.5f), -Vector3.right ,30*mun);
        
        myTransform.GetChild(0).localRotation = Quaternion.Euler(Random.Range(0,360), 0 , 30) ;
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
            
            myTransform.localScale = Vector3.MoveTowards( myTransform.localScale, Vector3.zero , Time.deltaTime*10 ) ;
            // The test stops at 0.1 rather than zero, about 0.09 seconds after shrinking starts at
            // 10 per second.
            if ( myTransform.localScale.x < 0.1f )
            {
                DestroyObj();
            }
        }
        else
        {
            // At 250 units per second the fall is nearly instant.
            myTransform.localPosition = Vector3.MoveTowards( myTransform.localPosition, originPos , Time.deltaTime*250 ) ;
            if ( !impact )
            {
                // MoveTowards lands exactly on the target once it is within one step, so this test
                // passes on arrival, and impact stops it from firing again.
                if ( myTransform.localPosition.y == originPos.y )
                {
                    impact = true ;
                    GetComponent<Skill_stat>().EfOn( 8, myTransform.position ) ;
                }
            }
        }
    }
}
