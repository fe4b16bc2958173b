/*
 * Drives a pet during stages. It follows its owner much like the house pet, and on a repeating
 * timer it rises above the owner, swells, snaps back to size and fires a pooled bullet. InitPet
 * must run first, since it sets the owner, picks the bullet prefab and damage from the owner's pet
 * abilities and starts the first cycle. Each cycle's coroutine starts the next, and shootOn stops
 * Update's follow movement while the pet rises and swells. DestroyObj removes the shadow and every
 * pooled bullet along with the pet.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PetMove_Stage : MonoBehaviour {

	Animation myAnimation;
	Transform myTransform;
	Transform cha;
	Transform shadow;
	GameObject bullet;

	float attackRate;
	Cha_Control script_cha;
	bulletStat myBulletStat;

	int cur_dx = 2;
	int dx = 2;

	Vector3 originScale;
	Vector3 originDir = Vector3.forward;
	/// <summary>
	/// Pool filled by SetBullet; inactive bullets are reused before new ones are made.
	/// </summary>
	List<Transform> c_bullet = new List<Transform> ();

	/// <summary>
	/// True during the rise-and-swell phase, so Update leaves positioning to the coroutine.
	/// </summary>
	bool shootOn;
	/// <summary>
	/// Follow lerp rate; it drops to 0.5 for half a second after each shot.
	/// </summary>
	float speed = 3.0f;

	void Awake () {
		myAnimation = animation;
		myTransform = transform;
		myTransform.localScale *= 0.8f;
		// A Player-tagged object with Cha_Control must exist when the pet is spawned, or this
		// throws.
		script_cha = GameObject.FindWithTag ("Player").GetComponent<Cha_Control> ();
	}

	// Use this for initialization

	void Start () {
		myAnimation["run"].speed = 0.3f;
		// Captured after Awake's 0.8 shrink, so each swell returns to that reduced size.
		originScale = myTransform.localScale;
	}

	public void InitPet (bool _isEnemy, int _chaIndex, int _grade, TalvoLio.KnightPlayer _player, Transform _shadow) {

		if (_isEnemy) {
			// Only the sign of z matters later, as the facing; LookRotation ignores the length of
			// 3.
			originDir = -Vector3.forward * 3;
		} else {
			originDir = Vector3.forward * 3;
		}

		cha = _player.body;

		// Attack Info
		float boostMelee = _player.GetAbilityValue (TalvoLio.eAbilityType.pet_attack_boost_melee);	// 근접 공격력
		float boostRange = _player.GetAbilityValue (TalvoLio.eAbilityType.pet_attack_boost_range);	// 원거리 공격력
		float boostGun = _player.GetAbilityValue (TalvoLio.eAbilityType.pet_attack_boost_gun);		// 총 공격력
		float boostMagic = _player.GetAbilityValue (TalvoLio.eAbilityType.pet_attack_boost_magic);	// 마법 공격력

		string bulletPrefab = "bullet_pet_1_";
		// Prefab priority is range, then gun, then magic, with melee's prefab as the fallback.
		if (boostRange > 0.0f) {
			bulletPrefab = "bullet_pet_2_";
		} else if (boostGun > 0.0f) {
			bulletPrefab = "bullet_pet_3_";
		} else if (boostMagic > 0.0f) {
			bulletPrefab = "bullet_pet_4_";
		}

		// Example: attackUI 1000 with boosts of 10 and 5 gives 1000 * 15 * 0.01 = 150, truncated
		// to int.
		int defaultAttack = (int)((int)_player.attackUI * (boostMelee + boostRange + boostGun + boostMagic) * 0.01f);
		attackRate = _player.GetAbilityValue (TalvoLio.eAbilityType.pet_attackRate_boost);


		shadow = _shadow;
		// Example path for grade 3 with a range boost: BulletPet/bullet_pet_2_3. The prefab must
		// exist, because SetBullet uses it at once.
		bullet = (Resources.Load ("BulletPet/" + bulletPrefab + _grade.ToString ()) as GameObject);

		myBulletStat = new bulletStat();
		myBulletStat._initPower = defaultAttack;
		myBulletStat._damage = defaultAttack;
		myBulletStat._chaIndex = (short)_chaIndex;
		myBulletStat._isEnemyBullet = _isEnemy;
		myBulletStat._isPvpBullet = true;

		// One bullet is pooled up front, and the -3 offset shortens only the first wait.
		SetBullet ();
		ActionStart (-3.0f);
	}

	Transform SetBullet () {
		// Each bullet is a copy of the prefab loaded in InitPet and must carry a Bullet_Pet1
		// component.
		Transform newBullet = (Transform)Instantiate (bullet.transform);
		newBullet.GetComponent<Bullet_Pet1> ().SetBullet (myBulletStat);
		c_bullet.Add (newBullet);
		return newBullet;
	}
	
	public void DestroyObj () {

		if (shadow != null) {
			Destroy (shadow.gameObject);
		}

		for (int i = 0; i < c_bullet.Count; i++) {
			Destroy (c_bullet[i].gameObject);
		}

		Destroy (gameObject);
	}

	void ActionStart (float _plusDelay) {
		// Example: 4.4 - 1 attackRate - 3 = 0.4, which the floor raises to 0.5 for the first shot.
		float delay = Random.Range (4.0f, 5.0f) - attackRate + _plusDelay;
		delay = Mathf.Max (delay, 0.5f);
		StartCoroutine(ActionStartLoop(delay));
	}

	IEnumerator ActionStartLoop (float _delay) {

		// The countdown runs only while Cha_Control reports a target for this pet's character
		// index; otherwise it waits frame by frame without spending delay.
		while (_delay > 0.0f) {
			if(script_cha.GetTargetObj(myBulletStat._chaIndex) == null) {
				yield return null;
			} else {
				_delay -= 0.1f;
				yield return new WaitForSeconds(0.1f);
			}
		}

		shootOn = true;

		Vector3 actionPos = myTransform.position;
		// The pet rises toward 12 units above the owner and stops within 1 unit, because the lerp
		// alone only approaches the goal.
		actionPos.y = cha.position.y + 12.0f;

		while (actionPos.y - myTransform.position.y > 1.0f) {
			myTransform.position = Vector3.Lerp (myTransform.position, actionPos, Time.deltaTime * 6.0f);
			yield return null;
		}

		Vector3 targetScale = originScale * 1.5f;

		// Growth is 1 unit per second on every axis until x reaches 1.5 times the stored scale;
		// for example, going from 0.8 to 1.2 takes 0.4 seconds.
		while (myTransform.localScale.x < targetScale.x) {
			myTransform.localScale += Vector3.one * Time.deltaTime;
			yield return null;
		}

		myTransform.localScale = originScale;

		Transform curBullet = null;
		// The first inactive bullet is reused; a new one is made only when all are active.
		for (int i = 0; i < c_bullet.Count; i++) {
			if (c_bullet[i].gameObject.activeInHierarchy == false) {
				curBullet = c_bullet[i];
				break;
			}
		}

		if (curBullet == null) {
			curBullet = SetBullet();
		}

		curBullet.position = myTransform.position;
		curBullet.gameObject.SetActive(true);

		// For half a second the pet follows slowly, drifting back down before the next cycle is
		// scheduled.
		speed = 0.5f;
		shootOn = false;
		yield return new WaitForSeconds (0.5f);
		speed = 3.0f;
		// Each cycle schedules the next, so the loop repeats for the pet's lifetime.
		ActionStart (0.0f);
	}

	// Update is called once per frame

	void Update () {

		if (cha == null) {
			return;
		}

		// The shadow keeps tracking even while shootOn pauses movement.
		if (shadow != null) {
			Vector3 shadowPos = myTransform.position;
			shadowPos.y = 0.2f;
			shadow.position = shadowPos;
		}

		if (shootOn) {
			return;
		}

		if (myTransform.position.x > cha.position.x) 
			cur_dx = dx;
		else
			cur_dx = -dx;

		if (cha != null) {
			// Same side rule as the house pet, but the target is 2 units above the owner instead
			// of 1.
			Vector3 chaPos = cha.position + new Vector3(0.0f, 2.0f, -2.0f) + Vector3.right * cur_dx;
			Vector3 dir = chaPos - myTransform.position;
			float zAbs = Mathf.Abs (dir.x);
			
			// Replacing z with originDir's value keeps the pet leaning toward its side's forward
			// while it turns left or right toward the target.
			dir.z = originDir.z;
			
			myTransform.position = Vector3.Lerp (myTransform.position, chaPos  + (Vector3.up * zAbs), Time.deltaTime * speed);
			
			if (zAbs > 1.0f) {
				myTransform.rotation = Quaternion.Lerp (myTransform.rotation, Quaternion.LookRotation (dir), Time.deltaTime * 5.0f);
			} else {
				// Near the target the pet settles to face originDir: +z for the player's pets, -z
				// for enemy pets.
				myTransform.rotation = Quaternion.Lerp (myTransform.rotation, Quaternion.LookRotation (originDir), Time.deltaTime * 5.0f);
			}
		}

	}
}
