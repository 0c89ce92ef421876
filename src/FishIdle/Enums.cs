namespace FishIdle
{
    /// <summary>
    /// A guide step's state. The step table in the save keeps it per GD_Step.
    /// </summary>
    public enum GD_State
    {
        None,
        NotStep,
        Wait,
        Guiding,
        Over
    }

    /// <summary>
    /// The seven guide steps. The values run 1..7 in order: CMD_GUIDE_Back and the last steps step
    /// with +1/-1 and treat 1 as the first step.
    /// </summary>
    public enum GD_Step
    {
        None,
        S1_Input,
        S2_PushFish,
        S3_Sell,
        S4_Land,
        S5_BoatWeapon,
        S6_PondHouse,
        S7_WorkShop
    }

    /// <summary>
    /// A workshop's progress: NoPlan, Plan and Lock are below the unlocked states, so
    /// <c>state &lt;= Lock</c> means "not yet unlocked" and <c>state &gt; Lock</c> "unlocked".
    /// </summary>
    public enum WSState
    {
        None,
        NoPlan,
        Plan,
        Lock,
        UnLock_Upgrade,
        Unlock_Advance,
        Unlock_Max
    }

    /// <summary>
    /// The states of the old fish FSM. The values run 0..n-1: FishStateMachine indexes its state
    /// array with them.
    /// </summary>
    public enum FishStateId
    {
        Idle,
        Move,
        Attack,
        Death,
        HurtEscape,
        WarningEscape,
        ReLive,
        SleepForGood,
        Stun,
        ToFactory
    }

    /// <summary>
    /// The states of the fish flock FSM; the values index FishFlockStateMachine's state array.
    /// </summary>
    public enum FishFlockStateId
    {
        Idle,
        Move,
        WarningEscape
    }

    /// <summary>
    /// Buff timers. The save key is "ADBUFF_Timer-" + the member name.
    /// </summary>
    public enum CDTimerType
    {
        NONE,
        AD_EXP,
        AD_FC,
        AD_FISH_CD,
        AD_Freighter,
        AD_WS,
        FR_ATK,
        FR_MoveSPEED,
        FR_RANGE
    }

    public enum FloatingRewardType
    {
        NONE,
        Fish,
        Gem,
        Attack,
        Range,
        Speed
    }

    public enum Building_Type
    {
        None,
        Player,
        BoatWeapon,
        Factory,
        Freighter,
        FreighterStation,
        LandPos,
        PondCtrRoom,
        Skin,
        WorkShop1,
        WorkShop2,
        WorkShop3
    }

    public enum FSM_WS_StateId
    {
        Start,
        NoFishMat,
        Work,
        FullProduct
    }

    public enum FCStateId
    {
        Start,
        NoFish,
        Work,
        FullFishMat
    }

    public enum FRState
    {
        Birth,
        ALive,
        Sleep
    }

    /// <summary>
    /// The number in each name is the value.
    /// </summary>
    public enum SkinState
    {
        _0_None,
        _1_Lock,
        _2_NotOwn,
        _3_Own
    }

    /// <summary>
    /// A skin's bonus kind; None is no bonus.
    /// </summary>
    public enum ProPType
    {
        None,
        Attack,
        Range,
        Speed
    }

    /// <summary>
    /// The currency a skin is bought with. _0_System (0) is given by the system; None (-1) is free.
    /// </summary>
    public enum TokenType
    {
        None = -1,
        _0_System = 0,
        Gold,
        Gem,
        Exchange
    }

    public enum UnLockType
    {
        _0_NONE,
        Pond_Level
    }

    /// <summary>
    /// The value is the QualitySettings level index.
    /// </summary>
    public enum DL_GraphQuality
    {
        Low,
        Medium,
        High
    }

    /// <summary>
    /// Each name is the clip's file name under Resources/Audio.
    /// </summary>
    public enum AudioType
    {
        bgm,
        ClickButton,
        handFish,
        hitFish
    }

    public enum UIBtnLabelState
    {
        Normal,
        Upgrade,
        Advance,
        Unlock,
        Max,
        ShortGold
    }

    /// <summary>
    /// Each name is a sorting layer name.
    /// </summary>
    public enum SLayers
    {
        UILayers_Pop
    }

    public enum DropType
    {
        None
    }

    public enum FishDropItemType
    {
        None
    }

    public enum FishDropBuffType
    {
        None
    }
}
