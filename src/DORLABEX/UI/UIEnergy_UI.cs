/*
 * Stores the Inspector-assigned activate and close buttons of the energy view, each exposed
 * through a read-only property.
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
    public partial class UIEnergy : ViewScriptBase
    {
        [SerializeField]protected UIButtonProxy _refBT_Active;
		[SerializeField]protected UIButtonProxy _refBT_Close;


		public UIButtonProxy refBT_Active { get { return _refBT_Active;  } }
		public UIButtonProxy refBT_Close { get { return _refBT_Close;  } }
    }
}
