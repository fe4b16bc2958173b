/*
 * Holds the bullet stats for one summoned skill piece and passes trigger hits and effect requests
 * to the player control. SetBullet sets the enemy layer, copies hitHigh into _jump and deactivates
 * the object until its summoner enables it.
 */
using UnityEngine;

public class Skill_stat : MonoBehaviour
{
    private Cha_Control script_cha;
    private bulletStat myBulletStat = new bulletStat() ;
    
    public bool hitHigh ;
    
    void Awake()
    {
        script_cha = GameObject.FindWithTag("Player").GetComponent<Cha_Control>();
    }
    public void SetBullet(bulletStat _bullet)
    {
        myBulletStat = _bullet ;
        if ( myBulletStat._isEnemyBullet )
        {
            gameObject.layer = 18 ;
        }
        // The stats object is the one passed in, so this also sets _jump for every holder of that
        // object.
        myBulletStat._jump = hitHigh ;
        gameObject.SetActive(false);
    }
    public bool IsEnemy()
    {
        if ( myBulletStat == null ) return false ;
        return myBulletStat._isEnemyBullet ;
    }
    public int GetChaIndex()
    {
        return myBulletStat._chaIndex ;
    }
    public void EfOn( short _index, Vector3 _pos )
    {
        script_cha.EffectOn( _index, _pos ) ;
    }
    void OnTriggerEnter(Collider other) {
        // The centre of the other collider's bounds is used as the hit point.
        Vector3 hitPos = other.bounds.center;
        script_cha.BulletShootImpact(other.transform,hitPos,myBulletStat);
    }
}
