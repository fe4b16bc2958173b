/*
 * Loops idle animations: after a random 1 to 4 second start, it alternates idle_npc1 with
 * idle_npc2 or idle_npc3, and each coroutine starts the next.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AI_NPC : MonoBehaviour
{

	private int	action = 1;

	void Start ()
	{
		animation["idle_npc1"].speed = 0.3f;
		animation["idle_npc2"].speed = 0.6f;
		animation["idle_npc3"].speed = 0.6f;
		StartCoroutine(RndMotion(Random.Range(1f,4f)));
	}
	
	IEnumerator RndMotion(float _delay)
	{
		yield return new WaitForSeconds(_delay);
		
		float delay = 0;
		
		if(action == 1)
		{
			// Integer Range excludes 4, so this picks 2 or 3.
			action = Random.Range(2,4);
			delay = Random.Range(1f,2f);
		}else
		{
			action = 1;
			delay = Random.Range(2f,5f);
		}
		
		animation.CrossFade("idle_npc" + action);
		StartCoroutine(RndMotion(delay));
	}
}
