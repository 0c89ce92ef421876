/*
 * Holds the view names as string constants, each equal to its own identifier, plus an array that
 * lists all of them in declaration order.
 */
namespace DORLABEX.UI
{
    public static class UIViewNames
    {
        /// <summary>
        /// Each value is the identifier's own text; for example, UIWorkShop_V matches the class
        /// name of the workshop view below.
        /// </summary>
        public const string UIAdmin = "UIAdmin";
        public const string UIBoat_V = "UIBoat_V";
        public const string UIBoatPro_V = "UIBoatPro_V";
        public const string UIBoatWeapon_V = "UIBoatWeapon_V";
        public const string UIBWeapon = "UIBWeapon";
        public const string UIChoseSailor = "UIChoseSailor";
        public const string UICommonBuff_V = "UICommonBuff_V";
        public const string UIEnergy = "UIEnergy";
        public const string UIFactory_V = "UIFactory_V";
        public const string UIFishgrade_V = "UIFishgrade_V";
        public const string UIFishPond_V = "UIFishPond_V";
        public const string UIFloatingReward_V = "UIFloatingReward_V";
        public const string UIFreighter_V = "UIFreighter_V";
        public const string UIGuideEnd_V = "UIGuideEnd_V";
        public const string UIHouse_V = "UIHouse_V";
        public const string UILoading_V = "UILoading_V";
        /// <summary>
        /// Names with and without the _V suffix are separate entries, as UIMain and UIMain_V are,
        /// and both are kept.
        /// </summary>
        public const string UIMain = "UIMain";
        public const string UIMain_V = "UIMain_V";
        public const string UIMakeBoat = "UIMakeBoat";
        public const string UIMakeBoat_V = "UIMakeBoat_V";
        public const string UIMakeGT = "UIMakeGT";
        public const string UIOffline = "UIOffline";
        public const string UIOffline_V = "UIOffline_V";
        public const string UIPlant = "UIPlant";
        /// <summary>
        /// UIPllant and UIPlant are distinct strings, and both appear in the array.
        /// </summary>
        public const string UIPllant = "UIPllant";
        public const string UIPopupProcess = "UIPopupProcess";
        public const string UISet = "UISet";
        public const string UISet_V = "UISet_V";
        public const string UISkin_V = "UISkin_V";
        public const string UIWeapon_V = "UIWeapon_V";
        public const string UIWorkShop_V = "UIWorkShop_V";

        /// <summary>
        /// ViewNames holds all 31 constants in declaration order, so a new constant must also be
        /// added here to appear in the list. readonly fixes only the array reference, not its
        /// elements.
        /// </summary>
        public static readonly string[] ViewNames =
        {
            UIAdmin, UIBoat_V, UIBoatPro_V, UIBoatWeapon_V, UIBWeapon, UIChoseSailor, UICommonBuff_V, UIEnergy,
            UIFactory_V,
            UIFishgrade_V, UIFishPond_V, UIFloatingReward_V, UIFreighter_V, UIGuideEnd_V, UIHouse_V, UILoading_V, UIMain,
            UIMain_V,
            UIMakeBoat, UIMakeBoat_V, UIMakeGT, UIOffline, UIOffline_V, UIPlant, UIPllant, UIPopupProcess, UISet, UISet_V,
            UISkin_V,
            UIWeapon_V, UIWorkShop_V 
        };
    }
}
