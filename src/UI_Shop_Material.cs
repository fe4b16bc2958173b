/*
 * Runs a guild shop window with two modes. The sell panel turns every held Ore and Pet guild item
 * into gold. The buy panel has six fixed slots, filled from the material shop or the red cube shop
 * depending on the selected tab. Opening the window shows the sell panel whenever sellable items
 * exist, and the view switches to the buy panel only after that sale completes. A buy click maps
 * its slot back to a goods index through selectItemIndex, which the confirm popup, the purchase
 * call and its callback all read later, so slot order must match goods list order.
 */
using UnityEngine;
using TalvoLio;
using EvvafenStd;
using PrinoNia;
using PacketModel;

using GameAsset;
using System.Collections.Generic;

public class UI_Shop_Material : MonoBehaviour
{
    /// <summary>
    /// UI_House found on the object tagged "ui"; it shows or hides the shop NPC portrait and is
    /// asked to recheck material shop items after a material purchase.
    /// </summary>
    UI_House script_UI_House = null;
    /// <summary>
    /// Shown only on the material tab; set_cube is shown only on the red cube tab, where it also
    /// carries the cube count.
    /// </summary>
    GameObject set_refresh   = null;
    GameObject set_cube      = null;

    public GameObject bt_item;
    public GameObject bt_item_small;
    /// <summary>
    /// The six buy-slot roots built in Awake; slot i always displays goods i of the active shop,
    /// and click handlers find the clicked slot by comparing against these transforms.
    /// </summary>
    public Transform[] itemList = new Transform[ 6 ];    
    /// <summary>
    /// Slot index of the last buy click, kept in a field because BuyGoods_* and BuyItem_*_CB run
    /// later from the popup or purchase callback and reread the same goods through it.
    /// </summary>
    int     selectItemIndex;
    /// <summary>
    /// Active tab: 0 is the material shop, 1 the red cube shop; any other value makes the click and
    /// redraw switches do nothing.
    /// </summary>
    int     curTab;
    /// <summary>
    /// Ore and Pet items collected by ShowSellItem; SellEtcItem sells exactly this snapshot, so it
    /// has to be refilled before a sale.
    /// </summary>
    List<HiGuildItem> etcItems = new List< HiGuildItem >();

    void Awake()
    {
        script_UI_House = GameObject.FindWithTag( "ui" ).GetComponent <UI_House>();

        // Child 0 is the buy panel; the slots, set_refresh and set_cube all live under it.
        var set_cost     = transform.GetChild( 0 ).gameObject;
        set_refresh      = transform.GetChild( 0 ).Find( "set_refresh" ).gameObject;
        set_cube         = transform.GetChild( 0 ).Find( "set_cube" ).gameObject;

        // Six slots are spaced 100 units apart from y=200 down to y=-300 (i=3 gives
        // -300+200=-100), and they stay hidden until ShowBuyItem fills them.
        for( int i=0; i<6; ++i ) {
            itemList[ i ]       = NGUITools.AddChild( set_cost, bt_item ).transform;
            itemList[ i ].localPosition = Vector3.up * (i*-100+200);

            itemList[ i ].gameObject.SetActive(false);
            
            // The buy button sits at slot/set_cost/bt_buy, which is why the click handlers climb
            // two parents to get back to the slot root.
            EventDelegate.Add( itemList[ i ].Find( "set_cost/bt_buy" ).GetComponent <UIButton>().onClick,
                ButtonClickObject );
        }

        // The tab object tabs/tab2 is hidden while the guild level is below 25.
        if( GuildManager.Instance.GetLevel() < 25 ) {
            transform.Find( "tabs/tab2" ).gameObject.SetActive(false);
        }
    }


    void OnOpenShopUI()
    {
        script_UI_House.ShowNPC( true, (int)NPCPortraitType.Shop );
        // The sell check runs first and decides which panel is visible; the buy slots are not
        // redrawn here.
        bool isExistSell = ShowSellItem();
        ChangeUI( isExistSell );

        // Tutorial step 19 is marked complete when the shop opens during it.
        if( GameManager.Instance.GetTutorialIndex() == 19 ) {
            GameManager.Instance.CompleteTutorialIndex();
        }

        NetUser.Send_LoadUserGameData( NetLoadUserGameData.LOAD_guild_item );
    }


