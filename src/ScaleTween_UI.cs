/*
 * On each enable or StartShow, snaps the scale to startScale and grows it at a constant rate to
 * exactly one.
 */
using UnityEngine;
using System.Collections;

public class ScaleTween_UI : MonoBehaviour
{
    Transform myTransform;

    public float speed = 20;
    public Vector3 startScale = new Vector3(0,0,0);
    public bool realTime;

    void Awake()
    {
        myTransform = transform;
        
    }

    void OnEnable()
    {
        StartShow();
    }

    public void StartShow()
    {
        StartCoroutine(Show());
    }

    IEnumerator Show()
    {
        myTransform.localScale = startScale;

        // Waits one frame, so the start scale is shown at least once.
        yield return null;

        while(myTransform.localScale!=Vector3.one)
        {
            // realTime ignores Time.timeScale, which would stall growth at zero.
            if(realTime) myTransform.localScale = Vector3.MoveTowards(myTransform.localScale,Vector3.one,RealTime.deltaTime*speed);
            else myTransform.localScale = Vector3.MoveTowards(myTransform.localScale,Vector3.one,Time.deltaTime*speed);
            yield return null;
        }

        myTransform.localScale = Vector3.one;
    }
}
