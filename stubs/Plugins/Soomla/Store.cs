// Stands in for the Soomla store plug-in: the store asset types that InAppGemAsset builds. No
// billing stands behind them: nothing here can complete a purchase.
namespace Soomla
{
}

namespace Soomla.Store
{
	public interface IStoreAssets
	{
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
	}

	public abstract class PurchaseType
	{
	}

	public class PurchaseWithMarket : PurchaseType
	{
		public string ProductId;
		public double Price;

		public PurchaseWithMarket(string productId, double price)
		{
			ProductId = productId;
			Price = price;
		}
	}

	public abstract class VirtualItem
	{
		public string Name;
		public string Description;
		public string ItemId;

		protected VirtualItem(string name, string description, string itemId)
		{
			Name = name;
			Description = description;
			ItemId = itemId;
		}
	}

	public abstract class VirtualGood : VirtualItem
	{
		public PurchaseType PurchaseType;

		protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId)
		{
			PurchaseType = purchaseType;
		}
	}

	public class SingleUseVG : VirtualGood
	{
		public SingleUseVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType)
		{
		}
	}

	public class VirtualCurrency : VirtualItem
	{
		public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId)
		{
		}
	}

	public class VirtualCurrencyPack : VirtualItem
	{
		/// <summary>
		/// Soomla's VirtualCurrencyPack also takes the currency amount, its currency's item id and
		/// a purchase type; this one keeps only name, description and id.
		/// </summary>
		public VirtualCurrencyPack(string name, string description, string itemId) : base(name, description, itemId)
		{
		}
	}

	public class VirtualCategory
	{
	}
}
