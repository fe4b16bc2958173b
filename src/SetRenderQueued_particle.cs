/*
 * Same render-queue setting, applied to the legacy ParticleRenderer; queue is 0 unless set in the
 * inspector.
 */
using UnityEngine;

public class SetRenderQueued_particle : MonoBehaviour
{
    public int queue;
    public bool sharedTexture;
    // Use this for initialization
    void Start()
    {
        if (sharedTexture)
            GetComponent<ParticleRenderer>().sharedMaterial.renderQueue = queue;
        else
            GetComponent<ParticleRenderer>().material.renderQueue = queue;
    }
}
