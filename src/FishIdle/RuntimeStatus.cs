/*
 * Draws an IMGUI box at the right edge of the screen with fish counts for the boat, the
 * transporter and the bot. The counts are cached from change events subscribed in Start and
 * removed in OnDisable, which OnDestroy also calls. The first two lines always show zero.
 */
using DL;
using DORLABEX.Math;
using DORLABEX.Util;
using DL.View;
using DORLABEX.View;
using UnityEngine;

namespace FishIdle
{
    public class RuntimeStatus : MonoBehaviour
    {
        HugeNum fishOnBoat;
        HugeNum fishOnTransporter;
        HugeNum fishOnBot;

        private bool _awaken;

        PlayerData playerData;

        private void Start()
        {
            // _awaken lets OnDisable skip removing listeners when Start never ran.
            _awaken = true;
            MainScene scene = SceneScriptBase.GetSceneScript("MainScene") as MainScene;
            playerData = scene.playerData;
            // Only the boat count is seeded from its current value. Transporter and bot counts
            // stay at their default until their first change event.
            fishOnBoat        = playerData.Boat_Fish.value;
            playerData.Boat_Fish.OnValueChanged.Add(OnFishOnBoatChanged, 1000, false);
            BoatMoveBehaviour.loadedAmountChange.Add(OnTransporterLoadedAmountChange, 1000, false);
            TransportBot.loadedAmountChange.Add(OnBotLoadedAmountChange, 1000, false);
        }

        void OnBotLoadedAmountChange(DORLABEX.Math.HugeNum data)
        {
            fishOnBot = data;
        }

        void OnTransporterLoadedAmountChange(DORLABEX.Math.HugeNum data)
        {
            fishOnTransporter = data;
        }

        void OnFishOnBoatChanged(HugeNum value)
        {
            fishOnBoat = value;
        }

        private void OnDestroy()
        {
            OnDisable();
        }

        private void OnEnable()
        {
            
        }

        private void OnDisable()
        {
            if (!_awaken)
            {
                return;
            }
            if (null != playerData)
            {
                playerData.Boat_Fish.OnValueChanged.Remove(OnFishOnBoatChanged);
            }
            BoatMoveBehaviour.loadedAmountChange.Remove(OnTransporterLoadedAmountChange);
            TransportBot.loadedAmountChange.Remove(OnBotLoadedAmountChange);
        }

        private void OnGUI()
        {
            // A fresh label-based style with 22 pt right-aligned text is built on every OnGUI
            // call.
            GUIStyle textStyle = new GUIStyle(GUI.skin.label);
            textStyle.fontSize = 22;
            textStyle.alignment = TextAnchor.MiddleRight;

            int w = 180;
            // The box is 180 px wide, 6 px from the right edge, 40% of screen height and
            // vertically centred. On a 1080 px screen it is 432 px tall and starts at y = 324.
            Rect rect = new Rect(Screen.width - w - 6, 0, w, Screen.height * 0.4f);
            rect.y = Screen.height * 0.5f - rect.height * 0.5f;

            GUI.Box(rect, "");

            int fish = 0;
            int fishLive = 0;

            GUI.Label(rect
                    , "活鱼: " + fish + " ."
                        + "\n" + "鱼群: " + fishLive + " ."
                        + "\n" + "大疆: " + fishOnBot + " ."
                        + "\n" + "拉货: " + fishOnTransporter + " ."
                        + "\n" + "舟鱼: " + fishOnBoat + " ."
                    , textStyle
                );
        }
        
        
    }
}
