/*
 * Defines the in-app store catalogue for the Soomla store. Every entry is a SingleUseVG bought
 * through the platform market, and each uses one string as both its item id and its market product
 * id. There are two parallel sets: one keyed by the short ids and one keyed by the longer iOS
 * product ids. GetGoods returns both sets together, 29 goods in all. Currencies, currency packs
 * and categories are all empty, so goods are the catalogue's only content.
 */
using UnityEngine;

using Soomla.Store;

/// <summary>
/// Implements Soomla's IStoreAssets. The static fields below are built once, when the class is
/// first used, so every call to GetGoods returns the same good instances in a new array.
/// </summary>
public class InAppGemAsset : IStoreAssets {

    /// <summary>
    /// Ids for the non-iOS goods. Each constant is both the Soomla item id and the market product
    /// id, so it must match the product listed in that store exactly, and no two constants in the
    /// file may share a value.
    /// </summary>
    public const string CASH_GEM30_ID = "gem_30"; 
    public const string CASH_GEM50_ID = "gem_50"; 
    public const string CASH_GEM100_ID = "gem_100"; 
    public const string CASH_GEM300_ID = "gem_300"; 
    public const string CASH_GEM500_ID = "gem_500"; 
    public const string CASH_GEM1000_ID = "gem_1000"; 
    public const string PACKAGE_FIRSTBUYGEM_ID = "package_firstbuygem";
    public const string PACKAGE_BOWMAN_ID = "package_bowman";
    public const string PACKAGE_ARTHUR_ID = "package_arthur";
    public const string PACKAGE_KHAN_ID = "package_khan";
    public const string PACKAGE_JEANNE_ID = "package_jeanne";
    public const string PACKAGE_1000_ID = "package_1000";
    public const string DAYS30_1_ID = "30days_1";
    public const string PACKAGE_GLOWUP_ID = "package_glowup";

    /// <summary>
    /// GIFT_100 is the only good without an IOS_ twin, so the iOS set in GetGoods has 14 entries
    /// against 15 here.
    /// </summary>
    public const string GIFT_100_ID = "gift_100";

    /// <summary>
    /// Ids for the iOS set, used the same way as the ones above. The suffix does not always repeat
    /// the short id: IOS_CASH_GEM300_ID ends in gem_330 while CASH_GEM300_ID is gem_300, so neither
    /// set can be derived from the other by adding a prefix.
    /// </summary>
    public const string IOS_CASH_GEM30_ID = "evvafen.roguelife.gem_30";
    public const string IOS_CASH_GEM50_ID = "evvafen.roguelife.gem_50";
    public const string IOS_CASH_GEM100_ID = "evvafen.roguelife.gem_100";
    public const string IOS_CASH_GEM300_ID = "evvafen.roguelife.gem_330";
    public const string IOS_CASH_GEM500_ID = "evvafen.roguelife.gem_570";
    public const string IOS_CASH_GEM1000_ID = "evvafen.roguelife.gem_1200";
    public const string IOS_PACKAGE_FIRSTBUYGEM_ID = "evvafen.roguelife.package_1chance";
    public const string IOS_PACKAGE_BOWMAN_ID = "evvafen.roguelife.package_vin";
    public const string IOS_PACKAGE_ARTHUR_ID = "evvafen.roguelife.package_arthur";
    public const string IOS_PACKAGE_KHAN_ID = "evvafen.roguelife.package_khan";
    public const string IOS_PACKAGE_JEANNE_ID = "evvafen.roguelife.package_jeanne";
    public const string IOS_PACKAGE_1000_ID = "evvafen.roguelife.package_1000";
    public const string IOS_DAYS30_1_ID = "evvafen.roguelife.package_30days";
    public const string IOS_PACKAGE_GLOWUP_ID = "evvafen.roguelife.package_glowup";

    /// <summary>
    /// Each good is built as SingleUseVG(name, description, item id, purchase type). Here name and
    /// description are the same display text, and PurchaseWithMarket ties the good to the market
    /// product with the same id and records 0.99 as its price.
    /// </summary>
    public static VirtualGood CASH_GEM_30 = new SingleUseVG(
                                                "30 Cash", "30 Cash", CASH_GEM30_ID,
                                                new PurchaseWithMarket(CASH_GEM30_ID, 0.99));

    /// <summary>
    /// Gem prices climb one step per tier: 0.99, 1.99, 2.99, 3.99, 4.99 and 5.99 for the 30, 50,
    /// 100, 300, 500 and 1000 tiers.
    /// </summary>
    public static VirtualGood CASH_GEM_50 = new SingleUseVG(
                                                "50 Cash", "50 Cash", CASH_GEM50_ID,
                                                new PurchaseWithMarket(CASH_GEM50_ID, 1.99));

    public static VirtualGood CASH_GEM_100 = new SingleUseVG(
                                                "100 Cash", "100 Cash", CASH_GEM100_ID,
                                                new PurchaseWithMarket(CASH_GEM100_ID, 2.99));

