namespace FishIdle.FSM
{
    /// <summary>
    /// A state of FSMStateMachine&lt;S&gt;, registered under its StateId.
    /// </summary>
    public interface IState<S>
    {
        S StateId { get; }
        void Enter();
        void Update();
        void Exit();
    }

    /// <summary>
    /// A state that can switch its machine to another state (FSMStateBase implements it).
    /// </summary>
    public interface IChangeState<S>
    {
        void ChangeState(S stateId);
    }
}
