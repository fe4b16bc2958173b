/*
 * Runs the work steps of a knight at a building. It attaches and detaches hand tools, animates the
 * energy gauge from the current energy to the result of the work, and fills a timed progress bar.
 * StartWorkingKnight must come before WorkImpact, because it sets workKnightPlayer and
 * maxWorkTime. When WorkingKnightProcess ends, or when a caller cancels, CompleteWorkingKnight
 * hides the bar, reports success or cancel to Cha_Control_House and resets the knight's state to
 * NONE.
 */
using UnityEngine;
using System.Collections;

using EvvafenStd;
using TalvoLio;

public class KnightWorkControl : MonoBehaviour {
	public Transform set_workProgress;
	UIProgressBar gauge_workProgress;
	Transform set_Point;
	public Transform tools;
	Cha_Control_House script_chaControl;
	Transform curTool;
	public Transform tool_levelUp;
	System.Action chargeButtonCallback;
	KnightPlayer workKnightPlayer;
	float workTime = 3f;
	float maxWorkTime = 3f;
	Coroutine workCoroutine;
	
	void Awake()
	{
		script_chaControl = GetComponent<Cha_Control_House>();
		gauge_workProgress = set_workProgress.GetChild(0).GetChild(0).GetComponent<UIProgressBar>();
		set_Point = set_workProgress.GetChild(1);
	}
	
	/// <summary>
	/// Puts the first child of the right hand back under the tools pool, hidden, so PickWorkTool
	/// can find it there by name again.
	/// </summary>
	public void PickWorkToolOff(Transform _bodyTrans)
	{
		Transform handR = CharacterManager.Instance.GetTransformHandR(_bodyTrans);
		if (handR.childCount > 0)
		{
			Transform tool = handR.GetChild(0);
			tool.gameObject.SetActive(false);
			tool.parent = tools;
		}
	}
	
	/// <summary>
	/// Transform.Find looks the name up among the pool's children. An empty name or a missing tool
	/// leaves curTool unchanged and does nothing. Zeroing the local pose after reparenting snaps
	/// the tool onto the hand.
	/// </summary>
	public void PickWorkTool(Transform _bodyTrans, string _toolName)
	{
		if (_toolName == string.Empty)
			return;
		
		curTool = tools.Find(_toolName);
		if (curTool == null)
			return;
		
		curTool.gameObject.SetActive(true);
		curTool.parent = CharacterManager.Instance.GetTransformHandR(_bodyTrans);
		curTool.localPosition = Vector3.zero;
		curTool.localRotation = Quaternion.identity;
		if (curTool.childCount > 0)
		{
			curTool.GetChild(0).gameObject.SetActive(true);
		}
	}
	
	public void PickLevelUpTool()
	{
		KnightPlayer player = KnightManager.Instance.selectPlayer;
		if (player == null)
			return;
		
		tool_levelUp.gameObject.SetActive(true);
		tool_levelUp.parent = CharacterManager.Instance.GetTransformHandR(player.body);
		tool_levelUp.localPosition = Vector3.zero;
		tool_levelUp.localRotation = Quaternion.identity;
		tool_levelUp.GetChild(0).gameObject.SetActive(true);
	}
	
	public void EatFinish()
	{
		tool_levelUp.parent = null;
		tool_levelUp.SendMessage("DropOn", SendMessageOptions.DontRequireReceiver);
		tool_levelUp.GetChild(0).gameObject.SetActive(false);
	}
	
	public void StartWorkingKnight(KnightPlayer _knightPlayer, HiBuildData _buildData, bool _directWork)
	{
		workKnightPlayer = _knightPlayer;
		int buildType = _buildData.m_Assset._buildType;
		
		// Build type 3 gets no work time, so WorkImpact shows no progress bar and starts no timer
		// for it. Every other type runs for 2.5 seconds.
		if (buildType == 3)
		{
			maxWorkTime = 0f;
		}
		else
		{
			maxWorkTime = 2.5f;
		}
		
		KnightManager.Instance.ChangeKnightState(workKnightPlayer, (eKnightActionType)_buildData.m_Assset._knightAction);
	}
	
