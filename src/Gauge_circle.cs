/*
 * Shifts the material's main texture sideways by half the given amount; SetOffset(1) gives offset
 * 0.5.
 */
using UnityEngine;

public class Gauge_circle : MonoBehaviour
{
	Material mymaterial;
	
	void Awake()
	{
		mymaterial = renderer.material;
	}
	
	void OnEnable()
	{
		
	}
	
	public void SetOffset ( float _dx )
	{
		Vector2 newOffset = new Vector2 (_dx*0.5f, 0);

		mymaterial.SetTextureOffset ( "_MainTex", newOffset );
	}
}
