/*
 * Follows the player with a hit sensor that fires two homing swords in turn at layer-8 targets,
 * for at most 12 hits. After each enable, Update creates or reactivates the two swords 0.2 seconds
 * apart; they are parented here and aimed up and forward. Once both are out, the collider is
 * switched on 0.4 seconds later. Each trigger hit fires the next sword, turns the collider off and
 * restarts that wait, which spaces out the hits. Every frame the object snaps to the player and
 * eases toward the player's rotation.
 */
using UnityEngine;

public class SpiritSword2 : MonoBehaviour
{
    public Transform sword ;
    private Transform myTransform;
    private Collider mycollider ;
    int swordindex ;
    
    bool homing = true ;
    
    int creatindex = 0 ;
    
    float power ;
    float start_delay;
    Transform cha1 ;
    
    bool creatfinish ;
    Transform oldtarget ;
    Transform[] c_sword = new Transform[2];
    
    int hitcount ;
    void Awake()
    {
        myTransform = transform;
        mycollider = collider ;
        cha1 = GameObject.FindWithTag("Player").transform ;
    }
    void Start()
    {
        // The rigidbody mass is read once as power and copied onto every sword that gets created.
        power = rigidbody.mass ;        
    }
    void OnEnable()
    {
        mycollider.enabled = false;
        start_delay = 0 ;
        
        creatindex = 0 ;
        swordindex = 0 ;
        
        creatfinish = false ;
        homing = false ;
        
        hitcount = 0 ;
    }
    void OnTriggerEnter(Collider other) {
        // homing is true from a hit until the collider is re-armed, so hits during that time are
        // ignored.
        if ( other.gameObject.layer == 8 && !homing )
        {
            // The same target cannot be hit twice in a row until Update clears oldtarget.
            if ( oldtarget == other.transform )
            {
                return ;
            }
            c_sword[swordindex].GetComponent<SpiritSword_p2>().FireSword(other.transform) ;
            
            oldtarget = other.transform ;
            // Alternates between sword 0 and sword 1.
            swordindex = ( swordindex + 1 ) % 2 ;
            hitcount++ ;
            
            mycollider.enabled = false ;
            start_delay = 0 ;
            homing = true ;
            
            if ( hitcount >= 12 )
            {
                homing = false ;
                gameObject.SetActive(false);                
                myTransform.position = Vector3.up*31 ;
                for ( int i = 0 ; i < 2 ; i ++ )
                {
                    c_sword[i].GetComponent<SpiritSword_p2>().FinishSword() ;
                }
            }
        }
    }
    void Update()
    {
        if ( !creatfinish )
        {
            // While creating swords, start_delay counts from 0 to 0.2 between the two. Afterwards
            // it counts from 0 to 0.4 before arming, is set to -1 once armed, and then counts down
            // from there.
            if ( start_delay > 0.2f )
            {
                start_delay = 0 ;
                if( c_sword[creatindex] == null)
                {
                    // Each slot is filled only once; later enables reuse the same sword.
                    c_sword[creatindex] = (Transform)Instantiate(sword, myTransform.position, myTransform.rotation);
                    c_sword[creatindex].rigidbody.mass = power ;
                    c_sword[creatindex].forward = Vector3.up + myTransform.forward*0.6f ;
                    c_sword[creatindex].parent = myTransform;
                }
                else
                {
                    c_sword[creatindex].position = myTransform.position ;
                    c_sword[creatindex].rotation = myTransform.rotation ;
                    c_sword[creatindex].gameObject.SetActive(true );
                    
                    c_sword[creatindex].forward = Vector3.up + myTransform.forward*0.6f ;
                }
                
                if ( creatindex < 1 )                
                {
                    creatindex ++ ;
                }
                else
                {
                    creatfinish = true ;
                }
            }
            else
            {
                start_delay += Time.deltaTime ;
            }
        }
        else if ( start_delay > 0.4f )
        {
            homing = false ;
            mycollider.enabled = true ;
            // -1 fails both tests above, so the following frames take the countdown branch.
            start_delay = -1  ;
        }
        else if ( start_delay > -1 )
        {
            start_delay += Time.deltaTime ;
        }
        else
        {
            start_delay -= Time.deltaTime ;
            // Once a full second passes armed without a hit, this runs every frame. It re-raises
            // trigger entries for anything overlapping and lets the last target be hit again.
            if ( start_delay < -2 )
            {
                mycollider.enabled = false ;
                mycollider.enabled = true ;
                oldtarget = null ;
            }
        }
        myTransform.position = cha1.position + Vector3.up*0.2f ;
        // A factor of 3 times deltaTime closes about 5% of the gap per frame at 60 frames per
        // second.
        myTransform.rotation = Quaternion.Lerp(myTransform.rotation , cha1.rotation , Time.deltaTime*3);
    }
}
