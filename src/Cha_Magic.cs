/*
 * Keeps per-character ultimate-skill effect instances and positions shared one-shot magic effects.
 * SetUltimateSkill must run for a character index before UltimateSkillReady, UltimateSkillOn or
 * RemoveUltimateSkill, because those methods index the two lists directly and throw for an index
 * never registered. The two lists grow only by appending, so a slot lands at the requested index
 * only when indices are registered in order 0, 1, 2 and so on. CastOn and MagicOn reuse the effect
 * transforms assigned in the fields below rather than spawning new ones.
 */
using UnityEngine;
using System.Collections.Generic;

public class Cha_Magic : MonoBehaviour {

	public Transform ef_lightning;
	public Transform ef_explode;
	public Transform ef_water;
	public Transform ef_wind;
	public Transform ef_cast;

	// 궁극기 준비 (chaIndex) //
	List<Transform> ultimateReadyEf = new System.Collections.Generic.List<Transform>();
	// 궁극기 (chaIndex) //
	List<Transform> ultimateSkillEf = new System.Collections.Generic.List<Transform>();

	void Awake(){
	}
	/// <summary>
	/// Destroys both effect objects for the index. The list slots still hold the destroyed
	/// references, which Unity's overloaded == then reports as null, so later Ready/On calls for
	/// this index do nothing.
	/// </summary>
	public void RemoveUltimateSkill(int _chaIndex){
		if(ultimateReadyEf[_chaIndex] != null)		
			Destroy(ultimateReadyEf[_chaIndex].gameObject);
		if(ultimateSkillEf[_chaIndex] != null)
			Destroy(ultimateSkillEf[_chaIndex].gameObject);
	}
	/// <summary>
	/// Loads the "charge_ready_" and "charge_attack_" prefabs for the job name. Each prefab found
	/// is instantiated and handed the bullet stats through SendMessage. For a missing prefab, null
	/// is appended only when the slot does not exist yet, so an existing entry at that index is
	/// left in place.
	/// </summary>
	public void SetUltimateSkill(int _chaIndex, string _jobName, bulletStat _bullet){
			Transform readyEf = null;
			Transform skillEf = null;
			var prefabEf = Resources.Load("SkillCharge/charge_ready_" + _jobName) as GameObject;
			if(prefabEf != null){
				readyEf = Instantiate(prefabEf.transform) as Transform;
				readyEf.SendMessage("SetBullet",_bullet, SendMessageOptions.DontRequireReceiver);
				// Append versus overwrite: with Count 2 and index 2 the effect is added at slot 2,
				// but with Count 2 and index 5 it is still added at slot 2.
				if(ultimateReadyEf.Count <= _chaIndex) ultimateReadyEf.Add (readyEf);
				else ultimateReadyEf[_chaIndex] = readyEf;
				// The ready effect stays hidden until UltimateSkillReady activates it. The attack
				// effect below is left in whatever active state the prefab has.
				readyEf.gameObject.SetActive(false);
			}
			else if(ultimateReadyEf.Count <= _chaIndex) ultimateReadyEf.Add (null);
			prefabEf = Resources.Load("SkillCharge/charge_attack_" + _jobName) as GameObject;
		if(prefabEf != null){
			skillEf = Instantiate(prefabEf.transform) as Transform;
			skillEf.SendMessage("SetBullet",_bullet, SendMessageOptions.DontRequireReceiver);
				if(ultimateSkillEf.Count <= _chaIndex) ultimateSkillEf.Add (skillEf);
				else ultimateSkillEf[_chaIndex] = skillEf;
			}
			else if(ultimateSkillEf.Count <= _chaIndex) ultimateSkillEf.Add (null);
	}

	/// <summary>
	/// Moves the stored ready effect to _pos, orients it by side, activates it and sends
	/// MagicStart. A null slot makes this a no-op.
	/// </summary>
	public void UltimateSkillReady(int _chaIndex, Vector3 _pos, bool _isEnemy){
		if(ultimateReadyEf[_chaIndex] != null){
			ultimateReadyEf[_chaIndex].position = _pos;
			// player
			if(!_isEnemy){
				ultimateReadyEf[_chaIndex].rotation = Quaternion.identity;
			}
			else{	// enemy
				// For enemies, the facing is derived from the cross product of the raised position
				// with the right axis, so it changes with _pos.
				ultimateReadyEf[_chaIndex].forward = Vector3.Cross(_pos + Vector3.up * 78.5f, Vector3.right);
			}
			ultimateReadyEf[_chaIndex].gameObject.SetActive(true);
			ultimateReadyEf[_chaIndex].SendMessage("MagicStart",SendMessageOptions.DontRequireReceiver);
		}
	}
	// 궁극기  : 이펙트 생성 성공  - true / 없슴 -false //
	public bool UltimateSkillOn(int _chaIndex, Vector3 _pos, bool _isEnemy){
		// Uses the same placement as UltimateSkillReady, but for the attack effect. The return
		// value lets the caller tell whether an effect existed.
		if(ultimateSkillEf[_chaIndex] != null){
			ultimateSkillEf[_chaIndex].position = _pos;
			// player
			if(!_isEnemy){
				ultimateSkillEf[_chaIndex].rotation = Quaternion.identity;
			}
			else{	// enemy
				ultimateSkillEf[_chaIndex].forward = Vector3.Cross(_pos + Vector3.up * 78.5f, Vector3.right);
			}
			ultimateSkillEf[_chaIndex].gameObject.SetActive(true);
			ultimateSkillEf[_chaIndex].SendMessage("MagicStart",SendMessageOptions.DontRequireReceiver);
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Shows the cast effect at _pos and selects one of its first two children. An _index of 1
	/// shows child 0, 2 shows child 1, and any other value hides both children.
	/// </summary>
	public void CastOn(int _index, Vector3 _pos){
		Vector3 tgPos = _pos;
		ef_cast.position = tgPos;
		ef_cast.gameObject.SetActive(true);
		ef_cast.rotation = Quaternion.identity;
		for(int i = 0; i < 2; i++){
			if(i+1 == _index){
				ef_cast.GetChild(i).gameObject.SetActive(true);
			}
			else{
				ef_cast.GetChild(i).gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Codes 11 to 14 pick the explode, lightning, water and wind effects, and any other code does
	/// nothing. Each case calls MagicImpact.CastOn on the effect before moving it.
	/// </summary>
	public void MagicOn(int _index, Vector3 _pos){
		Vector3 tgPos = _pos;
		switch(_index)
		{
		case 11 :
			ef_explode.GetComponent<MagicImpact>().CastOn();
			ef_explode.position = tgPos;
			int childCnt = ef_explode.childCount;
			// The explode effect is not activated here; instead, every child's particle system is
			// restarted.
			for(int i = 0; i < childCnt; i++){
				ef_explode.GetChild(i).particleSystem.Play();
			}
			break;
		case 12 :
			ef_lightning.GetComponent<MagicImpact>().CastOn();
			// Lightning is placed 12 units above the target, and its first child emits one burst
			// through the legacy particle emitter.
			ef_lightning.position = tgPos + Vector3.up * 12f;
			ef_lightning.gameObject.SetActive(true); 
			ef_lightning.GetChild(0).particleEmitter.Emit();
			break;
		case 13 :
			ef_water.GetComponent<MagicImpact>().CastOn();
			ef_water.position = tgPos;
			ef_water.gameObject.SetActive(true); 
			break;
		case 14 :
			ef_wind.GetComponent<MagicImpact>().CastOn();
			ef_wind.position = tgPos;
			ef_wind.gameObject.SetActive(true); 
			break;
		}
	}

}
