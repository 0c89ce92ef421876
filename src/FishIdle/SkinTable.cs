/*
 * Builds the skin table from the "clothes" CSV and pairs each row, by index, with the sprites and
 * GameObjects under Resources/Skin. AfterRead keeps only as many rows as the smallest of the three
 * counts. For each kept row it records the asset paths, assigns a sea depth from seaDepths
 * (padding the list with defSeaDepth when short) and sets the skin name key. SkinInfo exposes the
 * paired assets as properties that load by path through CachedResources.
 */
using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
using DL.Cache;
using DORLABEX.Math;
using DL.Pool;
using DORLABEX.Util;

namespace FishIdle
{
    [CreateAssetMenu(fileName = "SkinTable", menuName = "DL/Skin", order = 0)]
    public class SkinTable: DLSO_CSV_BASE<SkinInfo>
    {
        /// <summary>
        /// Fallback sea depth for skins whose index has no entry in seaDepths.
        /// </summary>
        public float defSeaDepth;
        
        public List<float> seaDepths;
        #region 初始化

        private void OnEnable()
        {
            if (!Inited && !Inited)
            {
                Inited = true;
                fileName ="clothes";
            }
        }
        #endregion
        
        
        #region 运行
        public override void AfterRead()
        {
            base.AfterRead();
            string path = "Skin";
                
            var sprites = Resources.LoadAll<Sprite>(path);
            var gos = Resources.LoadAll<GameObject>(path);
            int infoLen = infos.Length;
            int assetLen =gos.Length ;
            // Only the GameObject count is compared here. The sprite count still limits the result
            // through count below.
            if (infoLen != assetLen)
            {
                DisplayDialog("请检查",$"infoLen{infoLen} assetLen{assetLen}","好的，去检查");
            }
            int count = Mathf.Min(infoLen, Mathf.Min(assetLen, sprites.Length));
            SkinInfo[] newInfos = new SkinInfo[count];
            for (int i = 0; i < count; i++)
            {
                
                // The path must be reset before each setter call, because the Skin and Model_3D
                // setters append "/" and the asset name to the existing path. For example, "Skin"
                // plus a sprite named x becomes "Skin/x".
                var info = GetInfoByIndex(i);
                info.skin_path = path;
                // The loop bound also covers the sprite count, so every index here has a sprite.
                info.Skin = sprites[i];
                newInfos[i] = info;
                
                
                // Because i is below count and count never exceeds gos.Length, this always equals
                // i.
                var goIndex = i % gos.Length;
                info.model_3d_path = path;
                info.Model_3D = gos[goIndex];
                
                info.seadepth = GetSeaDeath(i);
                // Name keys are numbered from 1 by position, not by the row id.
                info.skinName = $"D_skin_name_{i + 1}";
                
            }

            // Rows past count are dropped from the table.
            infos = newInfos;
        }

        /// <summary>
        /// Negative indexes read entry 0. An index past the list pads it with defSeaDepth up to,
        /// but not including, that index and returns the default. With 3 entries and index 5, two
        /// entries are added, leaving 5.
        /// </summary>
        private float GetSeaDeath(int index)
        {
            index = Mathf.Max(0, index);
            if (index < seaDepths.Count)
            {
                return seaDepths[index];
            }
            else
            {
                for (int i = seaDepths.Count; i < index; i++)
                {
                    seaDepths.Add(defSeaDepth);
                }

                return defSeaDepth;
            }
        }
        #endregion
    }
    
    [Serializable]
    public class SkinInfo
    {
       
        public int id;
        /// <summary>
        /// 3D模型已改用GameObject动态属性
        /// </summary>
        public string model_3d_path;
         
        public string skinName;
        public string skin_path;
        public TokenType tokenType;
        public int cost;
        public UnLockType unlockType;
        public int unlockNum;
        public ProPType propType_1;
        public int propNum_1;
        public ProPType propType_2;
        public int propNum_2;
        public ProPType propType_3;
        public int propNum_3;
        public float seadepth;
        #region Asset动态属性
        
        public GameObject Model_3D
        {
            get => CachedResources.Load<GameObject>(model_3d_path);
            // Appends to the current path, so assigning twice without resetting the path yields a
            // doubled path.
            set
            {
                model_3d_path = model_3d_path + "/" + value.name;
            }
        }
        public Sprite Skin
        {
            get => CachedResources.Load<Sprite>(skin_path);
            set
            {
                skin_path = skin_path + "/" + value.name;
            }
        }

        public float PropNum_1 => MathUtil.PercentInt2Float(propNum_1);
        public float PropNum_2 => MathUtil.PercentInt2Float(propNum_2);
        public float PropNum_3 => MathUtil.PercentInt2Float(propNum_3);

        #endregion
    }
}
