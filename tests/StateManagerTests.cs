using System.Collections.Generic;
using Common.StateManagment;
using Xunit;

public class StateManagerTests
{
    [Fact]
    public void StatesChangeByReturnedKeySetStateForceAndTriggers()
    {
        var runs = new List<string>();
        var manager = new StateManager<int>(1);
        manager.AddState(1, () => { runs.Add($"1:{manager.UpdateState}:{manager.IsFirstUpdate}"); return manager.UpdateState == 1 ? 2 : 0; });
        manager.AddState(2, () => { runs.Add($"2:{manager.UpdateState}"); return 0; });
        manager.AddState(3, () => { runs.Add("3"); return 0; });

        manager.Update();
        manager.Update();           // returns 2: changes, runs at the next Update
        Assert.Equal(2, manager.CurrState);
        Assert.Equal(1, manager.PrevState);
        manager.Update();
        manager.SetState(2);        // already current: nothing starts again
        manager.Update();
        manager.ForceNextState(2);  // starts the state again
        manager.Update();
        Assert.Equal(new[] { "1:0:True", "1:1:False", "2:0", "2:1", "2:0" }, runs);

        runs.Clear();
        manager.AddChangeStateTrigger(2, 3);
        manager.AddState(2, () => { runs.Add("2"); manager.SetState(3); return 0; });
        manager.Update();           // 2 -> 3 is a trigger: 3 runs in the same Update
        Assert.Equal(new[] { "2", "3" }, runs);

        runs.Clear();
        manager.AddState(3, () => { runs.Add("3"); manager.SetState(1); return 0; });
        manager.Update();           // 3 -> 1 is no trigger: 1 waits for the next Update
        Assert.Equal(new[] { "3" }, runs);
        manager.SetImmediateExecution(true);
        manager.RemoveState(2);
        manager.Update();           // 1 returns 2 at once? no: UpdateState 0 returns 0
        Assert.False(manager.ExistState(2));
        manager.ClearStates();
        manager.Update();
        Assert.False(manager.ExistState(1));
    }
}
