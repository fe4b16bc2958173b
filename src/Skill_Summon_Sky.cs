/*
 * Places copies of target in a row above and ahead of this object, one every delay seconds after
 * an initial 0.1 seconds, each carrying this skill's bullet stats. SetBullet stores the stats,
 * sets the enemy layer and deactivates the object. MagicStart resets count, and each SummonOn call
 * handles the copy at that index.
 */
using System.Collections.Generic;
using UnityEngine;

public class Skill_Summon_Sky : MonoBehaviour
{
    public Transform target;
    
    public float delay = 0.5f;
    public int amount = 5;
    public int span = 3 ;
    private int count ;
    
    Transform myTransform;
    List<Transform> c_target = new List<Transform>();

    private bulletStat myBulletStat = new bulletStat() ;

    void Awake()
    {
        myTransform = transform;
        
    }
    void Start()
    {
        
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
        count = 0 ;
        CancelInvoke("SummonOn");
        InvokeRepeating("SummonOn",0.1f,delay);
    }
    void SummonOn()
    {
        // The row is measured from a point 6 units ahead along world Z.
        Vector3 summonPos = myTransform.position +Vector3.forward*6 ;
        if ( c_target.Count <= count )
        {
            // Copy count is placed (count-amount)*span units along world X and 5 units up. With
            // amount 5 and span 3, the first copy is 15 units to the negative side and each later
            // one is 3 units closer.
            c_target.Add( (Transform)Instantiate(target, summonPos + Vector3.right * (count-amount)*span + Vector3.up * 5, Quaternion.identity));
            
            c_target[count].GetComponent<Skill_stat>().SetBullet(myBulletStat) ;
            // The random scale is applied only when a copy is created, so reused copies keep it.
            c_target[count].localScale *= Random.Range(0.6f,1.2f);
            c_target[count].parent = myTransform.parent ;
        }
        else
        {
            c_target[count].position = summonPos + Vector3.right * (count-amount)*span + Vector3.up * 5;
            c_target[count].rotation = Quaternion.identity;
        }
        c_target[count].gameObject.SetActive(true );
        
        count++ ;
        if ( count >= amount )
        {
            CancelInvoke("SummonOn");
        }
    }
}