    /// <summary>
    /// From this tier up, the display text adds a bonus to the base count, as in 300+30, while the
    /// short id keeps only the base number.
    /// </summary>
    public static VirtualGood CASH_GEM_300 = new SingleUseVG(
                                                "300+30 Cash", "300+30 Cash", CASH_GEM300_ID,
                                                new PurchaseWithMarket(CASH_GEM300_ID, 3.99));

    public static VirtualGood CASH_GEM_500 = new SingleUseVG(
                                                "500+70 Cash", "500+70 Cash", CASH_GEM500_ID,
                                                new PurchaseWithMarket(CASH_GEM500_ID, 4.99));

    public static VirtualGood CASH_GEM_1000 = new SingleUseVG(
                                                "1000+200 Cash", "1000+200 Cash", CASH_GEM1000_ID,
                                                new PurchaseWithMarket(CASH_GEM1000_ID, 5.99));

	/// <summary>
	/// The bundle goods from here through DAYS30_1 all carry the same 5.99 price as the top gem
	/// tier; only PACKAGE_GLOWUP and GIFT_100 are priced differently.
	/// </summary>
	public static VirtualGood PACKAGE_FIRSTBUYGEM = new SingleUseVG(
                                                "first buy gem", "first buy gem", PACKAGE_FIRSTBUYGEM_ID,
                                                new PurchaseWithMarket(PACKAGE_FIRSTBUYGEM_ID, 5.99));

	public static VirtualGood PACKAGE_BOWMAN = new SingleUseVG(
                                                "bowman", "bowman", PACKAGE_BOWMAN_ID,
                                                new PurchaseWithMarket(PACKAGE_BOWMAN_ID, 5.99));

	public static VirtualGood PACKAGE_ARTHUR = new SingleUseVG(
                                                "arthur", "arthur", PACKAGE_ARTHUR_ID,
                                                new PurchaseWithMarket(PACKAGE_ARTHUR_ID, 5.99));

	public static VirtualGood PACKAGE_KHAN = new SingleUseVG(
                                                "khan", "khan", PACKAGE_KHAN_ID,
                                                new PurchaseWithMarket(PACKAGE_KHAN_ID, 5.99));

	public static VirtualGood PACKAGE_JEANNE = new SingleUseVG(
                                                "jeanne", "jeanne", PACKAGE_JEANNE_ID,
                                                new PurchaseWithMarket(PACKAGE_JEANNE_ID, 5.99));

	public static VirtualGood PACKAGE_1000 = new SingleUseVG(
                                                "1000", "1000", PACKAGE_1000_ID,
                                                new PurchaseWithMarket(PACKAGE_1000_ID, 5.99));

	public static VirtualGood DAYS30_1 = new SingleUseVG(
                                                "30 days 1", "30 days 1", DAYS30_1_ID,
                                                new PurchaseWithMarket(DAYS30_1_ID, 5.99));

	/// <summary>
	/// At 24.99 this is the highest price in the catalogue.
	/// </summary>
	public static VirtualGood PACKAGE_GLOWUP = new SingleUseVG(
                                                "glowup", "glowup", PACKAGE_GLOWUP_ID,
                                                new PurchaseWithMarket(PACKAGE_GLOWUP_ID, 24.99));

	/// <summary>
	/// Priced at 10.99. It has no iOS twin, yet GetGoods has no platform check, so it is registered
	/// in the catalogue on every platform.
	/// </summary>
	public static VirtualGood GIFT_100 = new SingleUseVG(
                                                "gift_100", "gift_100", GIFT_100_ID,
                                                new PurchaseWithMarket(GIFT_100_ID, 10.99));

    /// <summary>
    /// The iOS set repeats the names, display text and prices of the short-id goods one for one,
    /// differing only in product id. A price or text change made above has to be repeated here by
    /// hand.
    /// </summary>
    public static VirtualGood IOS_CASH_GEM_30 = new SingleUseVG(
                                                "30 Cash", "30 Cash", IOS_CASH_GEM30_ID,
                                                new PurchaseWithMarket(IOS_CASH_GEM30_ID, 0.99));

    public static VirtualGood IOS_CASH_GEM_50 = new SingleUseVG(
                                                "50 Cash", "50 Cash", IOS_CASH_GEM50_ID,
                                                new PurchaseWithMarket(IOS_CASH_GEM50_ID, 1.99));

    public static VirtualGood IOS_CASH_GEM_100 = new SingleUseVG(
                                                "100 Cash", "100 Cash", IOS_CASH_GEM100_ID,
                                                new PurchaseWithMarket(IOS_CASH_GEM100_ID, 2.99));

    public static VirtualGood IOS_CASH_GEM_300 = new SingleUseVG(
                                                "300+30 Cash", "300+30 Cash", IOS_CASH_GEM300_ID,
                                                new PurchaseWithMarket(IOS_CASH_GEM300_ID, 3.99));

