/*
 * Runs a riding-mode coin that plays its animation on enable with its collider already on. A
 * trigger contact makes it fly straight at the touching transform at 50 units per second, and once
 * it passes z 1 it awards item 0 to the player. It is then parked and deactivated without calling
 * the Respawn script.
 */
using UnityEngine;

public class CoinDrop_riding : MonoBehaviour
{
    private Transform myTransform;
    private Animation myAnimation;
    private int itemIndex;
    private int itemType;
    private Cha_Control script_cha;
    private Respawn script_spawn;
    private bool homing = false;
    private Transform target;
    private float rot = 20f;

    private void Awake()
    {
        myTransform = this.transform;
        myAnimation = myTransform.GetChild(0).animation;
        myAnimation["jumpMove_decrease"].speed = 1.4f;
        script_cha = GameObject.FindWithTag("Player").GetComponent<Cha_Control>();
    }

    private void OnEnable()
    {
        homing = false;
        this.collider.enabled = true;
        myAnimation.Play();
        // The spin is either -450 or +450 degrees per second.
        rot = (Random.Range(0, 2) - 0.5f) * 900;
    }

    /// <summary> 아이템 정보 세팅 </summary>
    /// <param name="_index">관리 인덱스</param>
    /// <param name="_type">종류ID</param>
    /// <param name="_script">생성 스크립트</param>
    public void InitItem(int _index, int _type, Respawn _script)
    {
        itemIndex = _index;
        itemType = _type;
        script_spawn = _script;
    }

    private void DestroyObj()
    {
        myTransform.position = Vector3.one * 400;
        this.gameObject.SetActive(false);
    }

    public void Homing()
    {
        homing = true;
    }

    private void OnTriggerEnter(Collider _other)
    {
        target = _other.transform;
        this.collider.enabled = false;
        Homing();
    }
    private void Update()
    {
        if (homing)
        {
            // target is set in OnTriggerEnter just before homing turns on, so it is non-null here.
            myTransform.position = Vector3.MoveTowards(myTransform.position, target.position, Time.deltaTime * 50);
            // Pickup is decided by z position alone, not by distance to the target.
            if (myTransform.position.z < 1f)
            {
                script_cha.GetItem(0, target, 0);
                DestroyObj();
            }
        }
        else if (myTransform.position.z < -12)
        {
            DestroyObj();
        }
        myTransform.Rotate(Vector3.up * rot * Time.deltaTime);
    }
}
