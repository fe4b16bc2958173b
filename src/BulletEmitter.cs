using UnityEngine;
using System.Collections;

/// <summary>
/// A skill's damaging area: MagicStart shows it for duration seconds, moving it forward along the
/// ground, and whatever enters its trigger meanwhile is hit with the stat given by SetBullet.
/// </summary>
public class BulletEmitter : MonoBehaviour
{
	public float speed = 0f;
	public float duration = 1f;

	Transform myTransform;
	Cha_Control script_cha;
	bulletStat myBulletStat = new bulletStat();
	bool fire;

	void Awake()
	{
		myTransform = transform;
		script_cha = GameObject.FindWithTag("Player").GetComponent<Cha_Control>();
	}

	public void SetBullet(bulletStat _bullet)
	{
		myBulletStat = _bullet;
		gameObject.layer = _bullet._isEnemyBullet ? 18 : 16;
	}

	public void MagicStart()
	{
		gameObject.SetActive(true);
		StopAllCoroutines();
		StartCoroutine(Emit());
	}

	IEnumerator Emit()
	{
		fire = true;
		float delay = duration;
		while (delay > 0f)
		{
			if (speed != 0f)
			{
				myTransform.RotateAround(-Vector3.up * 78.5f, Vector3.Cross(Vector3.up, myTransform.forward), speed * Time.deltaTime);
			}
			delay -= Time.deltaTime;
			yield return null;
		}
		fire = false;
	}

	void OnTriggerEnter(Collider other)
	{
		if (fire)
		{
			script_cha.BulletShootImpact(other.transform, other.bounds.center, myBulletStat);
		}
	}
}
