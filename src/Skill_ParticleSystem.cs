/*
 * Plays the attached particle system when MagicStart is called and stops it duration seconds later
 * from a coroutine, leaving the object active.
 */
using System.Collections;
using UnityEngine;

public class Skill_ParticleSystem : MonoBehaviour
{
    public float duration = 3;

    void Awake()
    {
    }
    void OnEnable()
    {
    }
    public void MagicStart()
    {
        particleSystem.Play();
        StartCoroutine(CastOff( ));
    }
    IEnumerator CastOff( )
    {
        yield return new WaitForSeconds(duration);
        particleSystem.Stop();
    }
}
