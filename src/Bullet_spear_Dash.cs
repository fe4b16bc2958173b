/*
 * Dash effect that waits 0.4 s after each enable, stretches along z while creeping forward until
 * its z scale passes 3, and then snaps to (2,2,4). After that it shrinks in z by 3 per second,
 * about 1.3 s, and deactivates below 0.1.
 */
using UnityEngine;

public class Bullet_spear_Dash : MonoBehaviour
{
	Transform myTransform;
	Vector3 originscale;
	float delay;
	bool shoot;

	void Awake ()
	{
		myTransform = transform;
		originscale = myTransform.localScale;
	}

	void OnEnable ()
	{
		myTransform.localScale = originscale;
		delay = 0;
		shoot = false;
	}

	void Update ()
	{
		if(delay < 0.4f)
		{
			delay += Time.deltaTime;
		}
		else if(!shoot)
		{
			myTransform.position += myTransform.forward * Time.deltaTime*1.5f;
			
			myTransform.localScale += Vector3.forward * 30f*Time.deltaTime;
			if(myTransform.localScale.z > 3)
			{
				myTransform.localScale = Vector3.one*2f+Vector3.forward*2;
				shoot = true;
			}
		}
		else if(shoot)
		{
			myTransform.localScale -= Vector3.forward * 3f*Time.deltaTime;
			myTransform.position += myTransform.forward * Time.deltaTime*0.5f;
			if(myTransform.localScale.z < 0.1f)
			{
				gameObject.SetActive(false);
			}
		}
	}
}
