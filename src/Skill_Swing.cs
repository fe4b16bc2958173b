/*
 * Cycles three child swing objects, enabling the next one every delay seconds while magicOn is
 * set. Each swing is placed at a fixed local point with a roll that alternates between upright and
 * flipped, plus a random tilt of up to 30 degrees. The effect stops after swingCount is exceeded.
 */
using UnityEngine;

public class Skill_Swing : MonoBehaviour
{        
    public float delay = 0.2f ;
    public int swingCount = 10 ;

    const int MAXSWING = 3 ;
    
    private float cur_delay ;
    
    private int cur_swing;
    private int cur_count;
    private int dir ;
    private bool magicOn ;

    private Transform myTransform;
    private Transform[] c_swing = new Transform[MAXSWING];
    
    void Awake()
    {
        myTransform = transform;

        for ( int i = 0 ; i < MAXSWING ; i ++ )
        {
            // Requires at least MAXSWING children; the first three become the ring of swings.
            c_swing[i] = myTransform.GetChild(i);
        }
    }
    public void MagicStart()
    {
        cur_swing = 0;
        cur_delay = delay ;
        cur_count = 0;
        
        dir = 0;
    
        magicOn = true ;
    }
    void SwingOn()
    {
        c_swing[cur_swing].localPosition = new Vector3(0,4,7) ;
        c_swing[cur_swing].localRotation = Quaternion.Euler( 0 ,0 , Random.Range(-30,30)+180*dir) ;
        // Each call places the current child, then advances and enables the next one. The child
        // shown was therefore placed in an earlier call, or keeps its scene position during the
        // first pass through the ring.
        cur_swing = (cur_swing+1) % MAXSWING ;
        c_swing[cur_swing].gameObject.SetActive(true );
        
        dir = (dir+1) % 2;
        cur_count ++ ;
        // The test runs after the increment and uses >, so the default swingCount of 10 gives 11
        // swings.
        if ( cur_count > swingCount )
        {
            magicOn = false ;
        }
    }
    void Update()
    {
        if ( magicOn )
        {
            // The timer starts at delay, so the first swing comes just after delay seconds.
            if ( cur_delay < 0 )
            {
                cur_delay = delay ;
                SwingOn();
            }
            else
            {
                cur_delay -= Time.deltaTime ;
            }
        }
    }
}
