/*
 * Holds one combatant's battle stats and the UI widgets that show them. The numeric and bool
 * fields use the anti-cheat ObscuredTypes, which keep values encoded in memory.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using TalvoLio;
using UnityEngine;

public class statCharacter
{
    public bool _isEnemy;
    public Transform _portrait;
    public ObscuredFloat _hp;
    public ObscuredFloat _maxhp;
    public ObscuredFloat _attackRate;
    public ObscuredFloat _defence;
    public ObscuredFloat _ultimateRate;
    public ObscuredInt _grDamage = 0;
    public ObscuredInt _damage;

    public UIProgressBar _gauge_hp;
    public UISprite _gauge_ultimate;
    public ObscuredFloat _skillPoint;

    public ObscuredBool _life;
}
