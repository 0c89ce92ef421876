/*
 * Stores the Inspector-assigned references of the factory panel: the upgrade and max buttons, the
 * level labels, the before/after texts and arrow images for factory and UAV values, and the UAV
 * panel and its locked-state tip. Each serialized field is exposed through a read-only property.
 * Refresh and RefreshBtn write to these references.
 */
using UnityEngine;
using UnityEngine.UI;
using DORLABEX.View;
using FishIdle;
using DORLABEX.EventDispacher;
using I2;
using I2.Loc;
using TMPro;
using Spine;


namespace DORLABEX.UI
{
    [DisallowMultipleComponent]
    public partial class UIFactory_V : ViewScriptBase
    {
        [SerializeField]protected UpgradeBtn _refBT_Grade;
		[SerializeField]protected UnityEngine.UI.Button _refBT_max;
		[SerializeField]protected TextMeshProUGUI _refFactoryLv;
		/// <summary>
		/// Arrow images between the before and after values. They are hidden at max level together
		/// with the after texts.
		/// </summary>
		[SerializeField]protected UnityEngine.UI.Image _refFC_LVImg;
		/// <summary>
		/// The factory before and after values use I2FormatText and are filled through TextFormate.
		/// The UAV values below are plain TextMeshProUGUI and are assigned through text.
		/// </summary>
		[SerializeField]protected I2FormatText _refFC_UpgradeAfterMess;
		[SerializeField]protected I2FormatText _refFC_UpgradeBeforMess;
		[SerializeField]protected UnityEngine.UI.Image _refUAV_LVImg;
		[SerializeField]protected TextMeshProUGUI _refUAV_UpgradeAfterMess;
		[SerializeField]protected TextMeshProUGUI _refUAV_UpgradeBeforMess;
		[SerializeField]protected TextMeshProUGUI _refUAVLv;
		/// <summary>
		/// Shown when the UAV unlock flag is true; otherwise refUAVTipsRobot is shown in its place.
		/// </summary>
		[SerializeField]protected UnityEngine.UI.Image _refUAVPanel;
		[SerializeField]protected UnityEngine.UI.Image _refUAVTipsRobot;


		public UpgradeBtn refBT_Grade { get { return _refBT_Grade;  } }
		public UnityEngine.UI.Button refBT_max { get { return _refBT_max;  } }
		public TextMeshProUGUI refFactoryLv { get { return _refFactoryLv;  } }
		public UnityEngine.UI.Image refFC_LVImg { get { return _refFC_LVImg;  } }
		public I2FormatText refFC_UpgradeAfterMess { get { return _refFC_UpgradeAfterMess;  } }
		public I2FormatText refFC_UpgradeBeforMess { get { return _refFC_UpgradeBeforMess;  } }
		public UnityEngine.UI.Image refUAV_LVImg { get { return _refUAV_LVImg;  } }
		public TextMeshProUGUI refUAV_UpgradeAfterMess { get { return _refUAV_UpgradeAfterMess;  } }
		public TextMeshProUGUI refUAV_UpgradeBeforMess { get { return _refUAV_UpgradeBeforMess;  } }
		public TextMeshProUGUI refUAVLv { get { return _refUAVLv;  } }
		public UnityEngine.UI.Image refUAVPanel { get { return _refUAVPanel;  } }
		public UnityEngine.UI.Image refUAVTipsRobot { get { return _refUAVTipsRobot;  } }
    }
}
