/*
 * Holds the Inspector-assigned references used by the boat weapon panel: the close, forward,
 * upgrade and max buttons, and the two weapon info panels. Each reference is exposed through a
 * read-only property. ViewDidLoad copies three of the buttons into btns, and RefreshUI writes into
 * both info panels.
 */
using UnityEngine;
using UnityEngine.UI;
using DORLABEX.View;
using FishIdle;
using DORLABEX.EventDispacher;
using DORLABEX.Math;
using I2;
using I2.Loc;
using TMPro;
using Spine;


namespace DORLABEX.UI
{
    [DisallowMultipleComponent]
    public partial class UIBoatWeapon_V : ViewScriptBase
    {
        [SerializeField]protected UIButtonProxy _refBT_Close;
		[SerializeField]protected UIButtonProxy _refBT_Forward;
		[SerializeField]protected UpgradeBtn _refBT_Grade;
		[SerializeField]protected UnityEngine.UI.Button _refBT_max;
		/// <summary>
		/// Panel 1 always shows the current weapon. Panel 2 is shown only in the max-level layout,
		/// for the next weapon.
		/// </summary>
		[SerializeField]protected UIBoatWeaponInfo _refUIBoatWeaponInfo_1;
		[SerializeField]protected UIBoatWeaponInfo _refUIBoatWeaponInfo_2;


		public UIButtonProxy refBT_Close { get { return _refBT_Close;  } }
		public UIButtonProxy refBT_Forward { get { return _refBT_Forward;  } }
		public UpgradeBtn refBT_Grade { get { return _refBT_Grade;  } }
		public UnityEngine.UI.Button refBT_max { get { return _refBT_max;  } }
		public UIBoatWeaponInfo refUIBoatWeaponInfo_1 { get { return _refUIBoatWeaponInfo_1;  } }
		public UIBoatWeaponInfo refUIBoatWeaponInfo_2 { get { return _refUIBoatWeaponInfo_2;  } }
    }
}
