/*
 * Keeps two separate six-slot item shops, material goods and red cube goods, each run by a
 * singleton manager that holds a list of wrapper objects. LoadShopData must run before the list is
 * used. It restores the list once from encrypted prefs, or rolls a new set when nothing is stored.
 * RenewalShop and SetDefaultShop refill the list through AddGoods, which stamps each good with an
 * ID from a counter kept in prefs. SaveShopData writes the records back and can also send them to
 * the server. BuyGoods only sends a reward request, and the outcome arrives through the callbacks.
 */
using System;
using System.Collections.Generic;
using Crypto = EvvafenStd.Crypto;

namespace TalvoLio
{

	public class MaterialShopMng : EvvafenStd.Singleton< MaterialShopMng >
	{
		public MaterialShopMng(){
			m_goodsId = 0L;
			m_LoadData = false;
			m_ltGoodsData = new List<HiMaterialGoodsData>();
		}

		/// <summary>
		/// Last issued goods ID. It is only a cache of the prefs counter, which GenerateGoodsId
		/// rereads on every call.
		/// </summary>
		public long m_goodsId { get; protected set; }
		public bool m_LoadData { get; protected set; }
		public List<HiMaterialGoodsData> m_ltGoodsData { get; private set; }
		
		/// <summary>
		/// Reads the counter from prefs instead of trusting m_goodsId, then increments it and
		/// writes it back before returning. IDs therefore keep rising across sessions until
		/// SetDefaultShop resets the counter, and the first ID after a reset is 1.
		/// </summary>
		public long GenerateGoodsId()
		{
			m_goodsId = Crypto.GetPrefsLong( "ID_MaterialGoods", 0L );
			
			++m_goodsId;
			Crypto.SetPrefsLong( "ID_MaterialGoods", m_goodsId );
			
			return m_goodsId;
		}
		
		/// <summary>
		/// Resets the counter first, so the rolled goods get IDs 1 to 6. It rolls without saving,
		/// then saves once with the caller's server flag. Setting the loaded flag stops a later
		/// LoadShopData from replacing the new list.
		/// </summary>
		public void SetDefaultShop(bool _serverUpdate)
		{
			m_goodsId = 0L;
			Crypto.SetPrefsLong( "ID_MaterialGoods", m_goodsId );
			
			m_ltGoodsData.Clear();
			RenewalShop( false );
			
			SaveShopData( _serverUpdate );
			
			m_LoadData = true;
		}
		
		/// <summary>
		/// Only drops the loaded flag. The list stays in memory until the next LoadShopData
		/// rebuilds it from prefs.
		/// </summary>
		public void ClearShopData()
		{
			m_LoadData = false;
		}
		
		public void LoadShopData()
		{
			// Loads at most once until ClearShopData is called. An empty stored string counts as
			// no data and leads to a fresh roll, which is saved and sent to the server.
			if( IsLoadedData() )
				return;
			
			m_ltGoodsData.Clear();
			
			string strMaterialGoodsList = Crypto.GetPrefsString( "Data_MaterialGoods", string.Empty );
			UnityEngine.Debug.Log( "-- strMaterialGoodsList : " + strMaterialGoodsList );
			
			List< MaterialGoodsData > ltGoodsData = new List<MaterialGoodsData>();
			if( strMaterialGoodsList.Length > 0 ) {
				// SaveShopData writes this JSON with Json.NET and LitJson reads it back here, so
				// the record's public field names are the format both sides must agree on.
				ltGoodsData = LitJson.JsonMapper.ToObject< List<MaterialGoodsData> >( strMaterialGoodsList );
				
				foreach( MaterialGoodsData pGoodsData in ltGoodsData ) {
					HiMaterialGoodsData pMaterialGoodsData = new HiMaterialGoodsData( pGoodsData );
					m_ltGoodsData.Add( pMaterialGoodsData );
				}
			}
			else {
				RenewalShop( true );
			}
			
			m_LoadData = true;
		}
		
