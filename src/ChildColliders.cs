/*
 * Pairs colliders with child materials by index. Start caches materials from children mon0 to
 * mon4, and GetColliderIndex returns the material whose slot matches a transform's collider, so
 * both arrays must stay index-aligned.
 */
using UnityEngine;

public class ChildColliders : MonoBehaviour
{
    public Collider[] colliders = new Collider[5];
    private Material[] materials = new Material[5];
    // Use this for initialization
    void Start()
    {
        Transform trans = this.transform;
        for (int i = 0; i < 5; ++i)
        {
            Transform child = trans.Find("mon" + i);
            // Stops at the first missing name, so every later slot stays null.
            if (child == null) break;
            materials[i] = child.renderer.material;
        }

        // With no mon0 child, slot 0 takes the first child's collider and the material of a child
        // named mon.
        if (materials[0] == null)
        {
            colliders[0] = trans.GetChild(0).collider;
            materials[0] = trans.Find("mon").renderer.material;
        }
    }
	public Collider[] GetColliders()
	{
		return colliders;
	}
    public void DisableCollider()
    {
        for (int i = 0; i < colliders.Length; ++i)
        {
            colliders[i].enabled = false;
        }
    }

    public Material GetColliderIndex(Transform _trans)
    {
        Collider col = _trans.collider;
        for (int i = 0; i < colliders.Length; ++i)
        {
            if (col == colliders[i])
            {
                return materials[i];
            }
        }
        // A collider that is not in the array gets null.
        return null;
    }
}
