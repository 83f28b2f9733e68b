/*
 * Drives StateManager<int> directly, with no scene, by calling Update by hand and logging each run
 * of a state function. It checks that a returned non-zero key changes the state at the next
 * Update. It also checks that SetState to the current state is ignored while ForceNextState
 * restarts it, that change triggers and immediate execution run the new state in the same Update,
 * and that removed states no longer run.
 */
using System.Collections.Generic;
using Common.StateManagment;
using Xunit;

public class StateManagerTests
{
    [Fact]
    public void ReturnedKeySetStateForceNextStateAndTriggers()
    {
        var runs = new List<string>();
        var manager = new StateManager<int>(1);
        // State 1 logs UpdateState and IsFirstUpdate, and asks for state 2 only on its second run,
        // when UpdateState is 1; returning 0 keeps the current state.
        manager.AddState(1, () => { runs.Add($"1:{manager.UpdateState}:{manager.IsFirstUpdate}"); return manager.UpdateState == 1 ? 2 : 0; });
        manager.AddState(2, () => { runs.Add($"2:{manager.UpdateState}"); return 0; });

        manager.Update();
        manager.Update();           // returns 2: the change runs at the next Update
        Assert.Equal((2, 1), (manager.CurrState, manager.PrevState));
        manager.Update();
        manager.SetState(2);        // already current: nothing starts again
        manager.Update();
        manager.ForceNextState(2);  // starts the state again
        manager.Update();
        Assert.Equal(new[] { "1:0:True", "1:1:False", "2:0", "2:1", "2:0" }, runs);

        runs.Clear();
        manager.AddChangeStateTrigger(2, 3);
        manager.AddState(2, () => { runs.Add("2"); manager.SetState(3); return 0; });
        manager.AddState(3, () => { runs.Add("3"); return 1; });
        manager.Update();           // 2 -> 3 is a trigger: 3 runs in the same Update; 3 -> 1 is not
        Assert.Equal(new[] { "2", "3" }, runs);
        Assert.Equal(1, manager.CurrState);
    }

    [Fact]
    public void ImmediateExecutionRunsEveryEnteredStateAndRemovedStatesStop()
    {
        var runs = new List<int>();
        var manager = new StateManager<int>();
        manager.AddState(1, () => { runs.Add(1); return 2; });
        manager.AddState(2, () => { runs.Add(2); return 0; });
        manager.SetImmediateExecution(true);
        manager.SetState(1);
        manager.Update();
        Assert.Equal(new[] { 1, 2 }, runs);

        manager.RemoveState(2);
        Assert.False(manager.ExistState(2));
        manager.Update();           // no function for the current state: nothing runs
        manager.ClearStates();
        Assert.False(manager.ExistState(1));
        Assert.Equal(new[] { 1, 2 }, runs);
    }
}
