/*
 * Stretches a 3D bar mesh to a fraction of its width and keeps it floating above a target. Awake
 * caches the first child's mesh width and hides the object. Init must run before SetLength has any
 * effect. Once a value other than 1 arrives, Update follows the target and hides the gauge if the
 * target is gone.
 */
using UnityEngine;

public class Gauge_3d : MonoBehaviour 
{	
	Transform myTransform;
	Transform gauge;
	Mesh mymesh;
	Transform target;
	float boundX = 1f;
	float height = 5.0f;
	
	bool show = false;
	bool init = false;
	
	void Awake () 
	{
		myTransform = transform;
		gauge = myTransform.GetChild(0);
		mymesh = gauge.GetComponent<MeshFilter>().mesh;
		boundX = mymesh.bounds.size.x;
		
		gameObject.SetActive (false);
	}
	
	public void Init( Transform _target, float _height )
	{
		target = _target;
		SetLength (1);
		init = true;
		height = _height;
	}
	
	void Disappear()
	{
		gameObject.SetActive (false);
		show = false;
	}
	
	public void SetLength( float _value )
	{
		if( !init )
		{
			return;
		}
		_value = Mathf.Max (0f, _value);
		
		if( _value != 1f )
		{
			show = true;
		}
		
		// A value at or below zero hides the gauge and clears init, so Init is needed again.
		if( _value <= 0 )
		{
			init = false;
			Disappear();
			return;
		}
		
		gameObject.SetActive (true);
		
		Vector3 [] vertices = mymesh.vertices;
		for(int x=0; x < vertices.Length ; x++)
		{
			if( vertices[x].x < 0 )
			{
				// Vertices with negative x form the left edge, placed at -value times the full
				// width; e.g. width 2 and value 0.5 gives -1. Vertices at or right of zero stay
				// put.
				vertices[x].x = -_value*boundX;
			}
		}
		
		mymesh.vertices = vertices;
		mymesh.RecalculateBounds();	
	}
	
	void Update () 
	{
		if( show )
		{
			if( target != null )
			{
				myTransform.position = target.position + Vector3.up * height;
			}
			else
			{
				Disappear();
			}
		}
	}
}