    void OnCloseShopUI()
    {
        script_UI_House.ShowNPC( false, (int)NPCPortraitType.Shop );
    }
    
    
    /// <summary>
    /// Child 0 is the buy panel and child 1 the sell panel; exactly one of them is left active.
    /// </summary>
    void ChangeUI( bool _existSell )
    {
        if( _existSell ) {
            transform.GetChild(0).gameObject.SetActive(false);
            transform.GetChild(1).gameObject.SetActive(true);
        }
        else {
            transform.GetChild(0).gameObject.SetActive(true);
            transform.GetChild(1).gameObject.SetActive(false);
        }
    }
    
    
    /// <summary>
    /// Rebuilds etcItems from the guild item inventory and draws it on the sell panel. Returns
    /// false without touching the panel when nothing qualifies.
    /// </summary>
    bool ShowSellItem()
    {
        etcItems.Clear();

        int itemCount = GuildItemManager.Instance.itemInventory.GetCount();
        for( int i=0; i<itemCount; ++i ) {
            HiGuildItem targetItem = GuildItemManager.Instance.itemInventory.itemList[ i ];
            // Only Ore and Pet types are sellable; every other type stays out of the list.
            if( targetItem.assetData._type == (int)GuildItemType.Ore || targetItem.assetData._type == (int)GuildItemType.Pet ) {
                etcItems.Add( targetItem );
            }
        }

        int   targetCount       = etcItems.Count;
        if( targetCount == 0 ) return false;

        int   gold              = 0;
        Transform tf_set_itemDisplayer    = transform.GetChild(1).GetChild(0);

        // Icons are pooled. Children left over from an earlier, longer list are hidden, missing
        // ones are created in the loop below, so the child count never shrinks.
        if( tf_set_itemDisplayer.childCount > targetCount ) {
            for( int i=targetCount; i<tf_set_itemDisplayer.childCount; ++i ) {
                tf_set_itemDisplayer.GetChild( i ).gameObject.SetActive( false );
            }
        }

        for( int i=0; i<targetCount; ++i ) {
            Transform clone;
            if( tf_set_itemDisplayer.transform.childCount <= i ) {
                clone = NGUITools.AddChild( tf_set_itemDisplayer.gameObject, bt_item_small ).transform;
            }
            else {
                clone = tf_set_itemDisplayer.GetChild( i );
            }
            clone.gameObject.SetActive( true );
            
            var assetData                                   = etcItems[i].assetData;
            clone.GetChild(0).GetComponent <UISprite>().spriteName   = assetData._sprName;
            clone.GetChild(1).GetComponent <UILabel>().text          = etcItems[i].Data.count.ToString();
            clone.GetChild(2).GetComponent <UISprite>().spriteName   = "star_circle_" + assetData._grade.ToString();

            // Position comes from GameManager.SetIconArrayPosXY with the total count, 4, the index
            // and 82 by 82.
            clone.localPosition                             = GameManager.Instance.SetIconArrayPosXY( targetCount, 4, i, 82f, 82f );
            // Total is the sum of sell price times stack count. For example, an ore worth 5 with
            // count 3 plus a pet worth 10 with count 2 gives 15+20=35.
            gold                                            += assetData._sellGold * (int)etcItems[i].Data.count;
        }

        // The total is written to the sell panel's num_value label.
        transform.GetChild(1).Find( "num_value" ).GetComponent <UILabel>().text    = gold.ToString();

        return true;
    }
    
    
    /// <summary>
    /// Sends one saved, shown reward packet that removes each item in etcItems by its whole count,
    /// as a negative amount. It sells whatever ShowSellItem last collected.
    /// </summary>
    public void SellEtcItem()
    {
        var rewardPacket            = new CUserRewardPacket();
        rewardPacket.reqType        = EGameRewardType.EGRT_SELL_GUILD_ITEM;
        rewardPacket.isSave         = true;
        rewardPacket.showUI         = true;
        
        int targetCount       = etcItems.Count;
        for( int i=0; i<targetCount; ++i ) {
            var    assetData        = etcItems[i].assetData;
            
            rewardPacket.AddReward( EGameRewardType.EGRT_ETC_ITEM, assetData._code, -(int)etcItems[ i ].Data.count );
            
            // Outside network play, each item's gold, price times count as in the displayed total,
            // is added to the same packet; in network play no money entry is added here.
            if( !NetManager.Instance.IsNetworkPlay() ) {
                int    gold             = assetData._sellGold * (int)etcItems[ i ].Data.count;
                rewardPacket.AddReward( EGameRewardType.EGRT_MONEY, 0, gold );
            }
        }

        // The callback is passed both to SetCallbackAction and to Create.
        RewardManager.Instance.SetCallbackAction( SellEtcItem_CB );
        RewardManager.Instance.Create( rewardPacket, SellEtcItem_CB );
    }
    