    public static VirtualGood IOS_CASH_GEM_500 = new SingleUseVG(
                                                "500+70 Cash", "500+70 Cash", IOS_CASH_GEM500_ID,
                                                new PurchaseWithMarket(IOS_CASH_GEM500_ID, 4.99));

    public static VirtualGood IOS_CASH_GEM_1000 = new SingleUseVG(
                                                "1000+200 Cash", "1000+200 Cash", IOS_CASH_GEM1000_ID,
                                                new PurchaseWithMarket(IOS_CASH_GEM1000_ID, 5.99));

    public static VirtualGood IOS_PACKAGE_FIRSTBUYGEM = new SingleUseVG(
                                                "first buy gem", "first buy gem", IOS_PACKAGE_FIRSTBUYGEM_ID,
                                                new PurchaseWithMarket(IOS_PACKAGE_FIRSTBUYGEM_ID, 5.99));

    public static VirtualGood IOS_PACKAGE_BOWMAN = new SingleUseVG(
                                                "bowman", "bowman", IOS_PACKAGE_BOWMAN_ID,
                                                new PurchaseWithMarket(IOS_PACKAGE_BOWMAN_ID, 5.99));

    public static VirtualGood IOS_PACKAGE_ARTHUR = new SingleUseVG(
                                                "arthur", "arthur", IOS_PACKAGE_ARTHUR_ID,
                                                new PurchaseWithMarket(IOS_PACKAGE_ARTHUR_ID, 5.99));

    public static VirtualGood IOS_PACKAGE_KHAN = new SingleUseVG(
                                                "khan", "khan", IOS_PACKAGE_KHAN_ID,
                                                new PurchaseWithMarket(IOS_PACKAGE_KHAN_ID, 5.99));

    public static VirtualGood IOS_PACKAGE_JEANNE = new SingleUseVG(
                                                "jeanne", "jeanne", IOS_PACKAGE_JEANNE_ID,
                                                new PurchaseWithMarket(IOS_PACKAGE_JEANNE_ID, 5.99));

    public static VirtualGood IOS_PACKAGE_1000 = new SingleUseVG(
                                                "1000", "1000", IOS_PACKAGE_1000_ID,
                                                new PurchaseWithMarket(IOS_PACKAGE_1000_ID, 5.99));

    public static VirtualGood IOS_DAYS30_1 = new SingleUseVG(
                                                "30 days 1", "30 days 1", IOS_DAYS30_1_ID,
                                                new PurchaseWithMarket(IOS_DAYS30_1_ID, 5.99));

    public static VirtualGood IOS_PACKAGE_GLOWUP = new SingleUseVG(
												"glowup", "glowup", IOS_PACKAGE_GLOWUP_ID,
												new PurchaseWithMarket(IOS_PACKAGE_GLOWUP_ID, 24.99));

	/// <summary>
	/// Returns an empty array, so no virtual currency exists and every good in the catalogue is
	/// paid through the market.
	/// </summary>
	public VirtualCurrency[] GetCurrencies()
	{
		return new VirtualCurrency[] {};
	}
	
	/// <summary>
	/// Catalogue revision number that Soomla compares against the stored catalogue; raise it
	/// whenever ids, prices or the list of goods change.
	/// </summary>
	public int GetVersion()
	{
		return 4;
	}

    /// <summary>
    /// Builds a new array on each call: first the 15 short-id goods ending with GIFT_100, then the
    /// 14 iOS goods in the same order. A good declared as a field but left out of this list is
    /// never registered.
    /// </summary>
    public VirtualGood[] GetGoods()
	{
        return new VirtualGood[] {CASH_GEM_30, CASH_GEM_50, CASH_GEM_100, CASH_GEM_300, CASH_GEM_500, CASH_GEM_1000, PACKAGE_FIRSTBUYGEM, PACKAGE_BOWMAN, PACKAGE_ARTHUR, PACKAGE_KHAN, PACKAGE_JEANNE, PACKAGE_1000, DAYS30_1, PACKAGE_GLOWUP, GIFT_100, IOS_CASH_GEM_30, IOS_CASH_GEM_50, IOS_CASH_GEM_100, IOS_CASH_GEM_300, IOS_CASH_GEM_500, IOS_CASH_GEM_1000,  IOS_PACKAGE_FIRSTBUYGEM, IOS_PACKAGE_BOWMAN, IOS_PACKAGE_ARTHUR, IOS_PACKAGE_KHAN, IOS_PACKAGE_JEANNE, IOS_PACKAGE_1000, IOS_DAYS30_1, IOS_PACKAGE_GLOWUP};
	}

	/// <summary>
	/// Empty because there is no currency for packs to grant.
	/// </summary>
	public VirtualCurrencyPack[] GetCurrencyPacks()
	{
		return new VirtualCurrencyPack[] {};
	}

	/// <summary>
	/// No categories are defined, so goods are not grouped.
	/// </summary>
	public VirtualCategory[] GetCategories()
	{
		return new VirtualCategory[] {};
	}
}