	IEnumerator GainEnergy(float _curValue, float _targetValue)
	{
		set_Point.gameObject.SetActive(true);
		UILabel num_Point = set_Point.GetChild(1).GetComponent<UILabel>();
		UIProgressBar gauge = set_Point.GetChild(0).GetComponent<UIProgressBar>();
		
		// The speed is half the gap per second, so the gauge always takes about two seconds. For
		// example, going from 80 to 50 moves at 15 per second. Energy is read on a 0 to 100 scale
		// for the bar.
		float speed = Mathf.Abs(_targetValue - _curValue) / 2f;
		while (_curValue != _targetValue)
		{
			_curValue = Mathf.MoveTowards(_curValue, _targetValue, Time.deltaTime * speed);
			int curEnergy = (int)_curValue;
			num_Point.text = curEnergy.ToString();
			gauge.value = _curValue / 100f;
			GameManager.Instance.SetEnergyColor(curEnergy, gauge);
			yield return null;
		}
	}
	
	public void WorkImpact(HiBuildData _buildData)
	{
		if (_buildData == null)
			return;
		
		if (maxWorkTime > 0f)
		{
			set_workProgress.gameObject.SetActive(true);
			gauge_workProgress.value = 0f;
			workTime = maxWorkTime;
			set_workProgress.GetChild(2).GetComponent<UILabel>().text = Localization.Get("requireEnergy") + " : " + _buildData.m_Assset._requireEnergy;
		}
		
		int curEnergy = workKnightPlayer.GetActionEnergy();
		int targetEnergy = 0;
		// Type 1 spends _requireEnergy. Type 6 gains points but is capped at 100. For example,
		// energy 70 and GetPoint 50 give space 30 and a target of 100.
		switch (_buildData.m_Assset._buildType)
		{
		case 1:
			targetEnergy = curEnergy - _buildData.m_Assset._requireEnergy;
			break;
		case 6:
			{
				int space = 100 - workKnightPlayer.GetActionEnergy();
				int gain = Mathf.Min(space, _buildData.GetPoint());
				targetEnergy = curEnergy + gain;
			}
			break;
		}
		
		// A negative target, which happens when type 1 costs more than the knight has, skips the
		// gauge animation.
		if (targetEnergy >= 0)
		{
			StartCoroutine(GainEnergy(curEnergy, targetEnergy));
		}
		
		if (maxWorkTime > 0f)
		{
			workCoroutine = StartCoroutine(WorkingKnightProcess());
		}
	}
	
	/// <summary>
	/// The bar empties from 1 to 0 over maxWorkTime. Success is reported only after the full time
	/// has passed.
	/// </summary>
	IEnumerator WorkingKnightProcess()
	{
		workTime = 0f;
		while (workTime < maxWorkTime)
		{
			yield return null;
			workTime += Time.deltaTime;
			gauge_workProgress.value = 1f - workTime / maxWorkTime;
		}
		CompleteWorkingKnight(true);
	}
	
	/// <summary>
	/// Cancelling stops the running timer so it cannot report success later.
	/// </summary>
	public void CompleteWorkingKnight(bool _isSuccess)
	{
		if (set_workProgress.gameObject.activeInHierarchy)
		{
			set_workProgress.gameObject.SetActive(false);
		}
		
		if (_isSuccess)
		{
			script_chaControl.ValidActionComplete();
		}
		else
		{
			if (workCoroutine != null)
			{
				StopCoroutine(workCoroutine);
				workCoroutine = null;
			}
			script_chaControl.ValidActionCancel();
		}
		
		KnightManager.Instance.ChangeKnightState(workKnightPlayer, eKnightActionType.NONE);
	}
}
