/*
 * Tags a child collider with a character index and forwards bullet hits to the player's
 * Cha_Control together with that index.
 */
using UnityEngine;

public class ColliderTrigger : MonoBehaviour
{
    private int chaIndex;
    private Cha_Control script_cha;

    private Transform hitBullet;


    // Use this for initialization
    void Awake()
    {
        script_cha = GameObject.FindWithTag("Player").GetComponent<Cha_Control>();
    }

    public void SetIndex(int _index)
    {
        chaIndex = _index;
    }
    public int GetIndex()
    {
        return chaIndex;
    }

    public bool BulletHit(bulletStat _bullet)
    {
        script_cha.ChildColliderHit(chaIndex, _bullet);
        // Always returns false after forwarding the hit.
        return false;
    }
}
