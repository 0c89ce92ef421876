/*
 * Declares the Inspector-assigned references of the boat view: stat icons and text labels for
 * attack, attack speed, range and movement, and navigation and action buttons. It also holds a
 * mask, a statistics background button, and two RectTransforms that serve as placement anchors.
 * Each serialized field has a matching read-only property of the same name without the underscore,
 * so other code can read the references but cannot reassign them. This part holds no behaviour of
 * its own.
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
    public partial class UIBoat_V : ViewScriptBase
    {
        /// <summary>
        /// The Image references pair with the TextMeshProUGUI labels further down: attack, attack
        /// speed, range and movement each get an icon and a text.
        /// </summary>
        [SerializeField]protected UnityEngine.UI.Image _refAttack;
		[SerializeField]protected UnityEngine.UI.Image _refAttackRange;
		[SerializeField]protected UnityEngine.UI.Image _refAttackSpeed;
		[SerializeField]protected UIButtonProxy _refBT_Equitment;
		[SerializeField]protected UIButtonProxy _refBT_Equitmented;
		[SerializeField]protected UIButtonProxy _refBT_Pearl;
		[SerializeField]protected UIButtonProxy _refBT_Unluckily;
		/// <summary>
		/// Left and right buttons, presumably for paging through options; their handlers are not
		/// wired in this part.
		/// </summary>
		[SerializeField]protected UIButtonProxy _refBtn_Left;
		[SerializeField]protected UIButtonProxy _refBtn_Right;
		/// <summary>
		/// Only a transform anchor, with no graphic component attached.
		/// </summary>
		[SerializeField]protected UnityEngine.RectTransform _refFishManPoint;
		[SerializeField]protected UIButtonProxy _refMask;
		[SerializeField]protected UnityEngine.UI.Image _refMoveSpeed;
		[SerializeField]protected TextMeshProUGUI _refText_Attack;
		[SerializeField]protected TextMeshProUGUI _refText_AttackSpeed;
		[SerializeField]protected TextMeshProUGUI _refText_Move;
		[SerializeField]protected TextMeshProUGUI _refText_Range;
		[SerializeField]protected UnityEngine.RectTransform _refTip;
		[SerializeField]protected UIButtonProxy _refTongJiBG;


		/// <summary>
		/// Getter-only properties, so the values can change only through serialization.
		/// </summary>
		public UnityEngine.UI.Image refAttack { get { return _refAttack;  } }
		public UnityEngine.UI.Image refAttackRange { get { return _refAttackRange;  } }
		public UnityEngine.UI.Image refAttackSpeed { get { return _refAttackSpeed;  } }
		public UIButtonProxy refBT_Equitment { get { return _refBT_Equitment;  } }
		public UIButtonProxy refBT_Equitmented { get { return _refBT_Equitmented;  } }
		public UIButtonProxy refBT_Pearl { get { return _refBT_Pearl;  } }
		public UIButtonProxy refBT_Unluckily { get { return _refBT_Unluckily;  } }
		public UIButtonProxy refBtn_Left { get { return _refBtn_Left;  } }
		public UIButtonProxy refBtn_Right { get { return _refBtn_Right;  } }
		public UnityEngine.RectTransform refFishManPoint { get { return _refFishManPoint;  } }
		public UIButtonProxy refMask { get { return _refMask;  } }
		public UnityEngine.UI.Image refMoveSpeed { get { return _refMoveSpeed;  } }
		public TextMeshProUGUI refText_Attack { get { return _refText_Attack;  } }
		public TextMeshProUGUI refText_AttackSpeed { get { return _refText_AttackSpeed;  } }
		public TextMeshProUGUI refText_Move { get { return _refText_Move;  } }
		public TextMeshProUGUI refText_Range { get { return _refText_Range;  } }
		public UnityEngine.RectTransform refTip { get { return _refTip;  } }
		public UIButtonProxy refTongJiBG { get { return _refTongJiBG;  } }
    }
}
