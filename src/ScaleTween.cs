/*
 * Restores the Awake scale on each enable, then eases toward targetScale unless StopGrow(true)
 * froze it.
 */
using UnityEngine;

public class ScaleTween : MonoBehaviour
{
    Transform myTransform;

    Vector3 originScale;
    public Vector3 targetScale = Vector3.one;
    public float speed = 3;

    bool stop;

    void Awake()
    {
        myTransform = transform;
        originScale = myTransform.localScale;
    }

    public void OnEnable()
    {
        myTransform.localScale = originScale;
    }

    public void StopGrow(bool _stop)
    {
        stop = _stop;
    }

    void Update()
    {
        // Covers deltaTime*speed of the remaining gap per frame, for example 5% at 60 fps with
        // speed 3.
        if(!stop) myTransform.localScale = Vector3.Lerp(myTransform.localScale,targetScale,Time.deltaTime*speed);
    }
}
