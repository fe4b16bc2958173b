/*
 * Shows a turret that follows the caster's character and boosts power for that side while it
 * stands. SetBullet stores the stats, looks up the character by index and deactivates the object.
 * Each enable starts a coroutine that grows the turret from zero, waits duration, removes the
 * boost, then shrinks the turret and deactivates it. MagicStart applies the boost, so it should
 * run once per enable to match the single removal.
 */
using System.Collections;
using UnityEngine;

public class Skill_Turret : MonoBehaviour
{
    public float duration = 2 ;

    private Transform myTransform;
    private Transform cha ;
    private Cha_Control script_cha;
    
    private bulletStat mybulletStat = new bulletStat() ;

    void Awake()
    {
        myTransform = transform;
        
        script_cha = GameObject.FindWithTag("Player").GetComponent<Cha_Control>();
    }
    void OnEnable()
    {
        StartCoroutine( CastOff() ) ;
    }
    public void SetBullet( bulletStat _bullet )
    {
        mybulletStat = _bullet ;
        cha = script_cha.GetKnight(mybulletStat._chaIndex) ;
        gameObject.SetActive(false);
    }
    float GetValue()
    {
        // Grade 1 gives 0.1 and grade 3 gives 0.5; each grade adds 0.2.
        return ( mybulletStat._grade - 1 ) * 0.2f + 0.1f ;
    }
    public void MagicStart()
    {
        script_cha.PowerBoostAll( GetValue(),mybulletStat._isEnemyBullet );
    }
    IEnumerator CastOff( )
    {
        myTransform.localScale = Vector3.zero ;
        
        // At 8 units per second, growing from 0 to 1 takes 0.125 seconds.
        while (myTransform.localScale.x < 1)
        {
            myTransform.localScale = Vector3.MoveTowards(myTransform.localScale, Vector3.one , Time.deltaTime*8 ) ;
            yield return null ;
        }
        
        yield return new WaitForSeconds(duration);
        // Removes the same amount that MagicStart added, for the same side.
        script_cha.PowerBoostAll(-GetValue(),mybulletStat._isEnemyBullet) ;
        
        while (myTransform.localScale.x > 0.1f)
        {
            myTransform.localScale = Vector3.MoveTowards(myTransform.localScale, Vector3.zero , Time.deltaTime*8 ) ;
            yield return null ;
        }
        
        gameObject.SetActive(false);
    }
    void Update()
    {
        if ( cha != null )        
            myTransform.position = cha.position ;
    }
}
