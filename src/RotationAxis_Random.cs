/*
 * On each enable, replaces the local rotation with a random whole-degree angle from 0 to 359 about
 * one axis, forward if none is set.
 */
using UnityEngine;

public class RotationAxis_Random : MonoBehaviour
{
    public bool axisX = false;
    public bool axisY = false;
    public bool axisZ = false;

    void OnEnable()
    {
        Vector3 _axis = Vector3.forward;

        if(axisX) _axis = Vector3.right;
        else if(axisY) _axis = Vector3.up;
        else if(axisZ) _axis = Vector3.forward;

        transform.localRotation = Quaternion.Euler(_axis*Random.Range(0,360));
    }
}