		public void SaveShopData(bool _serverUpdate)
		{
			// Only each good's m_Data record is stored.
			List< MaterialGoodsData > ltMaterialGoodsData = new List<MaterialGoodsData>();
			
			foreach( HiMaterialGoodsData pMaterialGoodsData in m_ltGoodsData )
			{
				ltMaterialGoodsData.Add( pMaterialGoodsData.m_Data );
			}
			string paramKey = "Data_MaterialGoods";
			string paramValue = Newtonsoft.Json.JsonConvert.SerializeObject( ltMaterialGoodsData );
			Crypto.SetPrefsString( paramKey, paramValue );
			
			// The prefs copy is always written. The server copy is sent only when the caller asks
			// and the net manager reports network play, with 5 as this shop's first argument.
			if( _serverUpdate && EvvafenStd.Singleton< PrinoNia.NetManager >.Instance.IsNetworkPlay() ) {
				
				PrinoNia.NetUser.Send_SaveGameData( 5, paramKey, paramValue );
			}
		}
		
		public bool IsLoadedData()
		{
			return m_LoadData;
		}
		
		
		/// <summary>
		/// Clears the list and tries six additions. A failed AddGoods is skipped silently, so the
		/// shop can end up with fewer than six goods. Saving from here always includes the server
		/// update.
		/// </summary>
		public void RenewalShop(bool _save)
		{
			m_ltGoodsData.Clear();
			
			for( int i = 0; i < 6; ++i ){
				int randCode = GetRandomGoodsCode();
				int randCount = 1;
				AddGoods( randCode, randCount );
			}
			
			if( _save )
				SaveShopData( true );
		}
		
		
		private int GetRandomGoodsCode()
		{
			int role_level = 1;

			// Integer Range excludes the top bound, so randGrade runs from 0 to 1000. Values 0–100
			// (101 of 1001, about 10%) give grade 3, 101–300 (200, about 20%) give grade 2, and
			// the other 700 give grade 1.
			int randGrade = UnityEngine.Random.Range( 0, 1001 );
			if( randGrade <= 100 ) role_level = 3;
			else if( randGrade <= 300 ) role_level = 2;
			else role_level = 1;

			List< GameAsset.AssetMeterialGoods > ltAssetGoods;
			EvvafenStd.Singleton<GameAsset.AssetManager>.Instance.MaterialGoods.FindGradeList( role_level, out ltAssetGoods );

			// An empty grade list yields code 0, which AddGoods rejects unless some asset has that
			// code.
			if( ltAssetGoods.Count <= 0 ) 
				return 0;

			int randIdx = UnityEngine.Random.Range( 0, ltAssetGoods.Count );
			int code = ltAssetGoods[ randIdx ]._code;

			return code;
		}
		
		/// <summary>
		/// Rejects the good when six are already listed, when the code has no asset, or when the
		/// count is not positive. An ID is drawn only after every check passes, so rejected codes
		/// don't use up IDs.
		/// </summary>
		private bool AddGoods( int _code, int _count )
		{
			if( m_ltGoodsData.Count >= 6 )
				return false;
			
			GameAsset.AssetMeterialGoods passet = EvvafenStd.Singleton<GameAsset.AssetManager>.Instance.MaterialGoods.FindCode( _code );
			if( passet == null ) 
				return false;
			
			if( _count <= 0 )
				return false;
			
			long id = GenerateGoodsId();
			
			HiMaterialGoodsData pGoodsData = new HiMaterialGoodsData( id, _code, _count, false );
			m_ltGoodsData.Add( pGoodsData );
			
			return true;
		}
		
		public HiMaterialGoodsData FindID( long _id )
		{
			// Returns null when no listed good has this ID.
			return m_ltGoodsData.Find( item => (item.m_Data.m_ID == _id) );
		}
		
		public HiMaterialGoodsData FindIndex( int _index )
		{
			if( _index < 0 || _index >= m_ltGoodsData.Count )
				return null;
			
			return m_ltGoodsData[ _index ];
		}
		
