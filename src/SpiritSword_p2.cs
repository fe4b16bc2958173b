using UnityEngine;

/// <summary>
/// One of SpiritSword2's two swords: FireSword sends it at a target, and on reaching it the target
/// is hit with the rigidbody mass as power; it then returns to hover over its owner.
/// </summary>
public class SpiritSword_p2 : MonoBehaviour
{
	public float speed = 60f;

	Transform myTransform;
	Transform target;
	Cha_Control script_cha;
	bulletStat myBulletStat = new bulletStat();

	void Awake()
	{
		myTransform = transform;
		script_cha = GameObject.FindWithTag("Player").GetComponent<Cha_Control>();
	}

	public void FireSword(Transform _target)
	{
		target = _target;
		gameObject.SetActive(true);
	}

	public void FinishSword()
	{
		target = null;
		gameObject.SetActive(false);
	}

	void Update()
	{
		if (target == null)
		{
			if (myTransform.parent != null)
			{
				myTransform.position = Vector3.MoveTowards(myTransform.position, myTransform.parent.position + Vector3.up * 3f, Time.deltaTime * speed * 0.2f);
			}
			return;
		}

		Vector3 dir = target.position - myTransform.position;
		if (dir != Vector3.zero)
		{
			myTransform.forward = dir;
		}
		myTransform.position = Vector3.MoveTowards(myTransform.position, target.position, Time.deltaTime * speed);

		if (myTransform.position == target.position)
		{
			myBulletStat._initPower = (int)rigidbody.mass;
			myBulletStat._attribute = 4;
			script_cha.BulletShootImpact(target, target.position, myBulletStat);
			target = null;
		}
	}
}
