/*
 * Keeps table rows of type T in one list, each wrapped with an integer ID, code and index key, and
 * offers insertion and linear lookups over it. The constructor creates the list and then calls the
 * virtual RegistryDefaultData, so a subclass fills its rows during construction. Add refuses a
 * second row with the same non-zero code. Refresh replaces a row by ID or falls back to Add. The
 * Find methods return the first match in insertion order, or null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameAsset
{
	//=========================================================
	//
	// 테이블 데이터 관리자
	//
	//=========================================================
	public class AssetHelper<T> where T : class, new()
	{
		/// <summary>
		/// Insertion order is kept and every lookup is a linear scan, so the first of any duplicate
		/// keys wins.
		/// </summary>
		protected List< AssetContext > assetDataList;
		
		public	AssetHelper( )
		{
			assetDataList = new List< AssetContext >();
			// This virtual call runs the subclass override before the subclass constructor body,
			// so the override can rely only on the list created on the line above.
			RegistryDefaultData();
		}

		public virtual	void	RegistryDefaultData()
		{
		}

		//======================================================= Function.
		public virtual void	Clear()
		{
			assetDataList.Clear();
		}	
		
		// Function.
		public virtual int		GetCount()
		{
			return	assetDataList.Count;
		}
		
		public virtual bool	isExist( int assetCode )
		{
			if (FindCode( assetCode ) != null)	return	true;
			
			return	false;
		}
		
		public virtual bool	isExistID( int assetID )
		{
			if (FindID( assetID ) != null)	return	true;
			
			return	false;
		}
		
		public virtual bool	isExistCode( int assetCode )
		{
			if (FindCode( assetCode ) != null)	return	true;
			
			return	false;
		}
		
		public virtual bool	isExistIndex( int assetIndex )
		{
			if (FindIndex( assetIndex ) != null)	return	true;
			
			return	false;
		}

		// Calcul method.
		public virtual bool	Add( int assetID, int assetCode, int assetIndex, T assetData)
		{
			// A code of 0 skips the duplicate check, so any number of rows may share code 0. IDs
			// and indexes are never checked for duplicates.
			if (assetCode != 0) {
				if (isExist( assetCode )) {
					// 같은 아이템 코드 데이터가 있다.
					Debug.LogError( "Exists in the same asset_data. ID=" + assetID + ", Code=" + assetCode + ", Index=" + assetIndex );
					return	false;
				}
			}
			
			AssetContext	context = new AssetContext();
			
			context._ID = assetID;
			context._Code = assetCode;
			context._Index = assetIndex;
			context._assetData = assetData;
			
			assetDataList.Add( context );
			
			return	true;
		}

		public virtual bool	Refresh(int assetID, int assetCode, int assetIndex, T assetData)
		{
			var	context = assetDataList.Find( delegate(AssetContext item) {
				return (item._ID == assetID);
			} );
			// An existing ID is updated in place without the duplicate-code check that Add
			// performs, so two rows can end up sharing a code.
			if (context != null) {
				context._Code = assetCode;
				context._Index = assetIndex;
				context._assetData = assetData;
				return	true;
			}
			
			// An unknown ID becomes a new row through Add, which may still refuse it for a
			// repeated code.
			return	Add( assetID, assetCode, assetIndex, assetData );
		}
		
		public virtual T	FindID( int assetID )
		{
			var	context = assetDataList.Find( delegate(AssetContext item) {
				return (item._ID == assetID);
			} );
			if (context != null) {
				return	context._assetData;
			}
			
			return	null;
		}
		
		public virtual T	FindCode( int assetCode )
		{
			var	context = assetDataList.Find( delegate(AssetContext item) {
				return (item._Code == assetCode);
			} );
			if (context != null) {
				return	context._assetData;
			}
		
			return	null;
		}

		public virtual List<T>	FindList( int assetCode )
		{
			List<T>	assetList = new List<T>();
			List<AssetContext>	list = assetDataList.FindAll( delegate(AssetContext item) {
				return (item._Code == assetCode);
			} );
			if (list != null) {
				foreach (AssetContext item in list) {
					assetList.Add( item._assetData );
				}
			}

			return	assetList;
		}
		
		public virtual T	FindIndex( int assetIndex )
		{
			var	context = assetDataList.Find( delegate(AssetContext item) {
				return (item._Index == assetIndex);
			} );
			if (context != null) {
				return	context._assetData;
			}
			return	null;
		}
		
		
		public virtual T	this[ int index ]
		{
			get
			{
				// Only the upper bound is tested: an index at or past Count yields null, while a
				// negative index reaches the List indexer, which throws
				// ArgumentOutOfRangeException.
				if (index >= assetDataList.Count)
					return	null;
				
				return	assetDataList[ index ]._assetData;
			}
		}

		public virtual void GetLIst(out List<T> outAssetList)
		{
			// The returned list is new but holds the same T references, so changing an element
			// changes the stored row.
			outAssetList = new List<T>();
			
			for (int i = 0; i < assetDataList.Count; i++) {
				AssetContext	context = assetDataList[i];
				outAssetList.Add( context._assetData );
			}
		}
		
		/// <summary>
		/// Keys are held beside the data, so the Find methods match the values given to Add or
		/// Refresh, not fields inside T.
		/// </summary>
		protected class AssetContext
		{
			public int	_ID;
			public int	_Code;
			public int	_Index;
			public T	_assetData;
		}
	}
}
