/*
 * Stores the Inspector-assigned close, equip, left and right buttons of the sailor chooser view.
 * Each button is exposed through a read-only property for use by the rest of the partial class.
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
    public partial class UIChoseSailor : ViewScriptBase
    {
        [SerializeField]protected UIButtonProxy _refBT_Close;
		[SerializeField]protected UIButtonProxy _refBT_Equitment;
		[SerializeField]protected UIButtonProxy _refBtn_Left;
		[SerializeField]protected UIButtonProxy _refBtn_Right;


		public UIButtonProxy refBT_Close { get { return _refBT_Close;  } }
		public UIButtonProxy refBT_Equitment { get { return _refBT_Equitment;  } }
		public UIButtonProxy refBtn_Left { get { return _refBtn_Left;  } }
		public UIButtonProxy refBtn_Right { get { return _refBtn_Right;  } }
    }
}
