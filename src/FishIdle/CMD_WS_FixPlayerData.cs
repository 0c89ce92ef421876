/*
 * Command that reads the workshop state for ids 1, 2 and 3 from the player data it was given,
 * without keeping the values read.
 */
namespace FishIdle
{
    public class CMD_WS_FixPlayerData : ICMD
    {
        private PlayerData _playerData;
        public CMD_WS_FixPlayerData(PlayerData playerData)
        {
            _playerData = playerData;
        }

        public void Execute()
        {
            for (int i = 0; i < 3; i++)
            {
                int id = i + 1;
                _playerData.WS_States.Get(id);
            }
        }
    }
}
