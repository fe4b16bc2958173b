/*
 * Drives a non-player knight in the house scene. Awake finds the Player-tagged character and its
 * Cha_Control_House, and Start spawns a look dummy and a shadow, then picks a first random walk.
 * Update moves the character toward its target along a flattened position (mypos), breaking each
 * trip at the first edgePos x value it crosses. After arriving, it counts delay_AI down until
 * JudgeRandomAction picks the next spot. Head IK looks at lookObj or at the player through the
 * d_look dummy, and at night the matcap texture switches by x position.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 하우스 캐릭터 생성 및 AI조작 스크립트
/// </summary>
public class Cha_AI_House_Friend : MonoBehaviour
{
	string targetAni = string.Empty;

	float moveSpeed = 5f;
	/// <summary>
	/// Countdown in seconds to the next MoveOn check in Update; reset to 0.5 after each check.
	/// </summary>
	float delay_move;

	/// <summary>
	/// Seconds to idle after arriving before a new random walk; Update counts it down only while
	/// arriveTarget is set.
	/// </summary>
	float delay_AI = 30;
	/// <summary>
	/// When set, the next RandomWalk places the character at its target at once instead of walking
	/// there.
	/// </summary>
	bool isFirstTime = true;

	/// <summary>
	/// x values the walk is split at; SetEdgePos orders them along the direction of travel so
	/// MoveOn stops at the nearest one crossed first.
	/// </summary>
	float[] edgePos = new float[] { -85, -42.2f, -11.3f, 7.5f, 36, 45, 57, 86.5f };
	Quaternion rndRot = Quaternion.identity;

	public Transform targetObj;

	Transform myTransform;
	/// <summary>
	/// Position on the walking path without the sidePosZ offset; Start zeroes its y.
	/// </summary>
	Vector3 mypos;
	Vector3 targetPos;
	/// <summary>
	/// Current waypoint: either an edgePos point at z 0 or targetPos itself.
	/// </summary>
	Vector3 targetPosEdge;
	Animator myAnim;

	/// <summary>
	/// Eases toward lookWeight each frame and is the weight OnAnimatorIK applies.
	/// </summary>
	float cur_lookWeight;
	float lookWeight;
	bool objImpact;
	/// <summary>
	/// Smoothed z offset added to mypos, pulling the character toward negative z when the player is
	/// close on x.
	/// </summary>
	float sidePosZ;
	Transform d_look;
	Transform c_shadow;

	Transform cha;
	Cha_Control_House script_cha;
	/// <summary>
	/// 감정통제 스크립트
	/// </summary>
	Emotion script_emotion;

	/// <summary>
	/// 캐릭터의 정보
	/// </summary>
	TalvoLio.KnightPlayer pKnightPlayer;

	Transform face;

	bool nightTime;

	bool arriveTarget;

	/// <summary>
	/// Set by MeetFriend; while set, Update only turns the character toward the player.
	/// </summary>
	bool moveStop;

	Transform lookObj;

	bool outDoor;

	private void Awake()
	{
		myTransform = transform;

		myAnim = GetComponent<Animator>();

		// Requires an object tagged Player with a Cha_Control_House; the walk spots, shadow prefab
		// and day/night textures all come from it.
		cha = GameObject.FindWithTag("Player").transform;
		script_cha = cha.GetComponent<Cha_Control_House>();
	}

	private void Start()
	{
		delay_move = 0;
		mypos = myTransform.position;
		mypos.y = 0;

		if (d_look == null)
		{
			d_look = script_cha.CreatLookDummy();
		}

		if (c_shadow == null)
		{
			c_shadow = (Transform)Instantiate(script_cha.shadow, mypos, Quaternion.identity);
		}

		CapsuleCollider col = (CapsuleCollider)collider;
		col.radius = 0.7f;

		myAnim.CrossFade("MoveAction", 0);
		// Uses script_emotion, which only SetKnightPlayer assigns, so that call has to come before
		// Start.
		EmotionAction(eEmotionKind.noface, 0);

		JudgeRandomAction();
	}

	/// <summary>
	/// 캐릭터 선택
	/// </summary>
	public void SetKnightPlayer(TalvoLio.KnightPlayer _knightPlayer, bool _nightTime)
	{
		pKnightPlayer = _knightPlayer;
		// Resets the knight's action state to NONE in KnightManager when it is assigned here.
		EvvafenStd.Singleton<KnightManager>.Instance.ChangeKnightState(pKnightPlayer, TalvoLio.eKnightActionType.NONE);

		face = _knightPlayer.face;
		script_emotion = face.GetComponent<Emotion>();

		if (_nightTime)
		{
			// nightTime is set two frames later, so Update starts checking the indoor/outdoor
			// textures only after that delay.
			StartCoroutine(SetNightTime());
		}
	}

	/// <summary>
	/// 동상앞에서 서로만날시 대화하는 모드
	/// </summary>
	public void MeetFriend(bool _on)
	{
		moveStop = _on;
		if (_on)
		{
			MoveModeOn(false);
		}
		else
		{
			// On release, move mode resumes only if the character has not already arrived at its
			// target.
			if (!objImpact)
			{
				MoveModeOn(true);
			}
		}
	}

	public TalvoLio.KnightPlayer GetKnightPlayer()
	{
		return pKnightPlayer;
	}

	IEnumerator SetNightTime()
	{
		yield return null;
		yield return null;
		nightTime = true;
	}

	public void SetAIFirstTime(bool first)
	{
		isFirstTime = first;
	}

	public void SetDefaultEmotion(eEmotionKind _kind)
	{
		script_emotion.SetDefaultEmotion(_kind);
	}

	public void EmotionAction(eEmotionKind strKind, float _delay)
	{
		script_emotion.EmotionOn(strKind, _delay);
	}

	public void LookSide(Vector3 _dir, float _duration)
	{
		if (_dir == Vector3.zero)
		{
			script_emotion.ResetLook();
			return;
		}

		// A negative x direction turns the look to the right, any other nonzero direction to the
		// left.
		if (_dir.x < 0)
		{
			StartCoroutine(script_emotion.LookRight(_duration));
		}
		else
		{
			StartCoroutine(script_emotion.LookLeft(_duration));
		}
	}

	public void SpeechOn(float _duration)
	{
		script_emotion.SpeechOn(_duration);
	}

	public void DestroyChaAll()
	{
		if (d_look != null)
		{
			Destroy(d_look.gameObject);
		}

		if (c_shadow != null)
		{
			Destroy(c_shadow.gameObject);
		}

		// Reads pKnightPlayer without a null check, so SetKnightPlayer must have run; the pet is
		// removed through its own PetMove_House.
		if (pKnightPlayer.pet != null)
		{
			pKnightPlayer.pet.GetComponent<PetMove_House>().DestroyObj();
		}

		Destroy(gameObject);
	}

	private void OnDestroy()
	{
		// Repeats the cleanup of the dummy and shadow so they are also removed when this object is
		// destroyed by other means.
		if (c_shadow != null)
		{
			Destroy(c_shadow.gameObject);
		}

		if (d_look != null)
		{
			Destroy(d_look.gameObject);
		}
	}

	void SetEdgePos(float _dx)
	{
		// Example: mypos.x 0 and target x 50 keep ascending order, so MoveOn skips -85, -42.2 and
		// -11.3 and stops first at 7.5; with mypos.x 50 and target 0 the reversed order makes 45
		// the first stop.
		System.Array.Sort(edgePos);
		if (mypos.x > _dx)
		{
			System.Array.Reverse(edgePos);
		}
	}

	/// <summary>
	/// 타겟오브젝트 얻어오기
	/// </summary>
	public Transform GetTargetObj()
	{
		return targetObj;
	}

	public void JudgeRandomAction()
	{
		MoveModeOn(true);

		arriveTarget = false;
		objImpact = false;
		// With delay_move at 0, the first MoveOn check runs within a frame or two instead of after
		// a full 0.5 seconds.
		delay_move = 0;

		RandomWalk();
	}

	public void ActiveObjImpact()
	{
		if(pKnightPlayer == null)
		{
			return;
		}

		// Marks arrival so delay_AI starts counting down, and objImpact switches Update to the
		// turning-in-place branch.
		arriveTarget = true;

		// With a target animation name, move mode is turned off and that animation plays;
		// otherwise only the speed parameter drops to 0.
		if (targetAni != string.Empty)
		{
			MoveModeOn(false);
			myAnim.CrossFade(targetAni, 0.1f);
		}

		myAnim.SetFloat("Move_speed", 0);
		objImpact = true;
	}

	void SendLeavingObject()
	{
		if (targetObj != null)
		{
			// Clears the reference after sending, so the message goes out once per target.
			targetObj.SendMessage("LeavingObject", myTransform);
			targetObj = null;
		}
	}

	/// <summary>
	/// 동적오브젝트에 동작신호 보냄
	/// </summary>
	void SendInteractObject()
	{
		if (targetObj != null)
		{
			Obj_Inhouse script = targetObj.GetComponent<Obj_Inhouse>();
			if (script != null)
			{
				script.SetInteracted(myTransform);
			}
		}
	}

	void RandomWalk()
	{
		moveSpeed = 5;

		myAnim.SetFloat("Move_speed", 0.1f);
		float dx = script_cha.GetRandomWalkPos();
		float dz = 0;

		dz = Random.Range(-2.5f, -2f);
		SetTargetPos(new Vector3(dx, 0, dz));
		// The int overload returns a whole number from 10 to 49.
		delay_AI = Random.Range(10, 50);

		if (isFirstTime)
		{
			SetDirectPosition(targetPos);
		}

		// Ordering uses mypos, so it runs after the teleport above has moved mypos.
		SetEdgePos(targetPos.x);
	}

	void SetTargetPos(Vector3 _pos)
	{
		targetPos = _pos;
	}

	/// <summary>
	/// 동상 앞 우정세션에서 위치 갱신
	/// </summary>
	public void SetDirectPosition(Vector3 _pos)
	{
		SetTargetPos(_pos);
		// Moves both the transform and mypos, so Update's next MoveTowards starts from here.
		myTransform.position = _pos;
		mypos = _pos;
		isFirstTime = false;
	}

	public void MoveModeOn(bool _on)
	{
		myAnim.SetBool("move_mode", _on);
		if (_on)
		{
			myAnim.SetFloat("Move_speed", 0.1f);
		}
		else
		{
			myAnim.SetFloat("Move_speed", 0);
		}
	}

	void MoveOn(float _distance, Vector3 _targetPos)
	{

		int LenPos = edgePos.Length;
		targetPosEdge = _targetPos;

		for (int i = 0; i < LenPos; i++)
		{
			// A negative product means edgePos[i] lies strictly between the current and target x,
			// so the walk stops there first, at z 0.
			if ((_targetPos.x - edgePos[i]) * (mypos.x - edgePos[i]) < 0)
			{
				targetPosEdge = Vector3.right * edgePos[i];
				break;
			}
		}

		// A distance of 0 means the character is already at the target, so arrival fires here as
		// well as in Update.
		if (_distance <= 0)
		{
			ActiveObjImpact();
			return;
		}
	}

	void LookDummyRotation(Vector3 _pos)
	{
		Vector3 dir = _pos - d_look.position;
		if (dir != Vector3.zero)
		{
			d_look.rotation = Quaternion.Lerp(d_look.rotation, Quaternion.LookRotation(dir), Time.deltaTime * 5);
		}
	}

	public Transform GetLookObj()
	{
		return lookObj;
	}

	public void SetLookObj(Transform _obj)
	{
		lookObj = _obj;
	}

	public void SetLookWeight(int _weight)
	{
		lookWeight = _weight;
	}

	public void SetLookWeightDirect()
	{
		// Dropping the current weight to 0 makes the head IK ease in again from nothing.
		cur_lookWeight = 0;
	}

	/// <summary>
	/// 밤낮텍스쳐 갱신
	/// </summary>
	public void SetOutDoor(bool _out)
	{
		// Acts only on a change, so Update can call it every frame without reassigning textures.
		if (outDoor != _out)
		{
            outDoor = _out;

            if (outDoor)
            {
                // Outdoors uses the night matcap; body child 1 and face child 0 are the meshes
                // changed, and glasses and weapons are optional.
                Texture tex = script_cha.nightToonTex;
                pKnightPlayer.body.GetChild(1).renderer.material.SetTexture("_MatCap", tex);
                pKnightPlayer.hair.renderer.material.SetTexture("_MatCap", tex);
                pKnightPlayer.face.GetChild(0).renderer.material.SetTexture("_MatCap", tex);
                if (pKnightPlayer.glass != null)
                {
                    pKnightPlayer.glass.renderer.material.SetTexture("_MatCap", tex);
                }
                if (pKnightPlayer.weapon_L != null)
                {
                    pKnightPlayer.weapon_L.renderer.material.SetTexture("_MatCap", tex);
                }
                if (pKnightPlayer.weapon_R != null)
                {
                    pKnightPlayer.weapon_R.renderer.material.SetTexture("_MatCap", tex);
                }
            }
            else
            {
                Texture tex = script_cha.dayLightToonTex;
                pKnightPlayer.body.GetChild(1).renderer.material.SetTexture("_MatCap", tex);
                pKnightPlayer.hair.renderer.material.SetTexture("_MatCap", tex);
                pKnightPlayer.face.GetChild(0).renderer.material.SetTexture("_MatCap", tex);
                if (pKnightPlayer.glass != null)
                {
                    pKnightPlayer.glass.renderer.material.SetTexture("_MatCap", tex);
                }
                if (pKnightPlayer.weapon_L != null)
                {
                    pKnightPlayer.weapon_L.renderer.material.SetTexture("_MatCap", tex);
                }
                if (pKnightPlayer.weapon_R != null)
                {
                    pKnightPlayer.weapon_R.renderer.material.SetTexture("_MatCap", tex);
                }
            }
		}
	}

	private void OnAnimatorIK(int layerIndex)
	{
		// Applies IK only above a weight of 0.01, aiming at the dummy's first child with head
		// weight 1, body and eyes 0, and clamp 0.5.
		if (d_look != null & cur_lookWeight > 0.01f)
		{
			myAnim.SetLookAtPosition(d_look.GetChild(0).position);
			myAnim.SetLookAtWeight(cur_lookWeight, 0, 1, 0, 0.5f);
		}
	}

	void Update()
	{
		// Does nothing until SetKnightPlayer has run.
		if (pKnightPlayer == null)
		{
			return;
		}

		if (moveStop)
		{
			myTransform.rotation = Quaternion.Lerp(myTransform.rotation, Quaternion.LookRotation(cha.position - myTransform.position),
					Time.deltaTime * 15);
			return;
		}

		if (nightTime)
		{
			// Outside the x range from -44 to 37, the outdoor textures are used.
			if (myTransform.position.x < -44 || myTransform.position.x > 37)
			{
				SetOutDoor(true);
			}
			else
			{
				SetOutDoor(false);
			}
		}

		if (c_shadow != null)
		{
			Vector3 pos = myTransform.position;
			pos.y = 0.02f;
			c_shadow.position = pos;
		}

		if (face != null)
		{
			d_look.position = face.position;
		}

		// dist stays 20 when lookObj is set, which keeps the sidePosZ offset below at 0.
		float dist = 20;
		cur_lookWeight = Mathf.Lerp(cur_lookWeight, lookWeight, Time.deltaTime * 5);

		Vector3 target = Vector3.zero;

		if (lookObj != null)
		{
			target = lookObj.position;
		}
		else
		{
			Vector3 chapos = cha.position;
			chapos.y = face.position.y;
			dist = Mathf.Abs(mypos.x - chapos.x);

			// The player counts as near when within 6 on x while mypos.z is above -6.
			if (dist < 6 && (mypos.z > -6))
			{
				lookWeight = 1;
			}
			else
			{
				lookWeight = 0;
			}

			target = chapos;
			// Idle time runs only after arrival; once it is below 0, a new random walk starts.
			if (delay_AI < 0)
			{
				JudgeRandomAction();
			}
			else
			{
				if (arriveTarget)
				{
					delay_AI -= Time.deltaTime;
				}
			}
		}

		LookDummyRotation(target);

		if (!objImpact)
		{
			if (delay_move < 0)
			{
				delay_move = 0.5f;
				float _dist = Vector3.Distance(mypos, targetPos);

				MoveOn(_dist, targetPos);

			}
			else
			{
				delay_move -= Time.deltaTime;
			}

			// On reaching a waypoint: if it is the target, the character arrives; otherwise it
			// aims at the target until the next MoveOn picks the next edge.
			if (targetPosEdge == mypos)
			{
				if (targetPosEdge == targetPos)
				{
					ActiveObjImpact();
				}
				else
				{
					targetPosEdge = targetPos;
				}
			}

			mypos = Vector3.MoveTowards(mypos, targetPosEdge, Time.deltaTime * moveSpeed);

			// Example: dist 4 gives (10-4)*0.2 = 1.2, so the offset eases toward -1.2; dist 10 or
			// more gives 0, and dist 0 clamps to -2.
			float _tdist = (10 - dist) * 0.2f;
			_tdist = Mathf.Clamp(_tdist, 0, 2) * -1;

			sidePosZ = Mathf.Lerp(sidePosZ, _tdist, Time.deltaTime * 3);

			myTransform.position = mypos + (Vector3.forward * sidePosZ);

			Vector3 _dir = targetPosEdge - mypos;
			if (_dir != Vector3.zero)
			{
				myTransform.rotation = Quaternion.Lerp(myTransform.rotation, Quaternion.LookRotation(_dir), Time.deltaTime * 5);
			}
		}
		else
		{
			// While arrived, the character turns to the object's rotation when a target animation
			// is set, else to rndRot, and keeps sliding to targetPos.
			if (targetObj != null)
			{
				if (targetAni != string.Empty)
				{
					myTransform.rotation = Quaternion.Lerp(myTransform.rotation, targetObj.rotation,
	   												Time.deltaTime * 15);
				}
				else
				{
					myTransform.rotation = Quaternion.Lerp(myTransform.rotation, rndRot,
						                    Time.deltaTime * 10);
				}
			}
			else
			{
				myTransform.rotation = Quaternion.Lerp(myTransform.rotation, rndRot,
						                    Time.deltaTime * 10);
			}

			mypos = Vector3.MoveTowards(mypos, targetPos, Time.deltaTime * moveSpeed);
			myTransform.position = mypos;
		}
	}
}