		/// <summary>
		/// Returns true once the request is handed to RewardManager, not when the purchase
		/// succeeds. False means nothing was sent. The cost, the currency and the reward all come
		/// from the good's m_Assset.
		/// </summary>
		public bool BuyGoods( HiMaterialGoodsData pGoodsData, Action _successCB, Action _failCB = null )
		{
			if( pGoodsData == null )
				return false;
			
			if( pGoodsData.m_Data.m_Buying )
				return false;
			
			int buyType = pGoodsData.m_Assset._buyType;
			int buyCost = pGoodsData.m_Assset._buyCost;
			
			// The check receives the cost as a negative amount, the same sign used for the
			// deduction reward below.
			if( false == EvvafenStd.Singleton<TalvoLio.GuildManager>.Instance.IsCheckMoney( buyType, -buyCost) )
				return false;
			
			EvvafenStd.Singleton< TalvoLio.RewardManager >.Instance.SetCallbackAction( _successCB );
			
			// The packet carries the asset code in paramStr and the goods ID in resultStr1. It
			// holds two rewards: the negated cost in the buy currency, then the good's own reward.
			// 28 is this shop's request type.
			PacketModel.CUserRewardPacket reqPacket = new PacketModel.CUserRewardPacket();
			reqPacket.reqType = 28;
			reqPacket.isSave = true;
			reqPacket.showUI = true;
			reqPacket.paramStr = pGoodsData.m_Assset._code.ToString();
			reqPacket.resultStr1 = pGoodsData.m_Data.m_ID.ToString();
			reqPacket.AddReward( buyType, 0L, -buyCost, 0L, string.Empty );
			reqPacket.AddReward( pGoodsData.m_Assset._rewardType, pGoodsData.m_Assset._rewardCode, pGoodsData.m_Assset._rewardCount, 0L, string.Empty );
			
			EvvafenStd.Singleton< TalvoLio.RewardManager >.Instance.Create( reqPacket, _successCB, _failCB );
			
			return true;
		}
		
	}
	
	
	/// <summary>
	/// Plain record of one red cube good. Its public fields are what SaveShopData serializes and
	/// LoadShopData deserializes.
	/// </summary>
	public class RedCubeGoodsData
	{
		public long			m_ID;
		public int			m_Code;
		public int			m_Count;
		public bool			m_Buying;
		
		public RedCubeGoodsData()
		{
			ClearData();
		}
		
		public RedCubeGoodsData( long _id, int _code, int _count, bool _buying )
		{
			m_ID = _id;
			m_Code = _code;
			m_Count = _count;
			m_Buying = _buying;
		}
		
		/// <summary>
		/// Copies field by field, so the wrapper's record is separate from the deserialized list it
		/// came from.
		/// </summary>
		public RedCubeGoodsData( RedCubeGoodsData pGoodsData )
		{
			m_ID = pGoodsData.m_ID;
			m_Code = pGoodsData.m_Code;
			m_Count = pGoodsData.m_Count;
			m_Buying = pGoodsData.m_Buying;
		}
		
		public void ClearData()
		{
			m_ID = 0L;
			m_Code = 0;
			m_Count = 0;
			m_Buying = false;
		}
		
		public string ToJson()
		{
			string strData = Newtonsoft.Json.JsonConvert.SerializeObject( this );
			return strData;
		}
		
		public override string ToString()
		{
			string strInfo = "id:" + m_ID 
				+ ",code:" + m_Code 
					+ ",count:" + m_Count 
					+ ",buying:" + m_Buying;
			
			return strInfo;
		}
	}
	
	/// <summary>
	/// Pairs a stored record with its row in the RedCubeGoods asset table. m_Assset is null when
	/// the code has no row or when the default constructor was used.
	/// </summary>
	public class HiRedCubeGoodsData
	{
		public RedCubeGoodsData		m_Data;
		
		public HiRedCubeGoodsData()
		{
			m_Data = new RedCubeGoodsData();
			m_Assset = null;
		}
		
		public HiRedCubeGoodsData( RedCubeGoodsData pGoodsData )
		{
			m_Data = new RedCubeGoodsData( pGoodsData );
			UpdateLocalData();
		}
		
		public HiRedCubeGoodsData( long _id, int _code, int _count, bool _buying )
		{
			m_Data = new RedCubeGoodsData( _id, _code, _count, _buying );
			UpdateLocalData();
		}
		
