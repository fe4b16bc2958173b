/*
 * Runs a twelve-slot prize wheel that is paid for with one item type. Awake builds the slots from
 * a prefab and labels them from the casino goods table. OnStartUI and OnCloseUI run when the panel
 * opens and closes. RotationRoulette checks the stake, then GetTargetItem picks the winning slot
 * and sends a reward request whose callback builds the prize popup. The Rotation coroutine then
 * spins the wheel onto that slot and shows the popup. costCount, set by PlusOrb and MinusOrb, is
 * the shared stake that scales both the item cost and the prize.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TalvoLio;
using GameAsset;
using PacketModel;
using EvvafenStd;

public class UI_Roulette : MonoBehaviour
{
    [SerializeField]
    public GameObject p_roulette;
    public Transform needle;

    private Transform roulette;
    /// <summary>
    /// One transform per wheel slot. Index i matches CasinoGoods[i], and slot i sits at -30*i
    /// degrees.
    /// </summary>
    private Transform[] slot = new Transform[12];

    /// <summary>
    /// Awake overwrites this with the code of the item found by type 14, index 1. That is the item
    /// spent per spin.
    /// </summary>
    int needItemCode = 10003102;

    private UI_House script_UI_House;

    private float rotSpeed;

    private bool rotation_ing;
    private int targetIndex;
    /// <summary>
    /// Total angle the wheel turns in one spin, in degrees, counted up from zero.
    /// </summary>
    private float targetRotZ;
    private float rotZ;
    /// <summary>
    /// Wheel travel counted within the current 30-degree slot; it drives the needle tick.
    /// </summary>
    private float needleRotZ;

    private int orbCount;
    int costCount = 1;

    ItemPopupData pNewPopup;
    AssetCasinoGoods pCasinoData;

    void Awake()
    {
        roulette = transform.GetChild(0);
        script_UI_House = GameObject.FindWithTag("ui").GetComponent<UI_House>();
        needItemCode = AssetManager.Instance.ItemList.FindTypeAndIndex(14, 1)._code;

        CreatRoulette();
        SetRouletteMenu();
    }

    private void CreatRoulette()
    {
        for (int i = 0; i < 12; i++)
        {
            GameObject temp = NGUITools.AddChild(roulette.gameObject, p_roulette);
            slot[i] = temp.transform;
            // Twelve slots 30 degrees apart fill the whole circle.
            slot[i].localRotation = Quaternion.Euler(0,0,-30*i);
        }
    }

    private void SetRouletteMenu()
    {
        for (int i = 0; i < 12;i++ )
        {
            AssetCasinoGoods _castinoGoods = AssetManager.Instance.CasinoGoods[i];
            AssetItemData _item = AssetManager.Instance.ItemList.FindCode(_castinoGoods._rewardCode);

            slot[i].GetChild(0).GetComponent<UISprite>().spriteName = _item._sprName;
            slot[i].GetChild(0).GetChild(0).GetComponent<UISprite>().spriteName = "star_circle_" + _item._grade; 
        }

    }

    void OnStartUI()
    {
        orbCount = GuildItemManager.Instance.GetItemCodeCount(needItemCode);
        script_UI_House.ShowNPC(true, 13);

        costCount = 1;
        RefreshUI();

        transform.Find("bt_rotate").gameObject.SetActive(true);

        if (GameManager.Instance.GetTutorialIndex() == 20)
        {
            script_UI_House.Mark_Tutorial(true, transform.Find("bt_rotate"), Vector3.zero);
        }

    }

    void OnCloseUI()
    {
        // Closing mid-spin shows the pending prize popup at once and clears the flag.
        if(rotation_ing)
        {
            ItemPopupManager.Instance.NewItemPopup(pNewPopup);
            rotation_ing = false;
        }
        
        script_UI_House.ShowNPC(false, 13);
    }

    public void PlusOrb()
    {
        // The stake can rise only while it is below the orbs held, and never above 10. With 4 orbs
        // it stops at 4.
        if(costCount < orbCount)
        {
            costCount++;
            costCount = Mathf.Clamp(costCount,1,10);
            RefreshUI();
        }
    }
    public void MinusOrb()
    {
        if(costCount > 1)
        {
            costCount--;
            costCount = Mathf.Clamp(costCount, 1, 10);
            RefreshUI();
        }
    }

    private void RefreshUI()
    {
        transform.Find("set_cost/num_amount").GetComponent<UILabel>().text = GuildItemManager.Instance.GetItemCodeCount(needItemCode).ToString();
        
        Transform t_icon = transform.Find("set_cost/orbs");
        transform.Find("set_cost/num_betting").GetComponent<UILabel>().text = costCount.ToString();

    }

    private void GetTargetItem()
    {
        // This is a weighted pick. A roll from 0 to 999 keeps every slot whose _chance exceeds it,
        // and then one kept slot is chosen evenly. With a roll of 700, only slots with _chance
        // above 700 can win, so slots with a higher _chance win more often.
        int result = Random.Range(0, 1000);
        List<int> targetList = new List<int>();

        for (int i = 0; i < 12; i++ )//룰렛 칸 갯수만큼
        {
            AssetCasinoGoods _castinoGoods = AssetManager.Instance.CasinoGoods[i];

            if (_castinoGoods._chance > result)
            {
                targetList.Add(i);
            }
        }

        targetIndex = Random.Range(0, targetList.Count);
        targetIndex = targetList[targetIndex];

        pCasinoData = AssetManager.Instance.CasinoGoods[targetIndex];
        CUserRewardPacket reqpacket = new CUserRewardPacket();

        reqpacket.reqType = (int)eRewardLogType.CASINO; // 로그 타입
        reqpacket.isSave = true; // 보상 테이블 저장 유무
        reqpacket.showUI = false; // 아이템 UI 띄우기
        reqpacket.paramStr = pCasinoData._code.ToString(); // 데이터 코드
        reqpacket.resultStr1 = costCount.ToString();

        // Both changes go in one request. The stake is taken away as a negative count of the cost
        // item, and the prize count is multiplied by the stake.
        reqpacket.AddReward((int)eRewardType.ITEM, needItemCode, -costCount, 0); // 코인 마이너스횟수
        reqpacket.AddReward(pCasinoData._rewardType, pCasinoData._rewardCode, pCasinoData._rewardCount * costCount, 0);


        RewardManager.Instance.SetCallbackAction(GetTargetItem_CB);

        RewardManager.Instance.Create(reqpacket, GetTargetItem_CB);


    }

    /// <summary>
    /// The popup gets one entry per stake unit, each with the base prize count, so a stake of 3
    /// gives three entries. It waits in pNewPopup until the spin ends or the panel closes.
    /// </summary>
    public void GetTargetItem_CB()
    {
        pNewPopup = new ItemPopupData();
        pNewPopup.SetEvent((int)ItemPopupData.ePopupEvent.NONE);
        pNewPopup.SetAutoDestroy(true);

		pNewPopup.SetPosY(100);

        for (int i = 0; i < costCount; i++)
        {
            pNewPopup.AddItem(pCasinoData._rewardType, pCasinoData._rewardCode, pCasinoData._rewardCount.ToString());
        }


        orbCount = GuildItemManager.Instance.GetItemCodeCount(needItemCode);
        // With no orbs left, alarm icon 15 is turned off.
        if (orbCount <= 0)
        {
            script_UI_House.BuildIconAlarm(false, 15);
        }
        RefreshUI();

        
    }

    public void RotationRoulette()
    {
        // The top bar stays hidden during the spin. It is shown again on the failure path below
        // and at the end of Rotation.
        script_UI_House.HideTopBar(true);

        if (GuildItemManager.Instance.GetItemCodeCount(needItemCode) < costCount)
        {
            string temp = Localization.Get("errorMsg_020");
            GameManager.Instance.CommonPopup(GameManager.eCommonPopupType.TOAST, temp, null, null, null);
            script_UI_House.HideTopBar(false);
            return;
        }

        GetTargetItem();

        if (rotation_ing)
            return;

        rotation_ing = true;
        rotZ = 0;
        needleRotZ = rotZ;

        // 36 slot widths give three full turns. targetIndex*30 then brings slot targetIndex, which
        // started at -30*targetIndex, to where slot 0 began. The ±12 jitter stays inside the
        // ±15-degree slot. For slot 2 the target is 1080+60 = 1140 degrees before jitter.
        targetRotZ = 30 * 36 + targetIndex * 30 + Random.Range(-12f, 12f);

        if (GameManager.Instance.GetTutorialIndex() == 20)
        {
            //020번 튜토리얼 인덱스 완료
            GameManager.Instance.CompleteTutorialIndex();
        }

        StartCoroutine(Rotation());

        GameObject.FindWithTag("sound").GetComponent<Sound_manager>().TempSoundLoad("ui_rattle", false);
    }

    IEnumerator Rotation()
    {
        Cha_Control_House script_cha = GameObject.FindWithTag("Player").GetComponent<Cha_Control_House>();
        script_cha.SetStopControl(true);

        script_UI_House.ShowCloseButton(false);
        transform.Find("bt_rotate").gameObject.SetActive(false);
        while(rotZ < targetRotZ)
        {
            yield return null;

            // Speed is 0.7 times the remaining angle plus 6. It slows near the end but never drops
            // below 4.2 degrees per second. At the start of a 1140-degree spin it is about 802 per
            // second. MoveTowards stops exactly on targetRotZ, which ends the loop.
            rotSpeed = (targetRotZ - rotZ + 6f) * 0.7f;
            float deltaSpeed = rotSpeed * Time.deltaTime;
            rotZ = Mathf.MoveTowards(rotZ, targetRotZ, deltaSpeed);

            roulette.rotation = Quaternion.Euler(0, 0, rotZ);

            needleRotZ += deltaSpeed;

            // Between 13 and 16 degrees into a slot, the needle is pushed toward -40 degrees. Past
            // 16, the counter drops by one slot width, so this tick repeats every 30 degrees.
            // Otherwise the needle eases back to rest.
            if (needleRotZ > 13)
            {
                if(needleRotZ>16)
                {
                    needleRotZ -= 30;
                }
                needle.localRotation = Quaternion.Lerp(needle.rotation, Quaternion.Euler(0, 0, -40), deltaSpeed);
            }
            else
            {
                needle.localRotation = Quaternion.Lerp(needle.rotation, Quaternion.identity, Time.deltaTime*10);
            }
        }

        rotation_ing = false;
        // The popup appears when the wheel stops, and controls return one second later.
        ItemPopupManager.Instance.NewItemPopup(pNewPopup);
        yield return new WaitForSeconds(1);

        script_cha.SetStopControl(false);
        script_UI_House.ShowCloseButton(true);
        transform.Find("bt_rotate").gameObject.SetActive(true);
        script_UI_House.HideTopBar(false);
    }
}
