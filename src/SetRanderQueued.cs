/*
 * Sets the render queue once; sharedTexture edits the shared material for all its users, otherwise
 * a per-renderer copy.
 */
using UnityEngine;

public class SetRanderQueued : MonoBehaviour
{
    public bool sharedTexture = false;
    public int queue=4000;

    void Start()
    {
        if (sharedTexture)
            renderer.sharedMaterial.renderQueue = queue;
        else
            renderer.material.renderQueue = queue;
    }
}