		public GameAsset.AssetArenaGoods m_Assset {get; private set;}
		
		public void ClearData()
		{
			m_Data.ClearData();
			m_Assset = null;
		}
		
		/// <summary>
		/// Must run again after m_Data.m_Code changes, or m_Assset will describe the old code.
		/// </summary>
		public void UpdateLocalData()
		{
			m_Assset = EvvafenStd.Singleton< GameAsset.AssetManager >.Instance.RedCubeGoods.FindCode( m_Data.m_Code );
		}
		
	}
	
	/// <summary>
	/// Follows the same flow as MaterialShopMng. It has its own prefs keys and uses the
	/// RedCubeGoods table, server argument 9 and request type 60, and it shares no state with the
	/// material shop.
	/// </summary>
	public class RedCubeShopMng : EvvafenStd.Singleton< RedCubeShopMng >
	{
		public RedCubeShopMng(){
			m_goodsId = 0L;
			m_LoadData = false;
			m_ltGoodsData = new List<HiRedCubeGoodsData>();
		}
		
		public long m_goodsId { get; protected set; }
		public bool m_LoadData { get; protected set; }
		public List<HiRedCubeGoodsData> m_ltGoodsData { get; private set; }
		
		public long GenerateGoodsId()
		{
			// Uses its own counter key, so red cube IDs are numbered independently of material
			// IDs.
			m_goodsId = Crypto.GetPrefsLong( "ID_RedCubeGoods", 0L );
			
			++m_goodsId;
			Crypto.SetPrefsLong( "ID_RedCubeGoods", m_goodsId );
			
			return m_goodsId;
		}
		
		public void SetDefaultShop(bool _serverUpdate)
		{
			m_goodsId = 0L;
			Crypto.SetPrefsLong( "ID_RedCubeGoods", m_goodsId );
			
			m_ltGoodsData.Clear();
			RenewalShop( false );
			
			SaveShopData( _serverUpdate );
			
			m_LoadData = true;
		}
		
		public void ClearShopData()
		{
			m_LoadData = false;
		}
		
		public void LoadShopData()
		{
			if( IsLoadedData() )
				return;
			
			m_ltGoodsData.Clear();
			
			// An empty string here means no saved shop and triggers a fresh roll.
			string strMaterialGoodsList = Crypto.GetPrefsString( "Data_RedCubeGoods", string.Empty );
			UnityEngine.Debug.Log( "-- strMaterialGoodsList : " + strMaterialGoodsList );
			
			List< RedCubeGoodsData > ltGoodsData = new List<RedCubeGoodsData>();
			if( strMaterialGoodsList.Length > 0 ) {
				ltGoodsData = LitJson.JsonMapper.ToObject< List<RedCubeGoodsData> >( strMaterialGoodsList );
				
				foreach( RedCubeGoodsData pGoodsData in ltGoodsData ) {
					HiRedCubeGoodsData pMaterialGoodsData = new HiRedCubeGoodsData( pGoodsData );
					m_ltGoodsData.Add( pMaterialGoodsData );
				}
			}
			else {
				RenewalShop( true );
			}
			
			m_LoadData = true;
		}
		
		public void SaveShopData(bool _serverUpdate)
		{
			List< RedCubeGoodsData > ltMaterialGoodsData = new List<RedCubeGoodsData>();
			
			foreach( HiRedCubeGoodsData pMaterialGoodsData in m_ltGoodsData )
			{
				ltMaterialGoodsData.Add( pMaterialGoodsData.m_Data );
			}
			string paramKey = "Data_RedCubeGoods";
			string paramValue = Newtonsoft.Json.JsonConvert.SerializeObject( ltMaterialGoodsData );
			Crypto.SetPrefsString( paramKey, paramValue );
			
			if( _serverUpdate && EvvafenStd.Singleton< PrinoNia.NetManager >.Instance.IsNetworkPlay() ) {
				
				// The server copy uses 9 as its first argument, where the material shop uses 5.
				PrinoNia.NetUser.Send_SaveGameData( 9, paramKey, paramValue );
			}
		}
		
