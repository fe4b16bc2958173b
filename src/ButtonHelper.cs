/*
 * Stores an inspector-serialized integer id on a GameObject, read and written through the index
 * property.
 */
using UnityEngine;

public class ButtonHelper : MonoBehaviour
{
	[SerializeField] int id;

	public int index
	{
		get { return id; }
		set { id = value; }
	}
}
