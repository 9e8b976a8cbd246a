using System;
using System.Collections.Generic;

public class FSM<TStateName, TState> where TStateName : Enum where TState : IState
{
    public Dictionary<TStateName, TState> states = new Dictionary<TStateName, TState>();
    public TState currState;
    public TStateName currStateName;

    public event FSMDelegate<TStateName> OnStateChange;

    /// <summary>
    /// The order is old exit, switch, notify, new enter. Re-entering the same state runs exit and
    /// enter again. An unregistered name throws after the old state has already exited.
    /// </summary>
    public void ChangeState(TStateName newStateName)
    {
        TStateName oldStateName = currStateName;
        currState?.OnExit();
        currStateName = newStateName;
        currState = states[newStateName];
        OnStateChange?.Invoke(oldStateName, newStateName);
        currState.OnEnter();
    }

    public void OnUpdate()
    {
        // Does nothing before the first ChangeState.
        currState?.OnUpdate();
    }
}
