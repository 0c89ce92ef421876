/*
 * Commands that change the player's skin data: equip a skin, set one skin's state, or buy a skin.
 * The equip and editor state commands clamp the id into the table range before writing. Buying
 * changes data only when the price is in gems. The gems must be taken successfully before the skin
 * is marked owned, equipped and reported.
 */
using DORLABEX.Util;

namespace FishIdle
{
    public class CMD_SKIN_SwitchCommand : ICMD
    {
        int boatId;

        public CMD_SKIN_SwitchCommand(int boatId)
        {
            this.boatId = boatId;
        }

        public void Execute()
        {
            int tableLen = MBSingleton<DataManager>.Instance.GetTable<SkinTable>().GetInfoLen();
            // Clamps the id to 1..table length: with 5 entries, 0 becomes 1 and 9 becomes 5.
            boatId = UnityEngine.Mathf.Clamp(boatId, 1, tableLen);
            var pd = MBSingleton<DataManager>.Instance.playerData; 
            // Set is called without a board flag, so it uses its default and listeners on
            // CurSkinID are told about the change.
            pd.CurSkinID.Set(boatId);
            // 进行埋点
            GameAnalysis.SkinEquip(boatId);
        }
    }


    public class CMD_SKIN_ChangeState : ICMD
    {
        int skinId;
        SkinState state;

        public CMD_SKIN_ChangeState(int skinId, SkinState state)
        {
            this.skinId = skinId;
            this.state = state;
        }

        public void Execute()
        {
            // Writes to the live player data from the data manager, with no range check on skinId.
            MBSingleton<DataManager>.Instance.playerData.SkinStates.Set(skinId, state);
        }
    }

    public class CMD_SKIN_ChangeState_Editor : ICMD
    {
        int boatId;
        SkinState state;
        PlayerData playerData;
        /// <summary>
        /// Supplies the skin table, so this command can run against data passed in rather than the
        /// data manager singleton.
        /// </summary>
        MgrSO mgrSo;

        public CMD_SKIN_ChangeState_Editor(int boatId, SkinState state, PlayerData playerData, MgrSO mgrSo)
        {
            this.boatId = boatId;
            this.state = state;
            this.playerData = playerData;
            this.mgrSo = mgrSo;
        }

        public void Execute()
        {
            // The id is clamped, and the state is written to the playerData given in the
            // constructor.
            int tableLen = mgrSo.GetTable<SkinTable>().GetInfoLen();
            boatId = UnityEngine.Mathf.Clamp(boatId, 1, tableLen);
            playerData.SkinStates.Set(boatId, state);
        }
    }


    /// <summary>
    /// 购买后会自动装备。
    /// </summary>
    public class CMD_SKIN_BuyCommand : ICMD
    {
        int boatId;

        public CMD_SKIN_BuyCommand(int boatId)
        {
            this.boatId = boatId;
        }

        public void Execute()
        {
            SysBox sysBox = MBSingleton<DataManager>.Instance._sysBox;

            var pd = sysBox.playerData;
            SkinInfo info = sysBox.totalCsvTablesSo.SkinTable().GetInfoByID(boatId);
            int cost = info.cost;

            switch (info.tokenType)
            {
                case TokenType.None:
                    break;
                case TokenType.Gold:
                    break;
                case TokenType.Gem:
                    // When Sub reports false, the method returns before any state, equipped id or
                    // analytics change.
                    if (!pd.Gem.Sub(cost))
                    {
                        return;
                    }

                    // Marks the skin owned through the state command, then sets CurSkinID
                    // directly; this path does not clamp the id.
                    CMD_SKIN_ChangeState changeState2 = new CMD_SKIN_ChangeState(boatId, SkinState._3_Own);
                    changeState2.Execute();

                    sysBox.playerData.CurSkinID.Set(boatId);

                    GameAnalysis.SkinBuy(boatId, cost);
                    break;
                case TokenType.Exchange:
                    break;
                default:
                    // Any token type not listed here throws.
                    throw new System.ArgumentOutOfRangeException();
            }
        }
    }
}
