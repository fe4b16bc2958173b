/*
 * Makes a short burst of hit sparks: ParticleOn turns emission on, and Update turns it off once
 * just over 0.1 seconds has passed, then resets the timer.
 */
using UnityEngine;

public class Pt_hit : MonoBehaviour {

	private bool pton;
	private float s_delay;
	ParticleEmitter myparticle;

	// Use this for initialization

	void Start () {
	
		myparticle = particleEmitter;
		myparticle.emit = false;
	}
	
	/// <summary>
	/// A call during a burst does not reset the timer, so the burst ends on its original schedule.
	/// </summary>
	public void ParticleOn()
	{
		myparticle.emit = true;
		pton = true;

	}

	void Update () {

		if(pton)
		{
			if(s_delay > 0.1f)
			{
				myparticle.emit = false;
				pton = false;
				s_delay = 0;
			}
			else 
			{
				s_delay += Time.deltaTime;
			}
		}

	
	}
}
