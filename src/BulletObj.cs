/*
 * Each time it is enabled it waits delay seconds, sends methodName with the bullet stat to the
 * Player-tagged object, then deactivates after duration seconds.
 */
using UnityEngine;
using System.Collections;

public class BulletObj : MonoBehaviour {

	public float delay= 0;
	public float duration= 1;

	GameObject cha;
	public string methodName;
	bulletStat myBulletStat= new bulletStat();

	void Awake () {
		cha = GameObject.FindWithTag ("Player");
	}

	void OnEnable () {
		StartCoroutine (FireOn ());
	}

	IEnumerator FireOn () {
		yield return new WaitForSeconds (delay);
		// The stat is read only now, so a SetBullet call made within the delay is what gets sent.
		cha.SendMessage (methodName, myBulletStat);
		yield return new WaitForSeconds (duration);
		gameObject.SetActive (false);
	}

	public void SetBullet(bulletStat _myStat)
	{
		myBulletStat = _myStat;
		if (myBulletStat._isEnemyBullet) {
			// 적 캐릭에서 쏜 Bullet은 18번 Layer에 있어서 Player와 충돌 체크를 한다.
			gameObject.layer = 18;
		}
	}
}
