/*
 * Builds a single textured quad as a child of this object, with an optional trigger sphere and an
 * optional component added by name.
 */
using UnityEngine;

public class MakeUI : MonoBehaviour 
{
	public Material main_material;

	void Start () {
	
	}
	
	/// <summary>
	/// The vertices span half the given size on each side of the origin, and _skew shifts only the
	/// top edge, by half its value. For example, size (2,1) with skew 0.4 puts the top corners at x
	/// -0.8 and 1.2 and the bottom corners at -1 and 1.
	/// </summary>
	public Transform CreatCustomPlane(Vector2 _size, float _collidersize, Vector3 _pos, Vector2 _leftbottomUV, Vector2 _rightupUV, string _name, string _scriptname, float _skew)
	{
		GameObject new_obj = new GameObject(_name);
		
		MeshFilter new_mesh= new_obj.AddComponent<MeshFilter>();
		Mesh cur_mesh=new Mesh();
		
		if(_collidersize>0)
		{
			SphereCollider col= new_obj.AddComponent<SphereCollider>();
			col.radius=_collidersize;
			col.isTrigger=true;
		}		
		new_obj.AddComponent<MeshRenderer>();

		cur_mesh.vertices=new Vector3[]{
			new Vector3(-_size.x+_skew, _size.y, 0)*0.5f,
			new Vector3(_size.x+_skew, _size.y, 0)*0.5f,
			new Vector3(-_size.x, -_size.y, 0)*0.5f,
			new Vector3(_size.x, -_size.y, 0)*0.5f	};
		
		// UVs follow the vertex order: the top-left vertex gets the left u and top v, so the
		// rectangle between the two UV corners maps onto the quad.
		cur_mesh.uv=new Vector2[]{
			new Vector2(_leftbottomUV.x,_rightupUV.y),
			new Vector2(_rightupUV.x, _rightupUV.y),
			new Vector2(_leftbottomUV.x, _leftbottomUV.y),
			new Vector2(_rightupUV.x, _leftbottomUV.y)};
		
		
		Renderer renderer=new_obj.renderer;	
		renderer.receiveShadows=false;
		renderer.castShadows=false;
			
		renderer.sharedMaterial= main_material;
		
		// The two triangles share the edge from vertex 1 to vertex 2.
		cur_mesh.triangles=new int[]{0, 1, 2, 2, 1, 3};
		cur_mesh.RecalculateNormals();
		new_mesh.mesh=cur_mesh;
							
		// The offset is added in world space before parenting, and assigning the parent keeps that
		// world position.
		new_obj.transform.position+=_pos;
		new_obj.transform.parent=transform;
		new_obj.layer=gameObject.layer;
		
		if(_scriptname!=null)
		{
			new_obj.AddComponent(_scriptname);
		}
		
		return new_obj.transform;
	}
}
