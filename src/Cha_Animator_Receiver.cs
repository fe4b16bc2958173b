using UnityEngine;

/// <summary>
/// Sits on a knight's body: forwards the body's animation events, with the knight's index, to the
/// controller that set it up (Cha_Control in a stage, Cha_Control_House at home), and passes
/// enemy bullet hits on the body to the stage controller.
/// </summary>
public class Cha_Animator_Receiver : MonoBehaviour
{
	Transform target;
	int chaIndex;

	public void Init(Transform _target, int _chaIndex)
	{
		target = _target;
		chaIndex = _chaIndex;
	}

	public void Erase()
	{
		target = null;
	}

	public bool BulletHit(bulletStat _bullet)
	{
		if (target == null)
		{
			return false;
		}
		Cha_Control script_cha = target.GetComponent<Cha_Control>();
		if (script_cha == null)
		{
			return false;
		}
		return script_cha.BulletHit(_bullet, chaIndex);
	}

	void Send(string _method)
	{
		if (target != null)
		{
			target.SendMessage(_method, chaIndex, SendMessageOptions.DontRequireReceiver);
		}
	}

	void FootStep() { Send("FootStep"); }
	void SwitchWeapon() { Send("SwitchWeapon"); }
	void ResetAction() { Send("ResetAction"); }
	void ImpactGround() { Send("Ef_ImpactGround"); }
	void MoveSpin() { Send("MoveSpinOn"); }
	void ShootExtra() { Send("BulletShootExtra"); }
	void UltimateImpact() { Send("UltimateSkillImPact"); }

	void Shoot(int _sideDir)
	{
		Cha_Control script_cha = (target == null) ? null : target.GetComponent<Cha_Control>();
		if (script_cha != null)
		{
			script_cha.BulletShoot(chaIndex, _sideDir);
		}
	}

	void AttackThrow(int _attackIndex)
	{
		Cha_Control script_cha = (target == null) ? null : target.GetComponent<Cha_Control>();
		if (script_cha != null)
		{
			script_cha.AttackThrowOn(chaIndex, _attackIndex);
		}
	}

	// 집에서의 작업 모션 (Work_mining 등), 몸을 넘긴다.
	void Work(string _work)
	{
		if (target != null)
		{
			target.SendMessage("Work_" + _work, transform, SendMessageOptions.DontRequireReceiver);
		}
	}
}