    /// <summary>
    /// After a sale the list is emptied and the view moves to the buy panel, redrawn for the
    /// current tab.
    /// </summary>
    void SellEtcItem_CB()
    {
        etcItems.Clear();
        ChangeUI( false );
        ShowBuyItem();
    }


    /// <summary>
    /// Both handlers read UIButton.current, so they only work while a button click is being
    /// dispatched.
    /// </summary>
    void ButtonClickObject()
    {
        switch( curTab ) {
            case 0:
                ButtonClickObject_Material();
                break;

            case 1:
                ButtonClickObject_RedCube();
                break;
        }
    }

    void ButtonClickObject_Material()
    {
        // Two parents up from bt_buy is the slot root, matched against itemList to recover the
        // goods index.
        Transform btt       = UIButton.current.transform.parent.parent;

        for( int i=0; i<itemList.Length; ++i ) {
            if( btt == itemList[ i ] ) {
                selectItemIndex      = i;

                HiMaterialGoodsData targetGoods  = MaterialShopMng.Instance.m_ltGoodsData[ selectItemIndex ];

                // Only buyType 2 goods ask for a yes/no confirmation showing cost and currency
                // icon; other goods are bought at once. The yes path calls BuyGoods_Material,
                // which rereads selectItemIndex.
                if( targetGoods.m_Assset._buyType == 2 ) {                
                    ActionParam action      = new ActionParam();
                    action[ "int" ]         = targetGoods.m_Assset._buyCost;
                    action[ "string" ]      = defMoneyType.GetModeyIcon( targetGoods.m_Assset._buyType );

                    GameManager.Instance.CommonPopup( GameManager.eCommonPopupType.YESNO, Localization.Get( "confirm_buy" ), BuyGoods_Material, null, action );
                }
                else {
                    BuyGoods_Material();
                }
                break;
            }
        }
    }    
    

    void ButtonClickObject_RedCube()
    {
        Transform btt       = UIButton.current.transform.parent.parent;

        for( int i=0; i<itemList.Length; ++i ) {
            if( btt == itemList[ i ] ) {
                selectItemIndex      = i;

                HiRedCubeGoodsData targetGoods  = RedCubeShopMng.Instance.m_ltGoodsData[ selectItemIndex ];

                // Red cube goods ask for confirmation only when buyType is 4; the yes path calls
                // BuyGoods_RedCube.
                if( targetGoods.m_Assset._buyType == 4 ) {                
                    ActionParam action  = new ActionParam();
                    action[ "int" ]     = targetGoods.m_Assset._buyCost;
                    action[ "string" ]  = defMoneyType.GetModeyIcon( targetGoods.m_Assset._buyType );

                    GameManager.Instance.CommonPopup( GameManager.eCommonPopupType.YESNO, Localization.Get( "confirm_buy" ), BuyGoods_RedCube, null, action );
                }
                else {
                    BuyGoods_RedCube();
                }                
                break;
            }
        }
    }


    void BuyGoods_Material()
    {
        // The goods are looked up again by selectItemIndex, and MaterialShopMng calls
        // BuyItem_Material_CB when the purchase completes.
        var targetGoods         = MaterialShopMng.Instance.m_ltGoodsData[ selectItemIndex ];
        MaterialShopMng.Instance.BuyGoods( targetGoods, BuyItem_Material_CB );
    }    


    void BuyGoods_RedCube()
    {
        var targetGoods         = RedCubeShopMng.Instance.m_ltGoodsData[ selectItemIndex ];
        RedCubeShopMng.Instance.BuyGoods( targetGoods, BuyItem_RedCube_CB );
    }


    void BuyItem_Material_CB()
    {
        var targetGoods         = MaterialShopMng.Instance.m_ltGoodsData[ selectItemIndex ];
        // Marking the goods bought and saving makes the slot redraw as sold out in
        // ShowBuyItem_Material.
        targetGoods.m_Data.m_Buying     = true;

        MaterialShopMng.Instance.SaveShopData( true );

        ShowBuyItem_Material();
        script_UI_House.CheckMaterialShopItem();
    }


    void BuyItem_RedCube_CB()
    {
        var targetGoods         = RedCubeShopMng.Instance.m_ltGoodsData[ selectItemIndex ];
        // Same as the material callback, without the UI_House recheck.
        targetGoods.m_Data.m_Buying     = true;

        RedCubeShopMng.Instance.SaveShopData( true );

        ShowBuyItem_RecCube();
    }


