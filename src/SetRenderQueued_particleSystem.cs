/*
 * Sets the ParticleSystem renderer's render queue once in Start, on the shared material or a
 * per-renderer copy.
 */
using UnityEngine;

public class SetRenderQueued_particleSystem : MonoBehaviour
{
    public int queue;
    public bool sharedTexture;
    void Start()
    {
        if(sharedTexture)
            GetComponent<ParticleSystem>().renderer.sharedMaterial.renderQueue = queue;
        else
            GetComponent<ParticleSystem>().renderer.material.renderQueue = queue;
    }
}
