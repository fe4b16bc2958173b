/*
 * Scrolls this mesh's texture by adding an offset to the four UVs cached in Awake, so offsets
 * never accumulate.
 */
using UnityEngine;

public class Gauge_UV : MonoBehaviour 
{
	Mesh thismesh;
	Vector2[] originUV = new Vector2[4];
	
	void Awake()
	{
		thismesh = GetComponent<MeshFilter> ().mesh;
		originUV = thismesh.uv;
	}
	
    public void UvMove(Vector2 _amount) 
	{
		thismesh.uv = new Vector2[] {originUV[0] + _amount, originUV[1] + _amount, originUV[2] + _amount, originUV[3] + _amount};
	}
}
