/*
 * Draws a floating name card for each of the three game team slots and sends the team's summed
 * attack point to the house UI. Cards are created on demand from a prefab and reused. A filled
 * slot's card shows level, name, upgrade mark, energy gauge and attack point, and follows the
 * knight's body. An empty slot hides its card and shows the matching plus marker. OnEnable redraws
 * everything.
 */
using System.Collections.Generic;
using UnityEngine;
using TalvoLio;
using UnityEngine.UI;

public class UI_SelectTeam : MonoBehaviour
{
    public GameObject bt_chaInfo;

    private List<Transform> nameCard = new List<Transform>();

    private Transform myTransform;

    private UI_House script_UI_House;

    public Transform bt_plus;

    void Awake()
    {
        script_UI_House = GameObject.FindWithTag("ui").GetComponent<UI_House>();
        myTransform = transform;
    }

    public void DrawSelectKnightIcon()
    {
        int totalPoint = 0;
        for (int i = 0; i < 3; i++ )
        {

            // A card is added only when the list is too short for this slot, so later redraws
            // reuse the existing cards.
            if (i >= nameCard.Count)
            {
                GameObject newButton = NGUITools.AddChild(gameObject, bt_chaInfo);
                Transform newTransform = newButton.transform;
                nameCard.Add(newTransform);
            }
            
            KnightPlayer _player = KnightManager.Instance.GetGameTeamPlayer(i);
            if (_player != null)
            {
                int hp = KnightManager.Instance.AttackPointUI(_player);
                Transform temp = nameCard[i].GetChild(0);
                temp.GetChild(0).GetComponent<UILabel>().text = _player.level.ToString();
                temp.GetChild(1).GetComponent<UILabel>().text = _player.GetCharName();
                temp.GetChild(1).GetChild(0).gameObject.SetActive(_player.CheckUpgradeKnight());
                GameManager.Instance.SetEnergyGauge(_player.GetActionEnergy(), temp.GetChild(2));

                UILabel hpTxt = temp.GetChild(3).GetComponent<UILabel>();
                hpTxt.text = hp.ToString();

                // Only filled slots add to the total, so an empty team reports 0.
                totalPoint+=hp;

                //위치잡기
                UIFollowTarget temp2 = nameCard[i].GetComponent<UIFollowTarget>();
                if (_player.body != null)
                {
                    temp2.target = _player.body;
                }

                //이름 표시
                nameCard[i].localPosition = Vector3.right*-1000;
                nameCard[i].gameObject.SetActive(true);

                // Child 1 of each plus button is shown only when that slot is empty.
                bt_plus.GetChild(i).GetChild(1).gameObject.SetActive(false);

            }
            else 
            {
                nameCard[i].gameObject.SetActive(false);
                bt_plus.GetChild(i).GetChild(1).gameObject.SetActive(true);
            }

            
        }

        script_UI_House.SetTotalAtkPoint(totalPoint);

    }

    void OnEnable()
    {
        DrawSelectKnightIcon();
    }
}
