/*
 * Bridges the game to a Java in-app purchase plugin on Android. Start builds the plugin object
 * from the current Unity activity, and the static helpers send payment and command requests
 * through it. CommandComplete and PurchaseComplete take the plugin's string results.
 * CallPaymentRequest must come before PurchaseComplete, because it records the product id that the
 * completion matches against the billing table and then sends, with the transaction id and
 * signature, to the server for verification.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using UnityEngine;

public class OneStoreIapManager : MonoBehaviour 
{

   	/// <summary>
   	/// These are static so the request helpers can reach the plugin without an instance; they stay
   	/// null until Start succeeds, and while they are null every request call does nothing.
   	/// </summary>
   	static AndroidJavaObject unityPlayerClass = null;
	static AndroidJavaObject currentActivity = null;
	static AndroidJavaObject onestoreIapManager =  null;

	static string appId = "YOUR_ONESTORE_APP_ID";
	/// <summary>
	/// Written by CallPaymentRequest and read by PurchaseComplete; only one pending purchase is
	/// tracked, so a second request overwrites the first.
	/// </summary>
	static string buyItemId = string.Empty;
   	bool DEBUG_MODE = false;

	string strLabelPayment= string.Empty;
	string strLabelQuery= string.Empty;

	/// <summary>
	/// Shape of the JSON the plugin passes to PurchaseComplete; only txid and signdata are
	/// forwarded.
	/// </summary>
	class ResponsePaymentRequest {
		public string appid;
		public string txid;
		public string signdata;
	}

	void Start()
	{
		Debug.Log("[OneStoreIapManager] Start");

		gameObject.name ="OneStoreIapManager";
		DontDestroyOnLoad(gameObject);

		// The JNI calls that follow need this thread attached to the Java VM.
		AndroidJNI.AttachCurrentThread();

		unityPlayerClass =  new AndroidJavaClass("com.unity3d.player.UnityPlayer");

		currentActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
		// Without an activity the plugin object is never created, and later requests are skipped.
		if (currentActivity != null) {
			onestoreIapManager = new AndroidJavaObject("com.skplanet.iap.unity.IapManager", new object[] {currentActivity, appId});
		}

		if (onestoreIapManager != null) {
			// A false result only sets the status labels; the plugin object stays, so requests are
			// still sent.
			bool ret = (onestoreIapManager.Call<bool>("InitPlugin", DEBUG_MODE));
			if (!ret) {
			 	strLabelPayment = "Init Fail";
				strLabelQuery = "Init Fail";
			}
		}
	}

	void Destroy()
	{
		if (unityPlayerClass != null)
			unityPlayerClass.Dispose();
		if (currentActivity != null)
			currentActivity.Dispose();
		if (onestoreIapManager != null)
			onestoreIapManager.Dispose();
	}

	public void CommandComplete(string strParam)
	{
		strLabelQuery = "Result of command request = " + strParam;

		Debug.Log("[OneStoreIapManager] CommandComplete:" + strLabelQuery);
		strLabelPayment = string.Empty;
	}

	public void PurchaseComplete(string strParam)
	{
		// The open shop UI is notified before the payload is parsed, so it reacts even when
		// parsing later fails.
		bool bShop = EvvafenStd.Singleton<UI_Control>.Instance.IsExist(eGUISetID.Shop);

		if (bShop) 
		{
			UI_Shop shoppingScript = EvvafenStd.Singleton<UI_Control>.Instance.GetScriptObj(eGUISetID.Shop).GetComponent<UI_Shop>();
			shoppingScript.OnMarketPurchase_OneStore();
		}

		try 
		{
			// Malformed JSON throws and lands in the catch below, which only logs the raw text.
			ResponsePaymentRequest resp = JsonConvert.DeserializeObject<ResponsePaymentRequest>(strParam);
			if (resp != null)
			{
				List<GameAsset.AssetBillingItem> buyList  = EvvafenStd.Singleton<GameAsset.AssetManager>.Instance.BillingItem.FindList("onestore_android");
				if (buyList == null || buyList.Count == 0)
				{
					Debug.Log("[OneStoreIapManager] PurchaseComplete - BillingItem.GetLIst null or empty!");
					return;
				}

				// 아이템 ID
				int nBillID = -1;
				// Takes the first billing entry whose product id equals the stored buyItemId;
				// nBillID stays -1 if none matches.
				foreach(GameAsset.AssetBillingItem asset in buyList)
				{
					if (asset._ProductID != buyItemId)
						continue;

					nBillID = asset.ID;
					break;
				}
					
				// A missing match is only logged; the verify request below still goes out with
				// nBillID -1.
				if (nBillID == -1)
				{
					Debug.Log("[OneStoreIapManager] PurchaseComplete - not found!");
				} 

				string strMarkerVerifyParam = string.Empty;         
				
	            // The marker parameter is always empty here.
	            PrinoNia.NetUser.ReqBillingOneStoreVerify(buyItemId, resp.txid, resp.signdata, nBillID, strMarkerVerifyParam);
			}
		}
		catch (Exception)
		{		
			Debug.Log("[OneStoreIapManager] PurchaseComplete message:" + strParam);
		}

	}
	 
	// 인앱 상품 구매 요청 과 결과 리턴
	public static void CallPaymentRequest(string pid, string pname="", string tid="")
	{
		// The product id is stored only when the request is actually sent to the plugin.
		if (onestoreIapManager != null) {
			buyItemId = pid;
			onestoreIapManager.Call("PaymentRequest", appId, pid, pname, tid);
		}
	}

	// 이미 구매한 상품에 관한 쿼리 or 구매 후 아직 소비되지 않은 상품에 관한 쿼리
	public static void CallCommandRequest(string pid, string query, int cancel_flag)
	{
		if (onestoreIapManager != null) {
			onestoreIapManager.Call("CommandRequest", appId, pid, query, cancel_flag);
		}
	}	
	
}
