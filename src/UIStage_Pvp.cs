/*
 * Drives the PvP screen. OnStartUI registers the screen with PvpManager, asks it for an opponent,
 * and fills the player's points, league badge and PvP hearts, while OnCloseUI unregisters it.
 * RefreshEnemyUI draws the current opponent, and StageStart checks the team and opponent count
 * before handing a PvP stage to StageManager.
 */
using UnityEngine;
using EvvafenStd;
using TalvoLio;
using GameAsset;

/// <summary>
/// The PvP screen: finds an opponent through PvpManager, shows it, and starts the PvP stage.
/// </summary>
public class UIStage_Pvp : MonoBehaviour
{
	private UI_House script_UI_House;

	private void Awake()
	{
		this.script_UI_House = GameObject.FindWithTag("ui").GetComponent<UI_House>();
	}

	private void OnStartUI()
	{
		this.script_UI_House.SetBg_pattern(true, 2);
		Singleton<PvpManager>.Instance.SetUIScript(this);
		Singleton<PvpManager>.Instance.RefreshPvpUser();

		int pvpPoint = Singleton<GuildManager>.Instance.GetData().GetPvpPoint();
		base.transform.Find("set_my/num_point").GetComponent<UILabel>().text = pvpPoint.ToString();
		// The badge sprite name is "icon_badge2_" followed by the league that BALANCE derives from
		// the points.
		base.transform.Find("set_my/icon_league").GetComponent<UISprite>().spriteName = "icon_badge2_" + BALANCE.GetPvpLeague(pvpPoint);
		base.transform.Find("set_my/num_heart").GetComponent<UILabel>().text = Singleton<GuildManager>.Instance.GetPvpHeart().ToString();
	}

	private void OnCloseUI()
	{
		this.script_UI_House.SetBg_pattern(false, 2);
		Singleton<PvpManager>.Instance.SetUIScript(null);
	}

	public void RefreshEnemyUI()
	{
		BaseFriendData enemy = Singleton<PvpManager>.Instance.enemyKnight.GetFriendData();
		// With no opponent yet, the enemy panel keeps what it showed before.
		if (enemy == null)
		{
			return;
		}
		base.transform.Find("set_enemy/txt_name").GetComponent<UILabel>().text = enemy.strNickName;
		base.transform.Find("set_enemy/num_point").GetComponent<UILabel>().text = enemy.pvpPoint.ToString();
		base.transform.Find("set_enemy/icon_league").GetComponent<UISprite>().spriteName = "icon_badge2_" + BALANCE.GetPvpLeague(enemy.pvpPoint);
		base.transform.Find("set_enemy/flag").GetComponent<UISprite>().spriteName = "guild_flag" + enemy.iconIndex;
	}

	public void UIOn_TeamSet()
	{
		base.transform.Find("symbol").gameObject.SetActive(false);
		this.script_UI_House.UIOn_TeamSet();
	}

	public void UIOff_TeamSet()
	{
		base.transform.Find("symbol").gameObject.SetActive(true);
	}

	public void StageStart()
	{
		// A PvP team needs at least three knights, otherwise errorMsg_007 is shown.
		if (Singleton<GuildManager>.Instance.GetPvpKnightList().Count < 3)
		{
			GameManager.Instance.SimpleError("errorMsg_007");
			return;
		}
		// With no opponent count left, the screen asks for a new opponent instead of starting.
		if (Singleton<PvpManager>.Instance.GetCountPvp() <= 0)
		{
			Singleton<PvpManager>.Instance.RefreshPvpUser();
			return;
		}

		AssetStageData_Helper stageList = Singleton<AssetManager>.Instance.StageList;
		// Starts from the first stage of the table and switches to the first stage whose _mode is
		// PvP. StageManager then checks and spends a PvP heart.
		AssetStageData pvpStage = (stageList.GetCount() > 0) ? stageList[0] : null;
		for (int i = 0; i < stageList.GetCount(); i++)
		{
			if (stageList[i]._mode == GAMEMODE.PVP)
			{
				pvpStage = stageList[i];
				break;
			}
		}
		Singleton<StageManager>.Instance.SetStageMode(GAMEMODE.PVP, pvpStage);
	}
}
