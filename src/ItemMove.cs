/*
 * Flies a collected item up and then back to the Player-tagged object. When it gets close enough
 * in z, it hides itself and reports the pickup through UI_ingame.GetItem.
 */
using UnityEngine;

public class ItemMove : MonoBehaviour {
	Transform myTransform;
	Transform cha;
	private float dy = 40f;
	
	void OnEnable()
	{
		myTransform.rotation = Random.rotation;
		dy = Random.Range(30, 40);
	}
	
	void Awake()
	{
		myTransform = transform;
		cha = GameObject.FindWithTag("Player").transform;
	}
	
	void Start()
	{
		gameObject.SetActive(false);
	}
	
	public void DestroyObj()
	{
		myTransform.position = Vector3.up * 300f;
		gameObject.SetActive(false);
		GameObject.FindWithTag("ui").GetComponent<UI_ingame>().GetItem();
	}
	
	void Update()
	{
		if (dy > 0f)
		{
			myTransform.position += Vector3.up * dy * Time.deltaTime;
			
		}
		else
		{
			if (-myTransform.position != Vector3.zero)
			{
				myTransform.position += Vector3.Normalize(cha.position - myTransform.position) * Time.deltaTime * -dy;
			}
			 
			if (myTransform.position.z - cha.position.z < 1f)
			{
				DestroyObj();
			}
		}
		// dy falls by 90 each second, so a start of 30 to 40 rises for under half a second. After
		// that, -dy is positive and acts as a homing speed that keeps growing.
		dy -= Time.deltaTime * 90f;
	}
}
