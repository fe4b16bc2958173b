using UnityEngine;
using System.Collections;

/// <summary>
/// AI of the player's own knights in the house. It walks and looks around like a visiting
/// friend's knight, and can also be switched off while the player drives it, line up for a
/// stage (battle ready), and work at house objects.
/// </summary>
public class Cha_AI_House : Cha_AI_House_Friend
{
	public Vector3 battleReadyPos { get; private set; }

	bool autoAction = true;

	public void SetAIOn(bool _on)
	{
		enabled = _on;
		MoveModeOn(_on);
	}

	public void SetAutoAction(bool _on)
	{
		autoAction = _on;
	}

	public bool GetAutoAction()
	{
		return autoAction;
	}

	public void SetColliderRadius(float _radius)
	{
		((CapsuleCollider)collider).radius = _radius;
	}

	public void ResetColliderRadius()
	{
		SetColliderRadius(0.7f);
	}

	public void RefreshMoveSpeed()
	{
		MoveModeOn(enabled);
	}

	public void ResetEmotion()
	{
		EmotionAction(eEmotionKind.noface, 0);
	}

	// 마을로 들어오는 연출 중에는 걸으며 따라간다.
	public void SetSuggestMove()
	{
		SetAIFirstTime(false);
		MoveModeOn(true);
	}

	public AudioClip GetVoice()
	{
		return Resources.Load("soundEf/Shouts_" + GetKnightPlayer().GetJobIndex()) as AudioClip;
	}

	// 출정 대기: 팀 순서대로 줄을 선다.
	public void BattleReady(int _slot, bool _on, bool _quick)
	{
		StopAllCoroutines();
		battleReadyPos = new Vector3(-3f + _slot * 3f, 0f, -3f);
		if (_on)
		{
			SetAIOn(false);
			SetLookObj(null);
			if (_quick)
			{
				SetDirectPosition(battleReadyPos);
				transform.rotation = Quaternion.identity;
			}
			else
			{
				StartCoroutine(MoveToReady());
			}
		}
		else
		{
			SetAIOn(true);
			JudgeRandomAction();
		}
	}

	IEnumerator MoveToReady()
	{
		MoveModeOn(true);
		while (transform.position != battleReadyPos)
		{
			transform.position = Vector3.MoveTowards(transform.position, battleReadyPos, Time.deltaTime * 5f);
			yield return null;
		}
		SetDirectPosition(battleReadyPos);
		transform.rotation = Quaternion.identity;
		MoveModeOn(false);
	}
}
