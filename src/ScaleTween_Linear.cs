/*
 * Resets to the Awake scale on each enable, then moves toward targetScale at a constant speed
 * units per second.
 */
using UnityEngine;

public class ScaleTween_Linear : MonoBehaviour
{
    Transform myTransform;

    Vector3 originScale;
    public Vector3 targetScale = Vector3.one;
    public float speed = 20;

    void Awake()
    {
        myTransform = transform;
        originScale = myTransform.localScale;
    }

    public void OnEnable()
    {
        myTransform.localScale = originScale;
    }

    void Update()
    {
        myTransform.localScale = Vector3.MoveTowards(myTransform.localScale,targetScale,Time.deltaTime*speed);
    }
}