		public bool IsLoadedData()
		{
			return m_LoadData;
		}
		
		
		public void RenewalShop(bool _save)
		{
			m_ltGoodsData.Clear();
			
			for( int i = 0; i < 6; ++i ){
				int randCode = GetRandomGoodsCode();
				int randCount = 1;
				AddGoods( randCode, randCount );
			}
			
			if( _save )
				SaveShopData( true );
		}
		
		
		private int GetRandomGoodsCode()
		{
			int role_level = 1;
			
			// Same split as the material shop: about 10% grade 3, 20% grade 2 and 70% grade 1.
			int randGrade = UnityEngine.Random.Range( 0, 1001 );
			if( randGrade <= 100 ) role_level = 3;
			else if( randGrade <= 300 ) role_level = 2;
			else role_level = 1;
			
			List< GameAsset.AssetArenaGoods > ltAssetGoods;
			EvvafenStd.Singleton<GameAsset.AssetManager>.Instance.RedCubeGoods.FindGradeList( role_level, out ltAssetGoods );
			
			if( ltAssetGoods.Count <= 0 ) 
				return 0;
			
			int randIdx = UnityEngine.Random.Range( 0, ltAssetGoods.Count );
			int code = ltAssetGoods[ randIdx ]._code;
			
			return code;
		}
		
		private bool AddGoods( int _code, int _count )
		{
			if( m_ltGoodsData.Count >= 6 )
				return false;
			
			// Codes are checked against RedCubeGoods, the same table GetRandomGoodsCode draws
			// from.
			GameAsset.AssetArenaGoods passet = EvvafenStd.Singleton<GameAsset.AssetManager>.Instance.RedCubeGoods.FindCode( _code );
			if( passet == null ) 
				return false;
			
			if( _count <= 0 )
				return false;
			
			long id = GenerateGoodsId();
			
			HiRedCubeGoodsData pGoodsData = new HiRedCubeGoodsData( id, _code, _count, false );
			m_ltGoodsData.Add( pGoodsData );
			
			return true;
		}
		
		public HiRedCubeGoodsData FindID( long _id )
		{
			return m_ltGoodsData.Find( item => (item.m_Data.m_ID == _id) );
		}
		
		public HiRedCubeGoodsData FindIndex( int _index )
		{
			if( _index < 0 || _index >= m_ltGoodsData.Count )
				return null;
			
			return m_ltGoodsData[ _index ];
		}
		
		/// <summary>
		/// Returns true when the request is sent. The result arrives only through _successCB or
		/// _failCB.
		/// </summary>
		public bool BuyGoods( HiRedCubeGoodsData pGoodsData, Action _successCB, Action _failCB = null )
		{
			if( pGoodsData == null )
				return false;
			
			if( pGoodsData.m_Data.m_Buying )
				return false;
			
			int buyType = pGoodsData.m_Assset._buyType;
			int buyCost = pGoodsData.m_Assset._buyCost;
			
			if( false == EvvafenStd.Singleton<TalvoLio.GuildManager>.Instance.IsCheckMoney( buyType, -buyCost) )
				return false;
			
			EvvafenStd.Singleton< TalvoLio.RewardManager >.Instance.SetCallbackAction( _successCB );
			
			PacketModel.CUserRewardPacket reqPacket = new PacketModel.CUserRewardPacket();
			// 60 is this shop's request type, and the packet layout matches the material shop's.
			reqPacket.reqType = 60;
			reqPacket.isSave = true;
			reqPacket.showUI = true;
			reqPacket.paramStr = pGoodsData.m_Assset._code.ToString();
			reqPacket.resultStr1 = pGoodsData.m_Data.m_ID.ToString();
			reqPacket.AddReward( buyType, 0L, -buyCost, 0L, string.Empty );
			reqPacket.AddReward( pGoodsData.m_Assset._rewardType, pGoodsData.m_Assset._rewardCode, pGoodsData.m_Assset._rewardCount, 0L, string.Empty );
			
			EvvafenStd.Singleton< TalvoLio.RewardManager >.Instance.Create( reqPacket, _successCB, _failCB );
			
			return true;
		}

	}
	
}
