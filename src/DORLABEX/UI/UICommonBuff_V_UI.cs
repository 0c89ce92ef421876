/*
 * Stores the Inspector-assigned references of the buff offer view. These are the three
 * type-specific images, the production info and gem reward labels, the localized title, the
 * countdown label and the reward video button. Each is exposed through a read-only property.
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
using DORLABEX.Advertisement;

namespace DORLABEX.UI
{
    [DisallowMultipleComponent]
    public partial class UICommonBuff_V : ViewScriptBase
    {
        [SerializeField]protected UnityEngine.UI.Image _refFactory;
		[SerializeField]protected TextMeshProUGUI _refFcInfo;
		[SerializeField]protected UnityEngine.UI.Image _refFreighter;
		[SerializeField]protected TextMeshProUGUI _refGemNum;
		/// <summary>
		/// RewardVideo button: its videoName is set per type on open, and its onRewardVideoClosed
		/// event drives the reward.
		/// </summary>
		[SerializeField]protected SimpleRewardVideoButton _refGet;
		[SerializeField]protected I2Label _refText_Title;
		/// <summary>
		/// Receives the remaining buff time from AdBuffManager.GetBuff in RefreshUI.
		/// </summary>
		[SerializeField]protected TimerLabelTargetI2Format _refTime;
		[SerializeField]protected UnityEngine.UI.Image _refWorkShop;


		public UnityEngine.UI.Image refFactory { get { return _refFactory;  } }
		public TextMeshProUGUI refFcInfo { get { return _refFcInfo;  } }
		public UnityEngine.UI.Image refFreighter { get { return _refFreighter;  } }
		public TextMeshProUGUI refGemNum { get { return _refGemNum;  } }
		public SimpleRewardVideoButton refGet { get { return _refGet;  } }
		public I2Label refText_Title { get { return _refText_Title;  } }
		public TimerLabelTargetI2Format refTime { get { return _refTime;  } }
		public UnityEngine.UI.Image refWorkShop { get { return _refWorkShop;  } }
    }
}
