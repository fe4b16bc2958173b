/*
 * Holds an inspector-set array of two attack position transforms.
 */
using UnityEngine;

public class EnemyShootPos : MonoBehaviour 
{
	public Transform[] attackPosTrans = new Transform[2];
}
