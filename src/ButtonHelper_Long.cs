/*
 * Stores an inspector-serialized 64-bit id on a GameObject, read and written through the index
 * property.
 */
using UnityEngine;

public class ButtonHelper_Long : MonoBehaviour
{
	[SerializeField] long id;

	public long index
	{
		get { return id; }
		set { id = value; }
	}
}
