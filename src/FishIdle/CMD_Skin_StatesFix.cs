/*
 * Repairs the saved skin states by walking ids 1 to the table length. Any skin reported as locked
 * whose row has no unlock requirement is moved to not-owned, or to owned when it has no price
 * token. The skin table comes from a freshly constructed SysBox. The current state is read through
 * pd and mgrSo, and new states are written into pd through the editor state command.
 */
namespace FishIdle
{
    public class CMD_Skin_StatesFix : ICMD
    {
        PlayerData pd;
        MgrSO mgrSo;

        public CMD_Skin_StatesFix(PlayerData pd, MgrSO mgrSo)
        {
            this.pd = pd;
            this.mgrSo = mgrSo;
        }

        public void Execute()
        {
            SysBox sysBox = new SysBox();
            SkinTable skinTable = sysBox.totalCsvTablesSo.GetTable<SkinTable>();
            int len = skinTable.GetInfoLen();
            for (int i = 0; i < len; i++)
            {
                int id = i + 1;
                SkinInfo info = skinTable.GetInfoByID(id);
                // The state comes from the given pd and mgrSo rather than the singleton, so the
                // repair can run on any player data passed in.
                SkinState booatState = DataManager.GetBooatState(id, pd, mgrSo);

                if (booatState == SkinState._1_Lock && info.unlockType == UnLockType._0_NONE)
                {
                    SkinState newState = SkinState._2_NotOwn;
                    if (info.tokenType == TokenType.None)
                    {
                        newState = SkinState._3_Own;
                    }
                    
                   new CMD_SKIN_ChangeState_Editor(id, newState, pd, mgrSo).Execute();
                }
            }            
        }
    }
}