    public void RefreshItem()
    {
        // The prompt shows a cost of 10 with the icon_soul sprite; RefreshItemConfirm charges the
        // same 10.
        var action      = new ActionParam();
        action[ "int" ]     = 10;
        action[ "string" ]  = "icon_soul";

        GameManager.Instance.CommonPopup( GameManager.eCommonPopupType.YESNO, Localization.Get( "confirm_refresh_goods" ), RefreshItemConfirm, null, action );
    }


    public void RefreshItemConfirm()
    {
        // Returns silently if spending 10 of money type 2 fails the check. Otherwise a -10 reward
        // of that type is created as a shop refresh, and RefreshItem_CB redraws the active tab.
        if( !GuildManager.Instance.IsCheckMoney( 2, -10 ) ) return;

        RewardManager.Instance.SetCallbackAction( RefreshItem_CB );
        RewardManager.Instance.Create( 2, 0, -10, EGameRewardType.EGRT_SHOP_REFRESH, true, true, RefreshItem_CB );
    }


    void RefreshItem_CB()
    {
        ShowBuyItem();
    }


    public void SetTab_Button()
    {
        // The tab number comes from the ButtonHelper on the clicked tab button.
        int index       = UIButton.current.GetComponent<ButtonHelper>().index;
        SetTab( index );
    }


    public void SetTab( int _index )
    {
        // Only the first two tab children are restyled. The selected one gets bg_tab2, height 60
        // at y -25; the others get bg_tab3, height 50 at y -22.
        curTab                  = _index;
        Transform tf_tabs       = transform.Find( "tabs" );

        for( int i=0; i<2; ++i ) {
            Transform tab       = tf_tabs.GetChild( i );
            Transform bg        = tab.GetChild( 0 );

            if( i == curTab ) {
                bg.GetComponent <UISprite>().spriteName     = "bg_tab2";
                bg.GetComponent <UISprite>().height         = 60;
                bg.localPosition                            = Vector3.up * -25f;
            }
            else {
                bg.GetComponent <UISprite>().spriteName     = "bg_tab3";
                bg.GetComponent <UISprite>().height         = 50;
                bg.localPosition                            = Vector3.up * -22f;
            }
        }

        ShowBuyItem();
    }


    public void ShowBuyItem()
    {
        // The material tab shows the refresh control; the red cube tab shows the cube counter
        // instead.
        switch( curTab ) {
            case 0:
                ShowBuyItem_Material();

                set_cube.SetActive( false );
                set_refresh.SetActive( true );
                break;

            case 1:
                ShowBuyItem_RecCube();

                set_cube.SetActive( true );
                set_refresh.SetActive( false );
                break;
        }
    }


    void ShowBuyItem_Material()
    {        
        // Slots past the goods count are hidden; a null goods entry ends the loop, leaving later
        // slots as last drawn.
        for( int i=0; i<6; ++i ) {
            if( i >= MaterialShopMng.Instance.m_ltGoodsData.Count ) { itemList[ i ].gameObject.SetActive( false ); continue; }

            HiMaterialGoodsData goods   = MaterialShopMng.Instance.m_ltGoodsData[ i ];
            if( goods == null ) return;

            AssetItemData item          = null;
            AssetGachaData gacha        = null;
            
            itemList[ i ].gameObject.SetActive( true );

            // Bundle rewards are looked up in the gacha list and use their highest grade for the
            // star ring; other rewards use the item list and item grade. If neither lookup finds
            // the code, the ring sprite is cleared.
            if( goods.m_Assset._rewardType == (int)EGameRewardType.EGRT_BUNDLE )
                gacha                   = AssetManager.Instance.GachaList.FindCode( goods.m_Assset._rewardCode );
            else
                item                    = AssetManager.Instance.ItemList.FindCode( goods.m_Assset._rewardCode );

            if( goods != null ) {    
                Transform cont_item     = itemList[ i ].Find( "bt_material/img_item" );
                cont_item.GetComponent <UISprite>().spriteName      = RewardManager.Instance.GetIconName( goods.m_Assset._rewardType, goods.m_Assset._rewardCode );

                if( item != null )  cont_item.GetChild(0).GetComponent <UISprite>().spriteName  = "star_circle_" + item._grade;
                else if( gacha != null ) cont_item.GetChild(0).GetComponent <UISprite>().spriteName  = "star_circle_" + gacha._maxGrade;
                else cont_item.GetChild(0).GetComponent <UISprite>().spriteName  = string.Empty;

                cont_item.GetChild(1).GetComponent <UILabel>().text   = goods.m_Assset._rewardCount.ToString();

                itemList[ i ].Find( "set_cost/num_cost" ).GetComponent <UILabel>().text         = goods.m_Assset._buyCost.ToString();
                itemList[ i ].Find( "set_cost/item_name" ).GetComponent <UILabel>().text        = RewardManager.Instance.GetName( goods.m_Assset._rewardType, goods.m_Assset._rewardCode );
                itemList[ i ].Find( "set_cost/num_cost" ).GetChild(0).GetComponent <UISprite>().spriteName = defMoneyType.GetModeyIcon( goods.m_Assset._buyType );
            }
            
            // Bought goods hide the cost area and its buy button, show the sold-out text and dim
            // the background to 70% grey.
            if( goods.m_Data.m_Buying ) {
                itemList[ i ].Find( "set_cost" ).gameObject.SetActive( false );
                itemList[ i ].Find( "txt_soldOut" ).gameObject.SetActive( true );
                itemList[ i ].Find( "spr_bg" ).GetComponent <UISprite>().color     = new Color( 0.7f, 0.7f, 0.7f, 1f );
            }
            else {
                itemList[ i ].Find( "set_cost" ).gameObject.SetActive( true );
                itemList[ i ].Find( "txt_soldOut" ).gameObject.SetActive( false );
                itemList[ i ].Find( "spr_bg" ).GetComponent <UISprite>().color     = Color.white;
            }
        }
    }


