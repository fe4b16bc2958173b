namespace EvvafenDefine
{
	// 장비 능력치 타입
	public enum PlayerStatus
	{
		None,
		MaxHP,
		Attack,
		Defence,
	}

	// CharacterManager.SetCharacterFromDetail 부위 번호
	public enum restIndex
	{
		hair = 1,
		wing = 4,
	}

	public enum CostumeIndex
	{
		glass = 3,
	}
}
