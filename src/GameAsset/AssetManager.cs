/*
 * Keeps one instance of every game data table helper behind a singleton. The constructor builds
 * all of them, and read-only properties hand them out. The constructor creates 33 helpers, and
 * ClearAll calls Clear on each of them in the same order. The setters are private and only the
 * constructor assigns them, so each property refers to the same helper object for the life of the
 * manager. Adding a table means editing three places: a construction line, a property, and a Clear
 * call.
 */
using EvvafenStd;

namespace GameAsset
{
    public class AssetManager : Singleton<AssetManager>
    {
        /// <summary>
        /// Every helper is created here before any property can be read. None of the properties is
        /// null afterwards, which is why ClearAll calls them without null checks.
        /// </summary>
        public AssetManager()
        {
           	GuildStory = new AssetStory_Helper();
        	Tutorial = new AssetTutorial_Helper();
        	GuildReward = new AssetGuildReward_Helper();
        	GuildQuest = new AssetGuildQuest_Helper();
        	BuildList = new AssetBuildData_Helper();
        	BuildReward = new AssetBuildReward_Helper();
        	KnightList = new AssetKnightData_Helper();
        	KnightWeapon = new AssetKnightWeapon_Helper();
        	KnightProperty = new AssetProperty_Helper();
        	EquipList = new AssetEquipData_Helper();
        	AbilityList = new AssetAbilityData_Helper();
        	MissionList = new AssetMissionData_Helper();
        	MapList = new AssetMapData_Helper();
        	MonList = new AssetMonData_Helper();
        	StageList = new AssetStageData_Helper();
        	GameReward = new AssetGameReward_Helper();
        	ChapterReward = new AssetChapterReward_Helper();
        	ItemList = new AssetItemData_Helper();
        	DeliveryItem = new AssetDeliveryItem_Helper();
        	ShopItem = new AssetShopData_Helper();
        	ShopReward = new AssetShopReward_Helper();
        	// Helper types and property names do not always match. MaterialGoods holds an
        	// AssetMeterialGoods_Helper and RedCubeGoods holds an AssetArenaGoods_Helper, so trace
        	// a table by its type rather than its property name.
        	MaterialGoods = new AssetMeterialGoods_Helper();
        	RedCubeGoods = new AssetArenaGoods_Helper();
        	CasinoGoods = new AssetCasinoGoods_Helper();
        	BillingItem = new AssetBillingItem_Helper();
        	TodayReward = new AssetTodayReward_Helper();
        	// This is the table whose RegistryDefaultData registers the fourteen login reward rows
        	// defined in AssetLoginReward_Helper.
        	LoginReward = new AssetLoginReward_Helper();
        	PackageItem = new AssetPackageItem_Helper();
        	FlagList = new AssetFlag_Helper();
        	GachaList = new AssetGachaData_Helper();
        	MeterialGacha = new AssetGachaMeterial_Helper();
        	ServerParam = new AssetServerParam_Helper();
        	ArenaBuff = new AssetArenaBuffdata_Helper();
        }

        /// <summary>
        /// Only the constructor assigns these private setters, so callers cannot replace a table.
        /// They can still change its contents through the helper's own public methods, such as
        /// RegistData.
        /// </summary>
        public AssetStory_Helper			GuildStory { get; private set; }
        public AssetTutorial_Helper			Tutorial { get; private set; }
        public AssetGuildReward_Helper		GuildReward { get; private set; }
        public AssetGuildQuest_Helper		GuildQuest { get; private set; }
        public AssetBuildData_Helper		BuildList { get; private set; }
        public AssetBuildReward_Helper		BuildReward { get; private set; }
        public AssetKnightData_Helper		KnightList { get; private set; }
        public AssetKnightWeapon_Helper		KnightWeapon { get; private set; }
        public AssetProperty_Helper			KnightProperty { get; private set; }
        public AssetEquipData_Helper		EquipList { get; private set; }
        public AssetAbilityData_Helper		AbilityList { get; private set; }
        public AssetMissionData_Helper		MissionList { get; private set; }
        public AssetMapData_Helper			MapList { get; private set; }
        public AssetMonData_Helper			MonList { get; private set; }
        public AssetStageData_Helper		StageList { get; private set; }
        public AssetGameReward_Helper		GameReward { get; private set; }
        public AssetChapterReward_Helper	ChapterReward { get; private set; }
        public AssetItemData_Helper			ItemList { get; private set; }
        public AssetDeliveryItem_Helper		DeliveryItem { get; private set; }
        public AssetShopData_Helper			ShopItem { get; private set; }
        public AssetShopReward_Helper		ShopReward { get; private set; }
        public AssetMeterialGoods_Helper	MaterialGoods { get; private set; }
        public AssetArenaGoods_Helper		RedCubeGoods { get; private set; }
        public AssetCasinoGoods_Helper		CasinoGoods { get; private set; }
        public AssetBillingItem_Helper		BillingItem { get; private set; }
        public AssetTodayReward_Helper		TodayReward { get; private set; }
        public AssetLoginReward_Helper		LoginReward { get; private set; }
        public AssetPackageItem_Helper		PackageItem { get; private set; }
        public AssetFlag_Helper				FlagList { get; private set; }
        public AssetGachaData_Helper		GachaList { get; private set; }
        public AssetGachaMeterial_Helper	MeterialGacha { get; private set; }
        public AssetServerParam_Helper		ServerParam { get; private set; }
        public AssetArenaBuffdata_Helper	ArenaBuff { get; private set; }

        /// <summary>
        /// Calls each table's Clear in the order the constructor built them. The helper objects
        /// themselves are kept, so references taken earlier from the properties still point at the
        /// same helpers.
        /// </summary>
        private void ClearAll()
        {
        	GuildStory.Clear();
        	Tutorial.Clear();
        	GuildReward.Clear();
        	GuildQuest.Clear();
        	BuildList.Clear();
        	BuildReward.Clear();
        	KnightList.Clear();
        	KnightWeapon.Clear();
        	KnightProperty.Clear();
        	EquipList.Clear();
        	AbilityList.Clear();
        	MissionList.Clear();
        	MapList.Clear();
        	MonList.Clear();
        	StageList.Clear();
        	GameReward.Clear();
        	ChapterReward.Clear();
        	ItemList.Clear();
        	DeliveryItem.Clear();
        	ShopItem.Clear();
        	ShopReward.Clear();
        	MaterialGoods.Clear();
        	RedCubeGoods.Clear();
        	CasinoGoods.Clear();
        	BillingItem.Clear();
        	TodayReward.Clear();
        	LoginReward.Clear();
        	PackageItem.Clear();
        	FlagList.Clear();
        	GachaList.Clear();
        	MeterialGacha.Clear();
        	ServerParam.Clear();
        	// A table that is added to the constructor but left out of this list would not be
        	// cleared by ClearAll.
        	ArenaBuff.Clear();
        }
    }
}
