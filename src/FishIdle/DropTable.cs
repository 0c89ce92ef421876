/*
 * Declares the drop table asset, which loads its rows from the "drop" CSV through DLSO_CSV_BASE.
 * Each DropInfo row holds one drop entry's stage, weight and type, along with its fish, gold, gem
 * and shred amounts.
 */
using UnityEngine;

namespace FishIdle
{
    [CreateAssetMenu(fileName = "DropTable", menuName = "DL/Drop", order = 0)]
    public class DropTable : DLSO_CSV_BASE<DropInfo>
    {
        void OnEnable()
        {
            if (Inited == false)
            {
                Inited = true;
                fileName = "drop";
            }
        }
    }
    [System.Serializable]
    public class DropInfo
    {
        public int ID;
        public int stage;
        public int drops;
        public int weights;
        public string dropScene;
        public float droptimes;
        public DropType dropType;
        public int dropFish;
        public DORLABEX.Math.HugeNum dropGold;
        public int dropGem;
        public int shredNum;
    }
}
