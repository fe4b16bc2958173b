/*
 * Summons copies of target one after another around a pivot below the origin, each carrying this
 * skill's bullet stats. SetBullet stores the stats, sets the enemy layer and deactivates the
 * object. MagicStart may copy the current map texture into the target's shared material, which
 * changes every object using it. It then picks the tilt axis from the facing direction and starts
 * the coroutine. The coroutine places copy i at a random sideways offset of up to 4 units and
 * tilts it about the pivot. It activates the copy and waits delay seconds before the next one.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class Skill_Summon_Ground : MonoBehaviour
{
    public Transform target;
    
    public float delay = 0.5f;
    public int amount = 5;
    public float duration = 1;
    
    public bool groundTex;
    public int span = 3 ;
    public int startPosZ = 6;
    
    public bool grow ;
    public Vector3 startScale = Vector3.one ;
    
    Transform myTransform;
    List<Transform> c_target = new List<Transform>();
    private Transform respawn ;
    
    private bulletStat myBulletStat = new bulletStat() ;
    private Vector3 rotAxis ;

    void Awake()
    {
        myTransform = transform;

        respawn = GameObject.FindWithTag("Respawn").transform ;
    }
    public void SetBullet(bulletStat _bullet)
    {
        myBulletStat = _bullet ;
        if ( myBulletStat._isEnemyBullet )
        {
            gameObject.layer = 18 ;
        }
        
        gameObject.SetActive(false);
    }
    public void MagicStart()
    {
        if ( groundTex )
            target.renderer.sharedMaterial.mainTexture = GameObject.FindWithTag("Respawn").GetComponent<Respawn>().curMapTex ;
        if ( myTransform.forward.z > 0 )
        {
            rotAxis = Vector3.right ;
        }
        else
        {
            rotAxis = -Vector3.right ;
        }
        
        StartCoroutine(SummonOn( delay )) ;
    }
    IEnumerator SummonOn(float _delay)
    {
        for ( int i = 0 ; i < amount ; i ++ )
        {
            Vector3 summonPos = myTransform.position + Vector3.right * Random.Range(-4f,4f) ;
            // Copies are created on first use and kept in c_target. Later casts only reset their
            // position and rotation, so stats, scale and parent are fixed when a copy is made.
            if ( c_target.Count <= i )
            {
                c_target.Add( (Transform)Instantiate(target, summonPos, Quaternion.identity));                
                c_target[i].GetComponent<Skill_stat>().SetBullet(myBulletStat) ;
                if ( grow)
                {
                    // Copy i is scaled by 1 + 0.5*i, so with the default 5 copies the last is 3
                    // times startScale.
                    c_target[i].localScale = startScale*(1+0.5f*i);
                }
                c_target[i].parent = respawn ;
            }            
            c_target[i].position = summonPos;
            c_target[i].up = myTransform.up;
            // With span 3 and startPosZ 6, the copies are tilted 6, 9, 12, 15 and 18 degrees.
            c_target[i].RotateAround(Vector3.up*(-78.5f), rotAxis ,span*i + startPosZ);
            
            c_target[i].gameObject.SetActive(true );
            
            yield return new WaitForSeconds(_delay);
        }
    }
}
