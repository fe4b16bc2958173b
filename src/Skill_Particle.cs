/*
 * Runs a legacy particle emitter on three Invoke timers, all started by MagicStart, which switch
 * emission on, switch it off and then deactivate the object. When emission starts, the object is
 * raised 15 units and swung 15 degrees about a point 78.5 units below the origin. A child emitter,
 * if present, is aligned to that pivot. While emission runs, an attached collider is toggled every
 * 0.1 seconds. Update keeps orbiting the object about the same pivot whenever movespeed is
 * positive.
 */
using System;
using UnityEngine;



public class Skill_Particle : MonoBehaviour
{

    public float emitfinish_time ;
    public float destroy_time ;
    public float show_time ;
    public float movespeed = 0 ;
    public bool ismoveup ;
    private Transform myTransform;

    private Collider mycollider;
    private bool colliderexist;
    private Transform childParticle ;
    private Vector3 axis ;

    void Awake()
    {
        myTransform = transform;
        if ( collider != null )
        {
            mycollider = collider;
            colliderexist = true ;
        }
        if ( myTransform.childCount > 0 )
        {
            childParticle = myTransform.GetChild(0);
        }
    }
    public void MagicStart()
    {
        Invoke ("EmitStart", show_time);
        Invoke("EmitFinish", emitfinish_time);
        Invoke("DestroyEmitter", destroy_time);
    }
    public void EmitStart()
    {
        particleEmitter.emit = true;            
        if (colliderexist)
        {
            // Repeats until EmitFinish cancels it, so hits are taken from show_time until
            // emitfinish_time.
            InvokeRepeating("RepeatDamage", 0.1f, 0.1f);
        }

        myTransform.position += myTransform.up * 15;
        // axis stays zero until this line runs, and Update also uses it for the orbit.
        axis = Vector3.Cross( Vector3.up, myTransform.forward ) ;
        myTransform.RotateAround(Vector3.up*(-78.5f), axis ,15);
        
        if ( childParticle != null )
        {
            Vector3 tmpPos = Vector3.up * 78.5f + myTransform.position ;

            // Puts the child 77.5 units from the pivot, along the direction from the pivot to this
            // object, and turns its up axis along that same direction.
            childParticle.position = Vector3.Normalize( tmpPos )*77.5f + Vector3.up*-78.5f ;
            childParticle.up = tmpPos ;
            
            childParticle.particleEmitter.emit = true ;
        }
    }
    public void EmitFinish()
    {
        particleEmitter.emit = false;
        if (colliderexist)
        {
            CancelInvoke("RepeatDamage");
            mycollider.enabled = false;
        }
        if ( childParticle != null )
        {
            childParticle.particleEmitter.emit = false ;
        }
    }
    public void DestroyEmitter()
    {
        gameObject.SetActive(false);
    }
    void RepeatDamage()
    {
        // Turning the collider off and on again lets overlapping objects raise fresh trigger
        // entries.
        mycollider.enabled = false;
        mycollider.enabled = true;
    }

    void Update()
    {
        if ( movespeed > 0 )
            myTransform.RotateAround(Vector3.up*(-78.5f), axis ,Time.deltaTime * movespeed);
    }
}
