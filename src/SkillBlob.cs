/*
 * Keeps up to five orbs circling a followed target. SetInit binds the target and adds three orbs,
 * and Update must not run before it, or the object turns itself off. Each orb has an empty anchor
 * object parented to this spinning transform. The orbs themselves stay unparented and glide toward
 * their anchors every frame.
 */
using UnityEngine;

public class SkillBlob : MonoBehaviour {
	
	Transform						target;
	Transform						myTransform;
	
	public Transform				orb;
	int								maxOrb;
	/// <summary>
	/// Slots are indexed by maxOrb. An orb hidden by Absorb stays in its slot and is shown again by
	/// the next AddOrb.
	/// </summary>
	Transform[]						c_orb = new Transform[5];
	Transform[]						orbPos = new Transform[5];
	
	bool							setOn;
	
	void Awake()
	{
		myTransform = transform;
	}
	
	public void SetInit(Transform _parent)
	{
		target = _parent;
		AddOrb();
		AddOrb();
		AddOrb();
		setOn = true;
	}
	
	public void AddOrb()
	{
		if (c_orb[maxOrb] != null)
			c_orb[maxOrb].gameObject.SetActive(true);
		else
		{
			// A new orb is not parented, so it reaches its ring position only through the Lerp in
			// Update.
			c_orb[maxOrb] = (Transform)Instantiate( orb, Vector3.zero, Quaternion.identity );
			
			GameObject newObject = new GameObject("aaaaaa");
			orbPos[maxOrb] = newObject.transform;
			orbPos[maxOrb].parent = myTransform;
		}
		
		maxOrb ++;
		
		ArrangeOrb();
	}
	
	void ArrangeOrb()
	{
		for (int i=0; i<maxOrb; i++)
		{
			orbPos[i].position = myTransform.position + Vector3.forward * 4;
			// Spacing uses integer division: with 3 orbs, 360/3 = 120 puts the anchors at 0, 120
			// and 240 degrees, 4 units from the centre.
			orbPos[i].RotateAround(myTransform.position, Vector3.up, 360/maxOrb * i);
		}
	}
	
	public void Absorb(Transform _target)
	{
		if (maxOrb <= 0)
			return;
		
		maxOrb --;
		c_orb[maxOrb].gameObject.SetActive(false);
		
		if (maxOrb>0)
			ArrangeOrb();
	}
	
	void Update()
	{
		if (!setOn)
		{
			gameObject.SetActive(false);
			return;
		}
		
		myTransform.Rotate(Vector3.up * Time.deltaTime * 40);
		myTransform.position = target.position + Vector3.up;
		
		for (int i=0; i<maxOrb; i++)
		{
			// Each orb's rate is 2+i, so later orbs close the gap faster.
			c_orb[i].position = Vector3.Lerp(c_orb[i].position, orbPos[i].position, Time.deltaTime * (2+i));
		}
	}
}
