using UnityEngine;

/// <summary>
/// Per-shot bullet settings; fields not set by the caller keep these defaults, so reused instances
/// must be reset before reuse.
/// </summary>
public class bulletStat
{
	// Attach true 하면 다시 필요 유무를 확인한다.
	// Info에서 초기화 안되는 변수일 경우....

	// 적총알.
	public bool _isEnemyBullet = false;

	// PVP총알.
	public bool _isPvpBullet = false;

	// 폭발
	public bool _explode = false;

	// 관통
	public bool _penetration = false;

	// 튀어오르기
	public bool _jump = false;

	// 처음 시작시의 파워. 진행할수록 파워가 바뀔 경우.
	public int _initPower = 0;

	// 총알의 속성
	public short _attribute = 0;

	// 총알의음 상태이상
	public short _status = 0;

	// 캐릭터 인덱스 번호 ( 맞지 않으면 총알폭발)
	public short _chaIndex = 0;

	/// <summary>
	/// Bullet grade, stored without any use inside this class.
	/// </summary>
	public short _grade = 0;

	// 데미지.
	public int _damage = 0;

	// 총알의 미쉬 종류.
	public int _meshIndex = 0;

	// 넘어온 Transform.
	public Transform _trans = null;

	// 발사일때 true.
	public bool _fire = false;

	// 카메라 흔들기 유무
	public bool _camShake = false;
}
