/*
 * Drives a pooled gold coin. On enable it is launched along a random arc around a fixed pivot and
 * slows to a stop, then swings back along an axis eased toward -Vector3.right, with its collider
 * enabled only once the launch ends. A trigger contact latches a homing target, and Update curves
 * the coin toward it until it is close enough to award the item through Cha_Control. DestroyObj
 * parks the coin, frees its slot in the Respawn script and deactivates it, so OnEnable must reset
 * every per-flight field.
 */
using UnityEngine;

public class CoinDrop : MonoBehaviour
{
    private Transform myTransform;
    private Animation myAnimation;
    private float speed;
    private bool drop = false;
    private Vector3 axis;
    private int itemIndex;
    private int itemType;
    private Respawn script_spawn;
    private int chaIndex;
    private Transform target;
    private float rot = 20f;
    private void Awake()
    {
        myTransform = this.transform;
        myAnimation = myTransform.GetChild(0).animation;
        myAnimation["coinMove"].speed = 1.4f;
    }

    private void OnEnable()
    {
        this.collider.enabled = false;
        chaIndex = -1;
        drop = false;
        axis = new Vector3(Random.Range(-1f, 1f), 0, Random.Range(-1f, 1f));
        // Two zero draws would give a zero rotation axis, so a fixed axis is used instead.
        if (axis == Vector3.zero) axis = -Vector3.right;
        myAnimation["coinMove"].time = Random.Range(-0.4f, 0.4f);
        myAnimation.Play();
        // Random.Range(0, 2) on ints yields 0 or 1, so the spin is -600 or +600 degrees per
        // second.
        rot = (Random.Range(0, 2) - 0.5f) * 1200;
        // Launch speed is 8 to 12 degrees per second and drops by 20 per second, so the launch
        // lasts 0.4 to 0.6 seconds.
        speed = Random.Range(8f, 12f);
        myTransform.rotation = Quaternion.Euler(0, Random.Range(0, 360), 0);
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
        target = null;
        myTransform.position = Vector3.one * 400;
        // Frees this coin's slot in the spawner, which requires InitItem to have run first.
        script_spawn.DisableGoldItem(itemIndex);
        this.gameObject.SetActive(false);
    }

    public void Homing(Transform _target)
    {
        // Only the first target sticks until Update clears it.
        if (target == null)
        {
            target = _target;
            if (target.parent != null)
            {
                try
                {
                    // A parent without ColliderTrigger makes this throw. The exception is
                    // swallowed and chaIndex keeps -1 from OnEnable.
                    chaIndex = target.parent.GetComponent<ColliderTrigger>().GetIndex();
                }
                catch (System.Exception)
                {
                }
            }
        }
    }

    private void OnTriggerEnter(Collider _other)
    {
        // Disabled first so no further contact fires during this flight.
        this.collider.enabled = false;
        Homing(_other.transform);
    }

    private void Update()
    {
        if (myTransform.position.z < -12)
        {
            DestroyObj();
        }
        if (target != null) // 플레이어에게 붙는다
        {
            // 섬둘레에 맞추어 이동하는 벡터를 얻음
            Vector3 delta = Vector3.Cross(Vector3.up, target.position - myTransform.position);
            myTransform.RotateAround(Vector3.up * -78.5f, delta, Time.deltaTime * 20);
            // A squared distance under 3 means within about 1.73 units.
            if (Vector3.SqrMagnitude(myTransform.position - target.position) < 3f)
            {
                GameObject.FindWithTag("Player").GetComponent<Cha_Control>().GetItem(itemType, target, chaIndex);
                DestroyObj();
            }
            else if (myTransform.position.z - target.position.z < -5)  // 플레이어를 지나치면 목표지점 해제
            {
                // Drops the target once the coin is more than 5 units behind it in z. The coin
                // then falls back to the launch or fall branch.
                target = null;
            }
        }
        else if (drop == false)
        {
            speed -= Time.deltaTime * 20;
            if (speed < 0)
            {
                speed = 0;
                drop = true;
                // The collider turns on only when the launch stops, so a coin cannot be picked up
                // mid-launch.
                this.collider.enabled = true;
            }
            myTransform.RotateAround(-Vector3.up * 78.5f, axis, Time.deltaTime * speed);
        }
        else
        {
            speed += Time.deltaTime * 10;
            axis = Vector3.Lerp(axis, -Vector3.right, Time.deltaTime * 3);
            myTransform.RotateAround(-Vector3.up * 78.5f, axis, Time.deltaTime * speed);
        }
        Vector3 fixPos = myTransform.position;
        // Keeps every coin within x from -9 to 9, whichever branch moved it.
        fixPos.x = Mathf.Clamp(fixPos.x, -9, 9);
        myTransform.position = fixPos;
        myTransform.Rotate(Vector3.up * rot * Time.deltaTime);
    }
}
