namespace FishIdle
{
    /// <summary>
    /// A command: built with its arguments, then run once with Execute.
    /// </summary>
    public interface ICMD
    {
        void Execute();
    }

    /// <summary>
    /// A table asset that fills its rows itself (TotalCSVTablesSO calls Read on each).
    /// </summary>
    public interface ITableRW
    {
        void Read();
    }

    /// <summary>
    /// An asset that reloads what it refers to (TotalAssetSO calls RefreshLoad on each).
    /// </summary>
    public interface IRefreshLoad
    {
        void RefreshLoad();
    }

    public interface IFishState
    {
        FishStateId GetStateId();
        void Enter(FishBase fishBase);
        void Update(FishBase fishBase);
        void Exit(FishBase fishBase);
    }

    public interface IFishFlockState
    {
        FishFlockStateId GetStateId();
        void Enter(FishFlock fishFlock);
        void Update(FishFlock fishFlock);
        void Exit(FishFlock fishFlock);
    }
}
