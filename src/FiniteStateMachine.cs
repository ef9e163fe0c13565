/*
 * Calls Exit on the old state and Enter on the new one at each change, and Execute on the current
 * state at every Update; it keeps one previous state so a change can be undone.
 */
using UnityEngine;

public class FiniteStateMachine<T>
{
    T Owner;
    FSMState<T> CurrentState;
    FSMState<T> PreviousState;
    FSMState<T> GlobalState;

    public FiniteStateMachine() { }

    /// <summary>
    /// Clears all states without calling Exit on any of them.
    /// </summary>
    public void Awake()
    {
        CurrentState = null;
        PreviousState = null;
        GlobalState = null;
    }

    public void Configure(T owner, FSMState<T> InitialState)
    {
        Owner = owner;
        ChangeState(InitialState);
    }

    public void Update()
    {
        if (GlobalState != null)
            GlobalState.Execute(Owner);
        if (CurrentState != null)
            CurrentState.Execute(Owner);
    }

    public void ChangeState(FSMState<T> NewState)
    {
        // A null state is allowed and simply receives no calls.
        PreviousState = CurrentState;
        if (CurrentState != null)
            CurrentState.Exit(Owner);
        CurrentState = NewState;
        if (CurrentState != null)
            CurrentState.Enter(Owner);
    }

    public void RevertToPreviousState()
    {
        // The state being left becomes the previous one, so two reverts in a row return to the
        // starting state.
        if (PreviousState != null)
            ChangeState(PreviousState);
    }
};
