/*
 * A scene component whose Init takes an id and does nothing.
 */
namespace FishIdle
{
    public class UIBoatItem : SysBase
    {
        public void Init(int id)
        {
            
        }
    }
}
