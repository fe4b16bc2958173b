/*
 * Holds key/value parameters that the server can update, and applies table overrides it sends. The
 * constructor seeds the dictionary from the local ServerParam table. Recv_ServerAssetData then
 * replaces values only for keys already seeded, so a server response never adds parameters.
 * Recv_LoadAssetData takes JSON lists of rows for a fixed set of asset tables and refreshes their
 * entries in AssetManager's lists. Both requests go out through GameAction.Send with these receive
 * methods as callbacks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

using EvvafenStd;
using PrinoNia;
using GameAsset;

////////////////////////////////////////////////////////////////////////////////////
// 서버에서 받은 에셋정보
////////////////////////////////////////////////////////////////////////////////////
namespace TalvoLio
{
	public class ServerAsset : Singleton<ServerAsset>
	{
		/// <summary>
		/// Parameter values by key, seeded from ServerParam; later only updated, never extended.
		/// </summary>
		Dictionary<string,string> m_paramList;
		//---------------------------------------
		public ServerAsset() : base()
		{
			m_paramList = new Dictionary<string,string>();

			for(int i = 0; i < AssetManager.Instance.ServerParam.GetCount(); ++i)
			{
				AssetServerParam data = AssetManager.Instance.ServerParam[i];
				// Dictionary.Add throws on a repeated key, so duplicate keys in ServerParam stop
				// construction.
				m_paramList.Add(data._Key, data._Value);
			}
		}
		//---------------------------------------
		public string Get(string _key, string _default="")
		{
			// An unknown key returns _default, which is an empty string when omitted.
			if(m_paramList.ContainsKey(_key)) return m_paramList[_key];
			return _default;
		}
		//---------------------------------------
		public void Send_ReqServerAssetData()
		{
			ActionParam actionParam = new ActionParam();
			GameAction.Send( (int)eGameType.PT_Poll_RealTimeAssetData
				           , actionParam
				           , true, Recv_ServerAssetData );
		}
		//---------------------------------------
		public void Recv_ServerAssetData(eNetReceiveType type, GameAction gameAction)
		{
			ActionResult result = gameAction.GetResponseData();
			
			// The response holds its rows under "Children_1", each with "Key" and "Value" entries.
			ActionResult[] assetList = (ActionResult[])result["Children_1"];
			foreach(ActionResult data in assetList)
			{
				string key = (string)data["Key"];
				string val = (string)data["Value"];
				// Keys not seeded at construction are ignored.
				if(m_paramList.ContainsKey(key)) m_paramList[key] = val;
			}
		}
		//---------------------------------------
		public void Send_ReqLoadAssetData(System.Action successCallback, System.Action failCallback)
		{
			ActionParam actionParam = new ActionParam();
			GameAction.Send( (int)eGameType.PT_Poll_LoadAssetData
				           , actionParam
				           , true, Recv_LoadAssetData, successCallback, failCallback );
		}
		//---------------------------------------
		public void Recv_LoadAssetData(eNetReceiveType type, GameAction gameAction)
		{
			// 서버에어셋 로딩
			ActionResult result = gameAction.GetResponseData();
			
			ActionResult[] assetList = (ActionResult[])result["Children_1"];
			foreach(ActionResult data in assetList)
			{
				string key = (string)data["Key"];
				string val = (string)data["Value"];
				// A null or empty value leaves that table unchanged.
				if (string.IsNullOrEmpty(val)) continue;
				
				// Each key names one of seven asset tables, and its value is a JSON list of rows;
				// any other key is ignored.
				if (key.CompareTo("AssetKnightData") == 0) {					// 기사테이블
					List<AssetKnightData> list = EvvafenStd.JsonUtils.Deserialize<List<AssetKnightData>>(val);
					foreach (AssetKnightData element in list) {
						// Rows with a zero ID, _code or _index are skipped; the rest go to Refresh
						// along with those three values.
						if(element.ID==0||element._code==0||element._index==0) continue;
						AssetManager.Instance.KnightList.Refresh(element.ID, element._code, element._index, element);
					}
				} else if (key.CompareTo("AssetMonData") == 0) {				// 몬스터테이블
					List<AssetMonData> list = EvvafenStd.JsonUtils.Deserialize<List<AssetMonData>>(val);
					foreach (AssetMonData element in list) {
						if(element.ID==0||element._code==0||element._index==0) continue;
						AssetManager.Instance.MonList.Refresh(element.ID, element._code, element._index, element);
					}
				} else if (key.CompareTo("AssetAbilityData") == 0) {	// 능력치정의테이블
					List<AssetAbilityData> list = EvvafenStd.JsonUtils.Deserialize<List<AssetAbilityData>>(val);
					foreach (AssetAbilityData element in list) {
						if(element.ID==0||element._code==0||element._index==0) continue;
						AssetManager.Instance.AbilityList.Refresh(element.ID, element._code, element._index, element);
					}
				} else if (key.CompareTo("AssetEquipData") == 0) {				// 장비테이블
					List<AssetEquipData> list = EvvafenStd.JsonUtils.Deserialize<List<AssetEquipData>>(val);
					foreach (AssetEquipData element in list) {
						if(element.ID==0||element._code==0||element._index==0) continue;
						AssetManager.Instance.EquipList.Refresh(element.ID, element._code, element._index, element);
					}
				} else if (key.CompareTo("AssetBillingItem") == 0) {	// 빌링아이템테이블
					List<AssetBillingItem> list = EvvafenStd.JsonUtils.Deserialize<List<AssetBillingItem>>(val);
					foreach (AssetBillingItem element in list) {
						if(element.ID==0||element._code==0||element._index==0) continue;
						AssetManager.Instance.BillingItem.Refresh(element.ID, element._code, element._index, element);
					}
				} else if (key.CompareTo("AssetPackageItem") == 0) {		// 패키지아이템테이블
					List<AssetPackageItem> list = EvvafenStd.JsonUtils.Deserialize<List<AssetPackageItem>>(val);
					foreach (AssetPackageItem element in list) {
						if(element.ID==0||element._code==0||element._index==0) continue;
						AssetManager.Instance.PackageItem.Refresh(element.ID, element._code, element._index, element);
					}
				} else if (key.CompareTo("AssetLoginReward") == 0) {	// 로그인보상테이블
					List<AssetLoginReward> list = EvvafenStd.JsonUtils.Deserialize<List<AssetLoginReward>>(val);
					foreach (AssetLoginReward element in list) {
						if(element.ID==0||element._code==0||element._index==0) continue;
						AssetManager.Instance.LoginReward.Refresh(element.ID, element._code, element._index, element);
					}
				}
			}
		}
	}
}
