/*
 * Sets one named animation clip's playback speed once at start.
 */
using UnityEngine;

public class AnimationSpeed : MonoBehaviour
{
	public	string	aniName;
	public	float	speed = 0.3f;

	void Start ()
	{
		animation[aniName].speed = speed;
	}

	void Update ()
	{
		
	}
}
