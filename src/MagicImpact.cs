/*
 * EfOn plays the particle system on every child of this object. CastOn does nothing.
 */
using UnityEngine;

public class MagicImpact : MonoBehaviour 
{
	public float delay_impact = 0.5f;
	Transform myTransform;
	
	void Awake()
	{
		myTransform = transform;
	}
	
	public void EfOn(Vector3 _pos)
	{
		var count = transform.childCount;
		for (var i = 0; i < count; i++)
		{
			myTransform.GetChild(i).particleSystem.Play();
		}
	}
	
	public void CastOn()
	{
		
	}
}
