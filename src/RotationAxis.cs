/*
 * Spins the object every frame about one local axis at speed degrees per second, optionally
 * starting from a random angle on each enable.
 */
using UnityEngine;

public class RotationAxis : MonoBehaviour
{
    Transform myTransform;

    public int speed = 500;
    public bool axisX = false;
    public bool axisY = false;
    public bool axisZ = false;
    public bool rndStartRot = false;

    Vector3 axis;

    void Awake()
    {
        myTransform = transform;

        // X takes priority over Y, and Y over Z; with none set, axis stays zero and nothing turns.
        if(axisX) axis = Vector3.right;
        else if(axisY) axis = Vector3.up;
        else if(axisZ) axis = Vector3.forward;
    }

    void OnEnable()
    {
        if(rndStartRot) myTransform.Rotate(axis*Random.Range(0,360));
    }
    
    void Update()
    {
        myTransform.Rotate(axis*Time.deltaTime*speed);
    }
}
