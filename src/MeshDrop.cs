/*
 * Tosses an object up, lets it fall under simulated gravity onto a ground height and bounces it
 * with damping, hiding it once the bounces get small. Meanwhile it drifts sideways and spins.
 */
using UnityEngine;

public class MeshDrop : MonoBehaviour {
	Transform myTransform;
	float dy;
	Vector2 targetPos;
	Vector3 mypos;
	int rot;
	bool dropOn;
	public int groundPosY;
	
	void Awake()
	{
		myTransform = transform;
	}

	public void DropOn()
	{
		dropOn = true;
		Init();
	}

	void Init()
	{
		mypos = myTransform.position;
		dy = 20;
		// Spin in degrees per second; the integer Range excludes 500.
		rot = Random.Range(-500, 500);
		// The drift target lies 1 to 1.5 units along +x from the start, in the x-z plane.
		targetPos = new Vector2(Random.Range(1f, 1.5f), 0) + new Vector2(mypos.x, mypos.z);
		myTransform.rotation = Random.rotation;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(!dropOn) return;
		// On touching the ground, the vertical speed reverses and keeps 40%. An impact at -20
		// rebounds at 8, and the next impact at about -8 rebounds at 3.2, which is below 4 and
		// ends the drop.
		if(mypos.y < groundPosY)
		{
			dy = -0.4f *dy;
			mypos.y = groundPosY;
			if(dy <4f)
			{
				gameObject.SetActive(false);
				dropOn = false;
			}
		}
		else
		{
			dy -= Time.deltaTime * 70f;
			mypos.y += dy * Time.deltaTime;
			Vector2 tempPos = new Vector2(mypos.x, mypos.z);
			// Moves a fixed fraction of the remaining distance each frame, easing toward the
			// target.
			tempPos = Vector2.Lerp(tempPos, targetPos, Time.deltaTime * 2f);
			mypos.x = tempPos.x;
			mypos.z = tempPos.y;
		}
		myTransform.position = mypos;

		myTransform.Rotate(Vector3.up * rot * Time.deltaTime);
	}
}
