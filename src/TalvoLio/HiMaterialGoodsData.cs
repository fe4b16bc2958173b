/*
 * Holds one material good as plain fields (id, code, count, buying flag) and pairs it with the
 * asset record found by its code. HiMaterialGoodsData copies the data it is given, then calls
 * UpdateLocalData to resolve m_Assset through the AssetManager singleton. The parameterless
 * constructor skips that lookup and leaves m_Assset null.
 */
using UnityEngine;
using System;

using GameAsset;


namespace TalvoLio
{
    public class MaterialGoodsData
    {
        public Int64    m_ID;
        public Int32    m_Code;
        public Int32    m_Count;
        public bool     m_Buying;

        public MaterialGoodsData()
        {
            ClearData();
        }

        public MaterialGoodsData(Int64 _id, Int32 _code, Int32 _count, bool _buying)
        {
            m_ID    = _id;
            m_Code  = _code;
            m_Count = _count;
            m_Buying= _buying;
            
        }

        /// <summary>
        /// Field-by-field copy, so later edits to either object do not affect the other; a null
        /// argument throws.
        /// </summary>
        public MaterialGoodsData(MaterialGoodsData pGoodsData)
        {
            m_ID = pGoodsData.m_ID;
            m_Code = pGoodsData.m_Code;
            m_Count = pGoodsData.m_Count;
            m_Buying = pGoodsData.m_Buying;

        }

        public void ClearData()
        {
            m_ID    = 0x0;
            m_Code  = 0x0;
            m_Count = 0x0;
            m_Buying = false;
        }

        public string ToJson()
        {
            // Newtonsoft serializes the four public fields under their own names, m_ID, m_Code,
            // m_Count and m_Buying.
            string str = Newtonsoft.Json.JsonConvert.SerializeObject(this);
            return str;
        }

        public override string ToString()
        {
            string str = "id:" + m_ID+ ",code:"+ m_Code + ",count:"+ m_Count + ",buying:"+ m_Buying;
            return str;
        }
    }

    public class HiMaterialGoodsData
    {
        public MaterialGoodsData    m_Data;
        public HiMaterialGoodsData()
        {
            m_Data = new MaterialGoodsData();
            m_Assset = null;
        }

        public HiMaterialGoodsData(MaterialGoodsData pGoodsData)
        {
            m_Data = new MaterialGoodsData(pGoodsData);
            UpdateLocalData();
        }

        public HiMaterialGoodsData(Int64 _id, Int32 _code, Int32 _count, bool _buying)
        {
            m_Data = new MaterialGoodsData(_id, _code, _count, _buying);
            UpdateLocalData();
        }

        public AssetMeterialGoods m_Assset
        {
            get; 
            private set;
        }

        public void ClearData()
        {
            m_Data.ClearData();
            m_Assset = null;
        }

        /// <summary>
        /// Must be called again after m_Data.m_Code changes, because m_Assset is not refreshed on
        /// its own.
        /// </summary>
        public void UpdateLocalData()
        {
            m_Assset = EvvafenStd.Singleton<AssetManager>.Instance.MaterialGoods.FindCode(m_Data.m_Code);
        }
    }
}
