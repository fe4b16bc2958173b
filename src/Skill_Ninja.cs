/*
 * Plays a slash that hides the caster's character, scrolls a texture across a child mesh and fires
 * two child bullet emitters. SetBullet must run first: it stores the bullet stats that MagicStart
 * and Finish use, arms both emitters and deactivates the object until it is cast. MagicStart tilts
 * the object, hides the character and starts a coroutine. Half a second later that coroutine
 * enables the slash mesh and the emitters. Update then scrolls the texture until the offset
 * reaches 2, and Finish shows the character again.
 */
using System.Collections;
using UnityEngine;

public class Skill_Ninja : MonoBehaviour
{
    [SerializeField] private float aniSpeed = 2f ;
    private Transform myTransform;
    private Material mymaterial ;
    private Collider mycollider;
    private float dy;
    
    private Cha_Control script_cha;
    bool slashOn;
    
    public Transform bullet1;
    public Transform bullet2;

    private bulletStat myBulletStat;
    void Awake()
    {
        myTransform = transform;
        mymaterial = myTransform.GetChild(0).renderer.material;
        mycollider = collider;
        
        script_cha = GameObject.FindWithTag("Player").GetComponent<Cha_Control>();

    }
    public void MagicStart()
    {
        // Turns 2 degrees about a point 78.5 units below the world origin, around the horizontal
        // axis at right angles to the facing direction.
        myTransform.RotateAround(-Vector3.up*(78.5f), Vector3.Cross( Vector3.up, myTransform.forward ) , 2);        
        script_cha.HideCharacter(myBulletStat._chaIndex, true);        
        myTransform.GetChild(1).particleSystem.Play();
        StartCoroutine( SlashOn( ) );
    }
    public void SetBullet(bulletStat _bullet)
    {
        myBulletStat = _bullet ;
        if ( _bullet._isEnemyBullet )
        {
            // Enemy bullets are moved to layer 18.
            gameObject.layer = 18 ;
        }
        bullet1.GetComponent<BulletEmitter>().SetBullet(_bullet);
        bullet2.GetComponent<BulletEmitter>().SetBullet(_bullet);
        bullet1.gameObject.SetActive( true );
        bullet2.gameObject.SetActive( true );        

        gameObject.SetActive(false);
    }
    IEnumerator SlashOn( )
    {
        yield return new WaitForSeconds(0.5f);
        
        // Resetting dy here restarts the scroll from zero on every cast.
        dy = 0;
        slashOn = true;
        
        myTransform.GetChild(0).gameObject.SetActive(true);
        
        script_cha.ResetCam(3f);
        
        bullet1.gameObject.SetActive( true );
        bullet2.gameObject.SetActive( true );
        
        // Emitters return to this object's origin before each start, so they do not begin where
        // the last cast left them.
        bullet1.localPosition = Vector3.zero;
        bullet2.localPosition = Vector3.zero;
        
        bullet1.GetComponent<BulletEmitter>().MagicStart();
        bullet2.GetComponent<BulletEmitter>().MagicStart();
    }
    void Finish( )
    {
        slashOn = false;
        script_cha.HideCharacter(myBulletStat._chaIndex, false);
        myTransform.GetChild(0).gameObject.SetActive(false);
        gameObject.SetActive(false);
    }
    void Update()
    {
        if (slashOn)
        {
            // With the default aniSpeed of 2, dy reaches 2 once the summed RealTime deltas reach 1
            // second, and that ends the slash.
            dy += aniSpeed * RealTime.deltaTime ;
            Vector2 tmpUV = new Vector2( dy,0) ;
            float y = Mathf.Abs(dy) ;
            if ( y >= 2 )
            {
                Finish();
                return ;
            }

            myTransform.position += myTransform.forward*Time.deltaTime*0.1f;
            mymaterial.SetTextureOffset("_MainTex", tmpUV);
        }
    }
}
