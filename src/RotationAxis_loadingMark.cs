/*
 * Ticks the object 30 degrees about forward roughly every 0.1 seconds, so a full turn takes 12
 * steps.
 */
using UnityEngine;

public class RotationAxis_loadingMark : MonoBehaviour
{
    Transform myTransform;

    float delay;

    void Awake()
    {
        myTransform = transform;
    }
    
    void Update()
    {
        if(delay<0)
        {
            myTransform.Rotate(Vector3.forward*30);
            delay = 0.1f;
        }
        else
        {
            delay -= Time.deltaTime;
        }
    }
}
