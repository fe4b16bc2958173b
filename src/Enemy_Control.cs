/*
 * Drives one enemy on a curved play surface, a cylinder of radius 78.5 whose axis runs along x
 * through (0, -78.5, 0). Respawn calls SetStat to set stats, bullet setup and the entrance for
 * each kind. Update then runs a small state machine keyed on which animation is playing: moving
 * steps the enemy along the surface, the attack clip aims, the impact clip fires one volley
 * through BulletManager, and idle counts down to the next SetAction choice. BulletHit applies
 * damage, resistance, knockback and status coroutines, which share the status and hitImpact flags.
 * DestroyObj tears the enemy down once, guarded by life.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class Enemy_Control : MonoBehaviour
{
	private Transform myTransform;
	private Transform target;
	private Animation myAnimation;
	private Quaternion targetRot;
	
	/// <summary>
	/// Current hit points; BulletHit and the poison coroutine subtract from it and call DestroyObj
	/// once it is zero or below.
	/// </summary>
	private ObscuredInt hp = 10;
	private ObscuredInt maxHp = 10;
	private ObscuredInt power = 10;
	/// <summary>
	/// Added to the 0–99 roll in SetAction, so higher levels attack more often, and divided by 24
	/// in SetStat to raise bulletLevel.
	/// </summary>
	private ObscuredShort level = 1;
	
	private Vector3 shadowPos;
	/// <summary>
	/// Set once the enemy comes within z &lt; 40; until then Shoot returns early and Update skips
	/// the animation-driven behaviour.
	/// </summary>
	private ObscuredBool battleReady = false;
	/// <summary>
	/// Latches after one shot per attack_enemy_i clip so each attack fires once; the aiming
	/// attack_enemy clip clears it again.
	/// </summary>
	private ObscuredBool attackImpact = false;
	private ObscuredBool life = true;
	
	private bool flying;
	/// <summary>
	/// Seconds left before the next SetAction; it only counts down while idle and for non-flying
	/// enemies.
	/// </summary>
	private float delay_behavior;
	/// <summary>
	/// Knockback angular speed in degrees per second around the surface axis, decayed to zero at
	/// 120 per second in Update.
	/// </summary>
	private float rotX;
	
	/// <summary>
	/// Resistance percentages; BulletHit reads the entry at the bullet attribute minus one.
	/// </summary>
	private short[] attribute = new short[4];
	private int objIndex;
	
	/// <summary>
	/// Degrees already travelled in the current move clip; kinds up to 2 stop advancing at 4.
	/// </summary>
	private float moveZ;
	/// <summary>
	/// Target x that the move clip eases toward; SetRndPosX sets it as an absolute x, FlyingMove as
	/// the spawn x.
	/// </summary>
	private float sideX;

	private Cha_Control script_cha;
	private Respawn script_spawn;
	private BulletManager script_bullet;
	private ChildColliders script_collider;
	private Material myMaterial;
	
	private int enemyKind;
	private Transform shadow;
	private Vector3 originScale;
	private AnimationState tempAni;
	/// <summary>
	/// Clip name suffix, empty for the normal attack or "2" for the second boss attack; Update and
	/// Shoot both compare against it.
	/// </summary>
	private string attackIndexNum = string.Empty;
	private int extraAttackRate;
	
	/// <summary>
	/// Radial launch speed during a jump; Update multiplies it by 5 and lowers it by 30 per second,
	/// so the enemy rises and then falls.
	/// </summary>
	private float jumpY;
	private bool jump;
	private float bounceX;
	/// <summary>
	/// Allows one horizontal bounce reversal per knockback; BackSlide clears it.
	/// </summary>
	private bool reflect;
	/// <summary>
	/// True while a hit flash is showing, so overlapping hits don't stack flashes.
	/// </summary>
	private bool hitImpact;
	
	private int bulletIndex1;
	private int bulletIndex2;
	private int bulletKind1;
	private int bulletKind2;
	private int bulletLevel = 1;
	
	/// <summary>
	/// 0 with no status effect, 1 while freeze or poison runs; both of those coroutines exit at
	/// once if it is already set.
	/// </summary>
	private int status;
	/// <summary>
	/// While true, BulletHit returns 0 and deals no damage; set for bosses at spawn and cleared by
	/// BossShow.
	/// </summary>
	private bool bossAppear;
	private int rotSpeed = 10;
	private Vector3 lookDir;

	/// <summary>
	/// Both tagged objects must exist at spawn, since the lookups are used without null checks.
	/// </summary>
	void Awake ()
	{
		myTransform = transform;
		myAnimation = animation;
		script_collider = GetComponent<ChildColliders>();
		script_bullet = GameObject.FindWithTag("bulletManager").GetComponent<BulletManager>();
	 
		Transform foundCha = GameObject.FindWithTag("Player").transform;
		script_cha = foundCha.GetComponent<Cha_Control> ();
		target = foundCha;
	}
	
	// Use this for initialization
	void Start ()
	{
		myAnimation ["idle_enemy"].speed = 0.1f;
		myAnimation ["ready_enemy"].speed = 0.2f;
		
		myAnimation ["attack_enemy"].speed = 0.4f;
		myAnimation ["guard_enemy"].speed = 0.25f;
		myAnimation ["hit_left"].speed = 0.4f;
		myAnimation ["hit_right"].speed = 0.4f;
		myAnimation ["down_enemy"].speed = 0.2f;
		myAnimation ["move_enemy"].speed = 0.3f;
		myAnimation ["dead_enemy"].speed = 0.4f;
		myAnimation ["down_hit_enemy"].speed = 0.3f;
		myAnimation ["faint"].speed = 0.2f;
		
		// Higher layers override lower ones, so hit reactions (1), faint (2), landing (3) and
		// death (4) play over the layer-0 idle, ready, move and attack clips.
		myAnimation ["down_enemy"].layer = 3;
		myAnimation ["dead_enemy"].layer = 4;
		myAnimation ["down_hit_enemy"].layer = 4;
		myAnimation ["faint"].layer = 2;
		myAnimation ["hit_left"].layer = 1;
		myAnimation ["hit_right"].layer = 1;

		myAnimation ["dead_enemy"].wrapMode = WrapMode.Once;
	}

	/// <summary>
	/// Worked bulletLevel: _bulletLevel 1 at level 50 gives 1 + 2 + 2 = 5 through integer division,
	/// while level 200 gives 11, which is clamped to 7.
	/// </summary>
	public void SetStat(Respawn _script, short _level, int _hp, int _atk, int _def, int _enemyKind, short[] _attribute, int _index, Transform _shadow, 
	                    int _bulletIndex1, int _bulletIndex2, int _bulletKind1, int _bulletKind2, int _bulletLevel, int _gameMode)
	{
		script_spawn = _script;
		shadow = _shadow;
		level = _level;
		enemyKind = _enemyKind;
		maxHp = _hp;
		power = _atk;
		hp = maxHp;
		attribute = _attribute;
		objIndex = _index;
		bulletIndex1 = _bulletIndex1;
		bulletIndex2 = _bulletIndex2;
		bulletKind1 = _bulletKind1;
		bulletKind2 = _bulletKind2;
		bulletLevel = _bulletLevel + _level / 24 + 2;
		bulletLevel = Mathf.Clamp(bulletLevel, 1, 7);
		 
		// Only enemies with a mon child get a material, and the flash and status coroutines write
		// to it.
		if(myTransform.Find("mon") != null)
		{
			myMaterial = myTransform.Find("mon").renderer.material;
		}
	 
		// Default and jump kinds spawn at a random x with scale 0.7–0.9; flyers run FlyingMove;
		// bosses start at zero scale and are revealed in Update once battleReady.
		switch(enemyKind)
		{
			default :
				myTransform.position = Vector3.right * Random.Range (-9f, 9f);
				myTransform.localScale *= Random.Range (0.7f, 0.9f);
				originScale = myTransform.localScale;
				
				// The shadow follows the random scale: scale 0.8 gives 4.8 by 4.88.
				shadow.localScale = new Vector3(6f, 1f, 6.1f) * originScale.x;
				break;
				
			case 5 : //flying
				flying = true;
				myTransform.rotation = Quaternion.Euler(0f, 180f, 0f);

				// Game mode 7 widens the flight spread to x ±14 and height up to 24, instead of ±8
				// and 12.
				if(_gameMode != 7)
				{
					StartCoroutine(FlyingMove(8f, 12f));
				}
				else
				{
					StartCoroutine(FlyingMove(14f, 24f));
				}
				
				originScale = myTransform.localScale;
				shadow.localScale = new Vector3(6f, 1f, 6.1f) * originScale.x;
				break;
				
			case 0 : //jump
				myTransform.position = Vector3.right * Random.Range (-9f, 9f);
				myTransform.localScale *= Random.Range (0.7f, 0.9f);
				originScale = myTransform.localScale;
				
				// The spawn point is on the surface and jumpY is zero, so the first Update after
				// this lands the enemy and plays the landing clip.
				jump = true;
				myTransform.rotation = Quaternion.Euler(0f, 180f, 0f);
				
				shadow.localScale = new Vector3(6f, 1f, 6.1f) * originScale.x;
				break;

			case 10 : //boss1
				bossAppear = true;
				originScale = myTransform.localScale;
				// Update restores originScale when the boss reaches z < 40.
				myTransform.localScale = Vector3.zero;
				
				myAnimation.Stop();
				myAnimation ["move_enemy"].speed = 0.3f;
				
				shadow.localScale = new Vector3(14f, 1f, 14.1f);
				break;
			
			case 1000 : //boss2
				bossAppear = true;
				originScale = myTransform.localScale;
				myTransform.localScale = Vector3.zero;
							
				myAnimation.Stop();
				myAnimation ["move_enemy"].speed = 0.3f;
				myAnimation ["attack_enemy2"].speed = 0.4f;
				
				shadow.localScale = new Vector3(20f, 1f, 20.1f);
				break;
		}
	}
	
	/// <summary>
	/// Flying life: the enemy starts 8 to _rangeY units outside the surface radius and swings
	/// around the axis at 60 degrees per second until z ≤ 40. It then creeps in at 3 units per
	/// second to z ≤ 35 and starts one attack. After 3 seconds it shrinks away and leaves through
	/// DestroyObj(-1), which skips the kill effects.
	/// </summary>
	System.Collections.IEnumerator FlyingMove(float _rangeX, float _rangeY)
	{
		sideX = Random.Range(-_rangeX, _rangeX);
		float targetPosY = Random.Range(8f, _rangeY);
		Vector3 startPos = new Vector3(sideX, -78.5f, 78.5f + targetPosY);
		myTransform.position = startPos;

		while(myTransform.position.z > 40f)
		{
			myTransform.RotateAround(-Vector3.up * 78.5f, -Vector3.right, Time.deltaTime * 60f);
			yield return null;
		}
		
		while(myTransform.position.z > 35f)
		{
			myTransform.position -= Vector3.forward * Time.deltaTime * 3f;
			yield return null;
		}
		
		// AttackOnDelay waits for ready to be playing before it queues the attack.
		myAnimation.CrossFade("ready_enemy");
		AttackOn();
		
		yield return new WaitForSeconds(3f);
		
		while(myTransform.localScale.x > 0.1f)
		{
			myTransform.localScale = Vector3.MoveTowards(myTransform.localScale, Vector3.zero, Time.deltaTime * 10f);
			yield return null;
		}

		DestroyObj(-1);
	}
	
	/// <summary>
	/// Bosses always attack. Others move while z &lt; 10 and otherwise attack when a 0–99 roll plus
	/// level exceeds 90: level 1 attacks on rolls 90–99 (10%), level 30 on 61–99 (39%). A new 0.5–2
	/// second delay is then drawn.
	/// </summary>
	private void SetAction()
	{
		if(flying == false)
		{
			SetRndPosX();
		}

		if(enemyKind >= 10)
		{
			AttackOn();
		}
		else
		{
			if(myTransform.position.z < 10)
			{
				MoveOn();
			}
			else
			{
				int rnd = Random.Range(0, 100) + (short)level;
				
				if(rnd > 90)
				{
					AttackOn();
				}
				else
				{
					MoveOn();
				}
			}
		}
		
		delay_behavior = Random.Range(0.5f, 2f);
	}
	
	/// <summary>
	/// Picks a target 3 to 6 units to a random side and flips the side if the target would pass |x|
	/// = 9: from x = 7, an offset of +4 would reach 11, so it becomes -4 and the target is 3.
	/// </summary>
	private void SetRndPosX()
	{
		sideX = Random.Range(3f, 6f);
		
		if(Random.Range (0, 2) == 0) sideX *= -1f;
		if(Mathf.Abs(sideX + myTransform.position.x) > 9f) sideX *= -1f;
		
		sideX += myTransform.position.x;
	}
	
	/// <summary>
	/// Builds a heading facing -z with a sideways lean toward sideX, capped at ±0.4: 2 units away
	/// gives 0.2, 6 gives 0.4. The move clip drives motion in Update, and ready is queued so the
	/// enemy idles afterwards.
	/// </summary>
	private void MoveOn()
	{
		lookDir = Vector3.Normalize( target.position	- myTransform.position );
		lookDir.x = (sideX - myTransform.position.x) * 0.1f;
		lookDir.x = Mathf.Clamp(lookDir.x, -0.4f, 0.4f);
		lookDir.z = -Mathf.Abs(lookDir.z);

		moveZ = 0f;
		myAnimation.Play ("move_enemy");
		tempAni = myAnimation.PlayQueued ("ready_enemy");
		tempAni.speed = myAnimation["ready_enemy"].speed = 0.2f;
	} 
	 
	private void AttackOn()
	{
		StartCoroutine(AttackOnDelay());
	}
	
	/// <summary>
	/// Waits until ready is playing, then queues the sequence and finishes with ready; Update calls
	/// Shoot during the impact clip. After one normal attack, extraAttackRate is at most 89, so
	/// kind 1000 makes at least two normal attacks between second attacks.
	/// </summary>
	private IEnumerator AttackOnDelay()
	{
		while(!myAnimation.IsPlaying("ready_enemy"))
		{
			yield return null;
		}

		moveZ = 0f;

		if(enemyKind == 1000)
		{
			if(extraAttackRate > 100)
			{
				attackIndexNum = "2";
				extraAttackRate = 0;
			}
			else
			{
				attackIndexNum = string.Empty;
				extraAttackRate += Random.Range(30, 90);
			}

			myAnimation.Play ("attack_enemy" + attackIndexNum);
			tempAni = myAnimation.PlayQueued ("attack_enemy_i" + attackIndexNum);
			tempAni.speed = 0.4f;
		}
		else
		{
			attackIndexNum = string.Empty;
			myAnimation.Play ("move_enemy");
			tempAni = myAnimation.PlayQueued ("attack_enemy" + attackIndexNum);
			tempAni.speed = 0.4f;
			tempAni = myAnimation.PlayQueued ("attack_enemy_i" + attackIndexNum);
			tempAni.speed = 0.4f;
		}

		tempAni = myAnimation.PlayQueued ("ready_enemy");
		tempAni.speed = myAnimation["ready_enemy"].speed = 0.2f;
	}
	
	/// <summary>
	/// Maps a point onto radius 80.5 around the axis, 2 units above the surface, and keeps its x:
	/// (3, 0, 0) maps to (3, 2, 0).
	/// </summary>
	private Vector3 ProjectBulletPos(Transform _target)
	{
		Vector3 pos = _target.position;
		pos.x = 0f;
		
		pos = Vector3.Normalize( pos + Vector3.up * 78.5f ) * 80.5f + Vector3.up * -78.5f;
		pos.x = _target.position.x;
		
		return pos;
	}
	
	/// <summary>
	/// Kind 1000 fires from its child point for the current attack (index 1 for "2", else 0) and
	/// vibrates. Kind 10 uses bullet kind 100. Kind 5 fires from its own position. The rest fire
	/// from their position lifted to radius 80.5.
	/// </summary>
	private void Shoot()
	{ 
		if(!battleReady) return;

		Vector3 shootPos = myTransform.position;
		Vector3 shootForward = myTransform.forward;
		
		if(enemyKind == 1000)
		{
			EnemyShootPos shootPosition = GetComponent<EnemyShootPos>();
			Transform attackPos = null;
			
			if(attackIndexNum == "2")
			{
				attackPos = shootPosition.attackPosTrans[1];
				
				if(attackPos != null)
				{
					shootPos = ProjectBulletPos(attackPos);
				}
				
				script_bullet.ShootEnemyBullets(attackPos, shootPos, shootForward, power, 0, bulletIndex2, bulletKind2, bulletLevel);
			}
			else
			{
				attackPos = shootPosition.attackPosTrans[0];
				
				if(attackPos != null)
				{
					shootPos = ProjectBulletPos(attackPos);
				}
				
				script_bullet.ShootEnemyBullets(attackPos, shootPos, shootForward, power, 0, bulletIndex1, bulletKind1, bulletLevel);
			}
			
			script_cha.Vibration(false);
			return;
		}
		else if(enemyKind == 10)
		{
			shootPos = ProjectBulletPos(myTransform);
			
			script_bullet.ShootEnemyBullets(null, shootPos, shootForward, power, 0, bulletIndex1, 100, bulletLevel);
			return;
		}		
		else if(enemyKind == 5)
		{
			shootPos = myTransform.position;
			
			script_bullet.ShootEnemyBullets(null, shootPos, shootForward, power, 0, bulletIndex1, bulletKind1, bulletLevel);
			return;
		}
		
		if(enemyKind == 2)
		{
			shootPos = ProjectBulletPos(myTransform);
			
			script_bullet.ShootEnemyBullets(null, shootPos, shootForward, power, 0, bulletIndex1, bulletKind1, bulletLevel);
			return;
		}
		
		shootPos = ProjectBulletPos(myTransform);
		script_bullet.ShootEnemyBullets(null, shootPos, shootForward, power, 0, bulletIndex1, bulletKind1, bulletLevel);
	}
	
	/// <summary>
	/// With no clip playing, Update's state chain falls to the idle branch.
	/// </summary>
	public void AnimationPause()
	{
		myAnimation.Stop();
	}

	/// <summary>
	/// Bosses and enemies past z = -4 ignore it. With 40, the slide lasts 1/3 second and turns the
	/// enemy about 6.7 degrees, opposite to the way move_enemy advances.
	/// </summary>
	public void BackSlide(float _angle)
	{
		if(enemyKind >= 10 || myTransform.position.z < -4f) return;
		
		reflect = false;
		rotX = _angle;
	}
	
	/// <summary>
	/// Returns the damage after resistance. 100 damage against 25 resistance scales to about 75,
	/// and against -20 to about 120, before the cast truncates toward zero.
	/// </summary>
	public int BulletHit(bulletStat _bulletStat, Transform _colliderTrans)
	{
		if(bossAppear) return 0;
		
		int attribute_bullet = 0;

		if(_bulletStat._attribute > 0)
		{
			// Attribute 0 means no resistance applies.
			attribute_bullet = attribute[_bulletStat._attribute - 1];
		}
		
		int bulletPower = _bulletStat._damage;
		
		if(attribute_bullet != 0)
		{
			bulletPower = (int)(bulletPower * ( 1f - attribute_bullet * 0.01f));
		}

		// Bosses report the hp ratio to the boss bar, then flash the hit part when ChildColliders
		// exists. Otherwise the whole material flashes, and bullets without a status tilt the boss
		// back (-20 degrees with camera shake, -3 without).
		if(enemyKind >= 10)
		{
			hp -= bulletPower;
			float hpRatio = (float)hp/(float)maxHp;
			script_spawn.DamageBoss(hpRatio);

			if(script_collider != null)
			{
				StartCoroutine(ColorChange(script_collider.GetColliderIndex(_colliderTrans), script_spawn.hitToonTex, 0.06f));
			}
			else
			{
				ChangeStatus(_bulletStat, myMaterial, 0.5f);

				if(_bulletStat._status == 0)
				{
					if(_bulletStat._camShake)
					{
						myTransform.Rotate(Vector3.right * -20f);
					}
					else
					{
						myTransform.Rotate(Vector3.right * -3f);
					}
				}
			}
		}
		else
		{
			hp -= bulletPower;
			
			float hpRatio = (float)hp/(float)maxHp;
			
			// Kinds 5 to 9 get no physical reaction, only the status effect and damage report
			// below.
			if(enemyKind >= 5)
			{
			}
			else
			{ 
				if(_bulletStat._jump)
				{
					// A launch only starts when the enemy isn't already airborne and the hit
					// didn't kill it.
					if(!jump && hp > 0)
					{
						jump = true;
						jumpY = Random.Range(6f, 10f);
						
						myAnimation.Stop();
						myAnimation.Play("faint");
						
						targetRot = Random.rotation;
						// The 2-unit lift starts it clear of Update's landing check, which ends a
						// jump within 1 unit of the surface.
						myTransform.position += Vector3.up * 2f;
						
						BackSlide(40f);
					}
				}
				else
				{
					// The flinch tilt is skipped while a freeze or poison is active.
					if(status == 0)
					{
						myTransform.Rotate(Vector3.right * -30f);
					}
					
					BackSlide(10f);
				}
			}
			
			ChangeStatus(_bulletStat, myMaterial, 1.5f);
			script_spawn.DamageObj(objIndex, hpRatio);
		}
		
		// DestroyObj's life guard ignores repeat calls.
		if(hp <= 0)
		{
			DestroyObj(_bulletStat._chaIndex);
		}
		
		return bulletPower;
	}
	
	/// <summary>
	/// Status 3 freezes for _duration (0.5 s for bosses, 1.5 s for others), 5 starts poison, and
	/// any other value gives a 0.06 second flash.
	/// </summary>
	private void ChangeStatus(bulletStat _bullet, Material _material, float _duration)
	{
		switch(_bullet._status)
		{
			default:
				StartCoroutine(ColorChange(_material, script_spawn.hitToonTex, 0.06f));
				break;
			case 3:
				StartCoroutine(ColorChangeFreeze(_material, script_spawn.freezeToonTex, _duration));
				break;
			case 5:
				StartCoroutine(ColorChangePoison(_material, script_spawn.poisonToonTex, _bullet));
				break;
		}	
	}
	
	/// <summary>
	/// Five ticks 0.5 seconds apart each remove _initPower, so an initial power of 8 deals 40 over
	/// 2.5 seconds. The bar gets the ratio after each tick the enemy survives.
	/// </summary>
	private IEnumerator ColorChangePoison(Material _material, Texture _tex, bulletStat _bulletStat)
	{
		if(status > 0) yield break;
		
		status = 1;
		_material.SetTexture("_MatCap", _tex);
		
		for(int i = 0; i < 5; ++i)
		{
			yield return new WaitForSeconds(0.5f);
			script_spawn.EfOnPoison(myTransform.position);
			
			hp -= _bulletStat._initPower;

			if(hp <= 0)
			{
				DestroyObj(_bulletStat._chaIndex);
			}
			else
			{
				float hpRatio = (float)hp/(float)maxHp;
				
				if(enemyKind >= 10)
				{
					script_spawn.DamageBoss(hpRatio);
				}
				else
				{
					script_spawn.DamageObj(objIndex, hpRatio);
				}
			}
		}

		status = 0;
		myMaterial.SetTexture("_MatCap", script_spawn.originToonTex);
	}
	
	/// <summary>
	/// Disabling Animation also makes Update return before knockback, AI and shadow placement, so
	/// the enemy holds still until the delay ends.
	/// </summary>
	private IEnumerator ColorChangeFreeze(Material _material, Texture _tex, float _delay)
	{
		if(status > 0) yield break;
		
		status = 1;
		_material.SetTexture("_MatCap", _tex);
		myAnimation.enabled = false;
		yield return new WaitForSeconds(_delay);

		status = 0;
		myAnimation.enabled = true;
		myMaterial.SetTexture("_MatCap", script_spawn.originToonTex);
	}
	
	/// <summary>
	/// With a status active, it raises _LightPower to 4 instead of swapping the texture, so the
	/// freeze or poison tint stays. The original texture returns only when no status is active.
	/// </summary>
	private IEnumerator ColorChange(Material _material, Texture _tex, float _delay)
	{
		if(hitImpact) yield break;
		
		if(status > 0) 
		{
			_material.SetFloat("_LightPower", 4f);
		}
		else
		{
			_material.SetTexture("_MatCap", _tex);
		}
		
		hitImpact = true;
		yield return new WaitForSeconds(_delay);
		
		hitImpact = false;
		_material.SetFloat("_LightPower", 1f);
		
		if(status == 0)
			_material.SetTexture("_MatCap", script_spawn.originToonTex);
	}
	
	/// <summary>
	/// Only zeroes hp; it doesn't call DestroyObj.
	/// </summary>
	public void DeadDirect()
	{
		hp = 0;
	}
	
	/// <summary>
	/// Bosses survive a collision; others are destroyed with the given character index.
	/// </summary>
	public void Crash(int _chaIndex)
	{
		if(enemyKind < 10)
		{
			DestroyObj(_chaIndex);
		}
	}
	
	/// <summary>
	/// A non-negative _chaIndex means a character killed the enemy. Bosses then get the death
	/// motion, a BossDead call and disabled colliders, and stay 2 seconds. Others pass their last
	/// texture. Negative indices, used when enemies leave the play area, skip these steps.
	/// </summary>
	public void DestroyObj(int _chaIndex)
	{ 
		if(!life) return;

		life = false;
		int waiteFrame = 0;
		Texture lastImage = null;

		if(_chaIndex >= 0)
		{
			// Update keeps running this 50 degrees-per-second knockback for bosses during their
			// 2-second delay.
			rotX = 50f;
			jump = false;
			// The up vector is the radial direction from the axis, keeping the body upright on the
			// curve.
			myTransform.rotation = Quaternion.LookRotation(target.position - myTransform.position, myTransform.position + Vector3.up * 78.5f);

			if(enemyKind >= 10)
			{
				waiteFrame = 2;
				myAnimation.enabled = true;
				
				StartCoroutine(DeadMotion());
				script_cha.BossDead(myTransform.GetChild (0));

				if(script_collider != null)
				{
					script_collider.DisableCollider();
				}
				else
				{
					myTransform.GetChild(0).collider.enabled = false;
				}
			}
			else
			{	
				myTransform.GetChild (0).collider.enabled = false;
				lastImage = myMaterial.mainTexture;		
			}
		}
		
		script_spawn.DestroyObj(_chaIndex, myTransform, enemyKind, objIndex, shadowPos, lastImage);
		
		if(waiteFrame > 0)
		{
			Destroy(gameObject, waiteFrame);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	
	/// <summary>
	/// Two frames after stopping, it snaps the boss onto the surface at radius 78.5 with the same x
	/// and plays the one-shot death clip.
	/// </summary>
	IEnumerator DeadMotion()
	{
		myAnimation.Stop();
		
		yield return null;
		yield return null;
		
		shadowPos = myTransform.position + Vector3.up * 78.5f;
		shadowPos.x = 0f;
		
		float height = Vector3.Magnitude(shadowPos);
		Vector3 normalUp = shadowPos / height;
		
		shadowPos = normalUp * 78.5f - Vector3.up * 78.5f;
		shadowPos.x = myTransform.position.x;
		
		myTransform.position = shadowPos;
		
		myAnimation.Play("dead_enemy");
	}
	
	/// <summary>
	/// Keeps the boss immune for half a second while the warning shows.
	/// </summary>
	IEnumerator BossShow()
	{
		bossAppear = true;
		script_cha.Warning();
		yield return new WaitForSeconds (0.5f);
		
		bossAppear = false;
		script_cha.BossShow(myTransform);
	}

	// Update is called once per frame 
	void Update ()
	{
		if(jump)
		{
			myTransform.rotation = Quaternion.Lerp(myTransform.rotation, targetRot, Time.deltaTime * 2f);
			
			// shadowPos is the surface point under the enemy along its radius; height is its
			// distance from the axis.
			shadowPos = myTransform.position + Vector3.up * 78.5f;
			shadowPos.x = 0f;
			
			float height = Vector3.Magnitude(shadowPos);
			Vector3 normalUp = shadowPos / height;
			
			shadowPos = normalUp * 78.5f - Vector3.up * 78.5f;
			shadowPos.x = myTransform.position.x;
			
			// A jumpY of 8 rises for about 0.27 seconds before turning into a fall.
			myTransform.Translate(normalUp * jumpY * Time.deltaTime * 5f, Space.World);
			jumpY -= Time.deltaTime * 30f;
			
			// down_enemy is on layer 3, so the following Play of ready_enemy on layer 0 doesn't
			// stop it.
			if(height < 79.5f)
			{
				jump = false;
				myTransform.position = shadowPos;
				
				myAnimation.Stop();
				myAnimation.Play("down_enemy");
				myAnimation.Play("ready_enemy");
			}
		}
		else
		{
			shadowPos = myTransform.position;
		}
		
		if(!myAnimation.isActiveAndEnabled) return;

		if(rotX > 0f)
		{ 
			rotX = Mathf.MoveTowards(rotX, 0f, Time.deltaTime * 120f);
			
			if(reflect == false)
			{
				// Reverses bounceX at most once per knockback when the enemy passes local |x| = 7.
				if(myTransform.localPosition.x > 7f || myTransform.localPosition.x < -7f)
				{
					bounceX *= -1f;
					reflect = true;
				}
			}
			myTransform.RotateAround(Vector3.up * -78.5f, Vector3.right, Time.deltaTime * rotX);
			
			bounceX = Mathf.MoveTowards(bounceX, 0f, Time.deltaTime);
			float tempPosX = myTransform.localPosition.x;
			tempPosX += bounceX * 20f * Time.deltaTime;
			
			Vector3 tempPos = myTransform.localPosition;
			tempPos.x = tempPosX;
			
			myTransform.localPosition = tempPos;
		}
		
		if(!life) return;

		if(jump || !battleReady) { }
		else if(myTransform.position.z < -20f)
		{
			// Enemies past z = -20 are removed without kill effects.
			DestroyObj(-1);
		}
		else if(myAnimation.IsPlaying("down_enemy"))
		{
			// While landing, attackImpact is set, so an impact clip reached without a fresh attack
			// clip won't shoot.
			attackImpact = true;
		}
		else if(myAnimation.IsPlaying("attack_enemy"+attackIndexNum))
		{
			// Aims at the player, raised by 0.2 times its own z, so farther enemies aim higher.
			lookDir = target.position - myTransform.position + Vector3.up * myTransform.position.z * 0.2f;
			attackImpact = false;
		}
		else if(myAnimation.IsPlaying("attack_enemy_i"+attackIndexNum))
		{
			if(!attackImpact)
			{
				attackImpact = true;
				
				Shoot();
			}
		}
		else if(myAnimation.IsPlaying("move_enemy"))
		{
			// Kinds up to 2 advance along the surface at 14 degrees per second, up to 4 degrees
			// per move; other kinds only turn toward the player.
			if(enemyKind <= 2)
			{
				if(moveZ < 4f)
				{
					float distZ = 14f * Time.deltaTime;
					moveZ += distZ;
					myTransform.RotateAround(Vector3.up * -78.5f, -Vector3.right, distZ);
				}
			}
			else
			{
				lookDir = target.position - myTransform.position;
			}
			
			float tempLocalX = myTransform.localPosition.x;
			tempLocalX = Mathf.Lerp(tempLocalX, sideX, Time.deltaTime * 5f);
			
			Vector3 tempPos = myTransform.localPosition;
			tempPos.x = tempLocalX;
			
			myTransform.localPosition = tempPos;
		}
		else
		{
			// When idle, the enemy aims only while farther than z = 12, and only non-flyers count
			// down to SetAction.
			if(myTransform.position.z > 12f)
			{
				lookDir = target.position - myTransform.position + Vector3.up * myTransform.position.z * 0.2f;
			}
			
			rotSpeed = 10;
			
			if(flying == false)
			{
				delay_behavior -= Time.deltaTime;
			}
		}
		
		// Reaching z < 40 starts battle: the shadow appears and each kind plays its entrance.
		if(!battleReady)
		{
			if(myTransform.position.z < 40f)
			{
				battleReady = true;
				shadow.gameObject.SetActive(true);
				
				if(enemyKind == 1000)
				{
					targetRot = myTransform.rotation;
					myTransform.localScale = originScale;
					
					if(myAnimation["show_enemy"] != null)
					{
						myAnimation["show_enemy"].speed = 0.5f;
						
						myAnimation.Play ("show_enemy");
						tempAni = myAnimation.PlayQueued ("ready_enemy");
						tempAni.speed = myAnimation["ready_enemy"].speed = 0.2f;

						myTransform.position = shadowPos;
					}
					else
					{
						// Without a show clip, the boss's offset from (0, -78.5, 0) is scaled by
						// 1.4, so from radius 78.5 it starts near 109.9 and falls back through the
						// jump branch.
						myTransform.position += (myTransform.position + Vector3.up * 78.5f) * 0.4f;
						jump = true;
					}

					delay_behavior = 0.6f;			
					StartCoroutine(BossShow());
				}
				else if(enemyKind == 10)
				{
					jump = true;
				    targetRot = myTransform.rotation;
					myTransform.position += (myTransform.position + Vector3.up * 78.5f) * 0.4f;
					myTransform.localScale = originScale;
					
					myAnimation.Play ("move_enemy");//because must face forward
					
					delay_behavior = 0.6f;			
					StartCoroutine(BossShow());
				}
				else
				{
					myAnimation.CrossFade("ready_enemy");
				}
			}
		}
		
		// If the countdown hasn't run out, the enemy turns toward lookDir at rotSpeed unless it is
		// airborne.
		if(delay_behavior < 0f)
		{
			SetAction();
		}
		else if(!jump && lookDir != Vector3.zero)
		{
			myTransform.rotation = Quaternion.Lerp(myTransform.rotation, Quaternion.LookRotation(lookDir), Time.deltaTime * rotSpeed);
		}

		// The shadow is lifted 0.05 plus 1% of |x| (0.14 at x = 9). Its up is the radial direction
		// with x scaled by -0.4 to tilt it on the curve.
		shadow.position = shadowPos + Vector3.up * (Mathf.Abs(shadowPos.x * 0.01f) + 0.05f);
		Vector3 tempVlu = shadow.position + Vector3.up * 78.5f;
		tempVlu.x *= -0.4f;
		shadow.up = tempVlu;
	}
}
