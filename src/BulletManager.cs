using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pool of enemy bullets. Each bullet carries a Bullet_Stat that reports its hits back here by
/// slot index; a hit on a character body is handed to that body's Cha_Animator_Receiver, a hit on
/// the wider dodge collider only lets the character roll away.
/// </summary>
public class BulletManager : MonoBehaviour
{
	List<Transform> bullets = new List<Transform>();
	List<int> bulletIndexList = new List<int>();
	List<bulletStat> stats = new List<bulletStat>();
	List<bool> fired = new List<bool>();

	Transform spawn;
	EffectManager script_ef;

	void Awake()
	{
		spawn = GameObject.FindWithTag("Respawn").transform;
		script_ef = GameObject.FindWithTag("ef").GetComponent<EffectManager>();
	}

	int GetBullet(int _bulletIndex)
	{
		for (int i = 0; i < bullets.Count; i++)
		{
			if (!fired[i] && bulletIndexList[i] == _bulletIndex && !bullets[i].gameObject.activeSelf)
			{
				return i;
			}
		}

		Transform newBullet = GameManager.Instance.ResourcesLoadGameObject("Bullet/bullet_enemy" + _bulletIndex);
		if (newBullet == null)
		{
			return -1;
		}
		newBullet.gameObject.SetActive(false);
		newBullet.parent = spawn;

		Bullet_Stat script_stat = newBullet.GetComponent<Bullet_Stat>();
		if (script_stat == null)
		{
			script_stat = newBullet.gameObject.AddComponent<Bullet_Stat>();
		}
		script_stat.SetIndex(bullets.Count, this);

		bullets.Add(newBullet);
		bulletIndexList.Add(_bulletIndex);
		stats.Add(new bulletStat());
		fired.Add(false);
		return bullets.Count - 1;
	}

	// 적 총알 발사. 종류/레벨에 따라 부채꼴로 여러 발.
	public void ShootEnemyBullets(Transform _attackPos, Vector3 _pos, Vector3 _forward, int _power, int _attribute, int _bulletIndex, int _bulletKind, int _bulletLevel)
	{
		int count = 1;
		float spread = 0f;
		switch (_bulletKind)
		{
			case (int)BulletKind.Bullet_5Gun:
				count = 5;
				spread = 12f;
				break;
			case 100:
				count = _bulletLevel + 2;
				spread = 15f;
				break;
			default:
				count = Mathf.Max(1, (_bulletLevel + 1) / 2);
				spread = 10f;
				break;
		}

		_forward.y = 0f;
		if (_forward == Vector3.zero)
		{
			_forward = -Vector3.forward;
		}

		for (int i = 0; i < count; i++)
		{
			int index = GetBullet(_bulletIndex);
			if (index < 0)
			{
				return;
			}

			Transform bullet = bullets[index];
			float angle = (i - (count - 1) * 0.5f) * spread;
			bullet.position = _pos;
			bullet.rotation = Quaternion.LookRotation(Quaternion.Euler(0f, angle, 0f) * _forward);

			bulletStat stat = new bulletStat();
			stat._isEnemyBullet = true;
			stat._attribute = (short)_attribute;
			stat._initPower = _power;
			stat._damage = _power;
			stat._meshIndex = _bulletIndex;
			stat._trans = bullet;
			stat._fire = true;
			stats[index] = stat;
			fired[index] = true;

			bullet.gameObject.SetActive(true);
		}
	}

	// Bullet_Stat 이 닿은 상대를 알려온다. true 면 총알이 사라진다.
	public bool BulletHit(int _index, Transform _other)
	{
		if (_index < 0 || _index >= stats.Count || !fired[_index])
		{
			return false;
		}

		ColliderTrigger trigger = _other.GetComponent<ColliderTrigger>();
		if (trigger != null)
		{
			return trigger.BulletHit(stats[_index]);
		}

		Cha_Animator_Receiver receiver = _other.GetComponent<Cha_Animator_Receiver>();
		if (receiver != null)
		{
			return receiver.BulletHit(stats[_index]);
		}
		return false;
	}

	public void BulletFireOff(int _index)
	{
		if (_index >= 0 && _index < fired.Count)
		{
			fired[_index] = false;
		}
	}

	public void EnemyBulletExplode(Vector3 _pos, int _index)
	{
		script_ef.EffectOn(1, _pos);
		BulletFireOff(_index);
	}

	public void EraseAllBullet()
	{
		for (int i = 0; i < bullets.Count; i++)
		{
			if (bullets[i].gameObject.activeSelf)
			{
				bullets[i].SendMessage("Erase", SendMessageOptions.DontRequireReceiver);
			}
			fired[i] = false;
		}
	}
}