    /// <summary>
    /// Same drawing as the material tab but from RedCubeShopMng goods, after writing the player's
    /// red cube count into set_cube's num_amount label.
    /// </summary>
    void ShowBuyItem_RecCube()
    {
        Debug.Log( "show RedCube List On" );

        int gold        = GuildManager.Instance.GetRedCube();
        set_cube.transform.Find( "num_amount" ).GetComponent <UILabel>().text   = gold.ToString();

        for( int i=0; i<6; ++i ) {
            if( i >= RedCubeShopMng.Instance.m_ltGoodsData.Count ) { itemList[ i ].gameObject.SetActive( false ); continue; }

            HiRedCubeGoodsData goods    = RedCubeShopMng.Instance.m_ltGoodsData[ i ];
            if( goods == null ) return;

            AssetItemData item          = null;
            AssetGachaData gacha        = null;
            
            itemList[ i ].gameObject.SetActive( true );

            if( goods.m_Assset._rewardType == (int)EGameRewardType.EGRT_BUNDLE )
                gacha                   = AssetManager.Instance.GachaList.FindCode( goods.m_Assset._rewardCode );
            else
                item                    = AssetManager.Instance.ItemList.FindCode( goods.m_Assset._rewardCode );

            if( goods != null ) {
                Transform cont_item     = itemList[ i ].Find( "bt_material/img_item" );
                cont_item.GetComponent <UISprite>().spriteName    = RewardManager.Instance.GetIconName( goods.m_Assset._rewardType, goods.m_Assset._rewardCode );
                
                if( item != null )  cont_item.GetChild(0).GetComponent <UISprite>().spriteName  = "star_circle_" + item._grade;
                else if( gacha != null ) cont_item.GetChild(0).GetComponent <UISprite>().spriteName  = "star_circle_" + gacha._maxGrade;
                else cont_item.GetChild(0).GetComponent <UISprite>().spriteName  = string.Empty;

                cont_item.GetChild(1).GetComponent <UILabel>().text     = goods.m_Assset._rewardCount.ToString();

                itemList[ i ].Find( "set_cost/num_cost" ).GetComponent <UILabel>().text         = goods.m_Assset._buyCost.ToString();
                itemList[ i ].Find( "set_cost/item_name" ).GetComponent <UILabel>().text        = RewardManager.Instance.GetName( goods.m_Assset._rewardType, goods.m_Assset._rewardCode );
                itemList[ i ].Find( "set_cost/num_cost" ).GetChild(0).GetComponent <UISprite>().spriteName = defMoneyType.GetModeyIcon( goods.m_Assset._buyType );
            }
            
            if( goods.m_Data.m_Buying ) {
                itemList[ i ].Find( "set_cost" ).gameObject.SetActive( false );
                itemList[ i ].Find( "txt_soldOut" ).gameObject.SetActive( true );
                itemList[ i ].Find( "spr_bg" ).GetComponent <UISprite>().color     = new Color( 0.7f, 0.7f, 0.7f, 1f );
            }
            else {
                itemList[ i ].Find( "set_cost" ).gameObject.SetActive( true );
                itemList[ i ].Find( "txt_soldOut" ).gameObject.SetActive( false );
                itemList[ i ].Find( "spr_bg" ).GetComponent <UISprite>().color     = Color.white;
            }
        }
    }
}
