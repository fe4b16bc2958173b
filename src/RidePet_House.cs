/*
 * Runs an idle mount in the house scene. Start sets clip speeds, records the resting position and
 * rotation, clones a shadow, and launches two self-restarting coroutines: one blinks, the other
 * plays a random motion while moveSpeed is zero. Jump moves the mount to a point, then either
 * calls RideOn on the player's Cha_Control_House or settles back at the start.
 */
using UnityEngine;
using System.Collections;

public class RidePet_House : MonoBehaviour
{
    Transform myTransform;
    Animation myAnimation;

    public Transform d_ride;
    int rndMotionkind;
    Vector3 originPos;
    Quaternion originRot;

    public Material shadowMaterial;

    float moveSpeed;

    void Awake()
    {
        myTransform = transform;
        myAnimation = animation;
    }

    void Start()
    {
        myAnimation["run"].speed = 0.6f;
        myAnimation["walk"].speed = 0.7f;
        myAnimation["idle01"].speed = 0.3f;
        myAnimation["eat"].speed = 0.3f;
        myAnimation["blink"].speed = 0.5f;

        myAnimation["turn_left"].speed = 0.3f;
        myAnimation["turn_right"].speed = 0.3f;
        myAnimation["angry"].speed = 0.3f;

        myAnimation["yarn"].speed = 0.2f;
        myAnimation["jump"].speed = 0.4f;

        // Blink sits on additive layer 4 above the base clips, so blinking shows during any
        // motion.
        myAnimation["jump"].layer = 1;
        myAnimation["blink"].layer = 4;

        myAnimation["blink"].blendMode = AnimationBlendMode.Additive;

        myAnimation.Play("idle01");

        // rndMotionkind is still 0 here, so the first random motion is always angry.
        StartCoroutine(RndAnimation(rndMotionkind));
        StartCoroutine(Blink());

        originPos = myTransform.position;
        originRot = myTransform.rotation;

        // Needs at least two child transforms, or GetChild throws.
        Transform _shadow = (Transform)Instantiate(myTransform.GetChild(1));
        _shadow.renderer.sharedMaterial = shadowMaterial;

    }

    IEnumerator Blink()
    {
        myAnimation.Blend("blink",2f,0.1f);

        yield return new WaitForSeconds(Random.Range(1.4f,3f));

        // Each run starts a fresh copy before ending, so blinking repeats every 1.4 to 3 seconds
        // while the object is active.
        StartCoroutine(Blink());
    }

    IEnumerator RndAnimation(int _kind)
    {
        if(moveSpeed==0)
        {
            switch(_kind)
            {
                case 0:
                    myAnimation.Play("angry");
                    break;
                case 1:
                    myAnimation.Play("turn_left");
                    break;
                case 2:
                    myAnimation.Play("turn_right");
                    break;
                case 3:
                    myAnimation.Play("eat");
                    break;
                case 4:
                    myAnimation.Play("yarn");
                    break;
                default:
                    myAnimation.Play("idle01");
                    break;
            }

            // Queues idle01 after the chosen motion at speed 0.2, not the 0.3 set in Start.
            AnimationState kk = myAnimation.PlayQueued("idle01");
            kk.speed=0.2f;
        }

        yield return new WaitForSeconds(Random.Range(3.5f,6f));

        int newMotionkind = Random.Range(0,5);
        // Prevents the same motion twice in a row: with a previous 4 and a new roll of 4, (4+1)%5
        // gives 0.
        if(rndMotionkind==newMotionkind) newMotionkind = (newMotionkind+1)%5;

        rndMotionkind = newMotionkind;
        StartCoroutine(RndAnimation(rndMotionkind));
    }
    public void ReturnJump()
    {
        StartCoroutine(Jump(originPos,false));
    }

    /// <summary>
    /// Must be run through StartCoroutine, as ReturnJump does. The loop moves 40 units per second
    /// and ends because MoveTowards lands exactly on the target once it is within one step.
    /// </summary>
    public IEnumerator Jump(Vector3 _targetPos,bool _ride)
    {
        myAnimation.Play("jump");

        while(myTransform.position != _targetPos)
        {
            myTransform.position = Vector3.MoveTowards(myTransform.position,_targetPos,Time.deltaTime*40);

            Vector3 dir = _targetPos - myTransform.position;
            dir.y = 0;
            // A zero heading is skipped because LookRotation cannot face a zero vector.
            if (dir != Vector3.zero)
                myTransform.rotation = Quaternion.Lerp(myTransform.rotation, Quaternion.LookRotation(dir), Time.deltaTime * 4f);

            yield return null;
        }
        
        if(_ride)
        {
            GameObject.FindWithTag("Player").GetComponent<Cha_Control_House>().RideOn(true, d_ride);
        }
        else
        {
            myAnimation.Play("idle01");
            myTransform.rotation = originRot;
        }
    }

    public void RunControl(float _speed)
    {
        // A nonzero moveSpeed makes RndAnimation skip its motions. For example, 3 cross-fades to
        // walk, 6 to run, and 0 or less to idle01.
        moveSpeed = _speed;

        if(_speed>5f) myAnimation.CrossFade("run");
        else if(_speed>0f) myAnimation.CrossFade("walk");
        else myAnimation.CrossFade("idle01");
    }

    public void FootStep()
    {
    }
    public void FeedImpact()
    {
    }
}
