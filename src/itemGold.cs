/*
 * Plain data record pairing an active flag and a type number with a transform.
 */
using UnityEngine;

public class itemGold  {

	public bool _active;
	public int _type;
	public Transform _trans;
}
