namespace FishIdle.Game
{
    /// <summary>
    /// The states of a GameLoop fish (FishEntity). Not the old FSM's FishIdle.FishStateId.
    /// </summary>
    public enum FishStateID
    {
        Idle,
        Move,
        MoveFlock,
        Evasion,
        FindWayout,
        BackToSafeArea,
        Hibernation,
        Knockback,
        Reinforce,
        Stun,
        Death,
        Destroy
    }

    public enum TreasureStateID
    {
        Spawn,
        Idle,
        Hitted,
        Destroy
    }

    public enum GameObjectType
    {
        Fish,
        Treasure
    }

    /// <summary>
    /// A state of StateMachine&lt;TTarget, TState, TStateID&gt;: one shared instance per id, the
    /// target passed in.
    /// </summary>
    public interface IBaseState<TTarget, TStateID>
    {
        TStateID stateID { get; }
        void Enter(TTarget target);
        void Update(TTarget target);
        void Exit(TTarget target);
    }
}
