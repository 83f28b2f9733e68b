/*
 * Runs the MainGame state machine frame by frame, sending contacts before each Host step and
 * reading the current state through the private m_StateManager. The first test records each
 * distinct state over 240 steps and then checks the stage set up for collecting. The second sets
 * stage level 1, waits for state 8, fakes a battle win through the battle manager's
 * OnResultAction, and checks the level advance and the finish_stage event. Both clear
 * Analytics.SentEvents first, since the assertions count the events sent.
 */
using System.Linq;
using System.Reflection;
using Common.StateManagment;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;

public class MainGameTests : SceneTest
{
    /// <summary>
    /// Reads CurrState by reflection; the tests compare it against MainGame's int state keys.
    /// </summary>
    static int State(MainGame mainGame) => Field<StateManager<int>>(mainGame, "m_StateManager").CurrState;

    [Fact]
    public void RunsFromStartThroughTheStageSetupToCollectPlay()
    {
        Analytics.SentEvents.Clear();
        var root = GameScene.Root();
        var mainGame = GameScene.MainGame(root);
        GameScene.Activate(root);
        var states = new System.Collections.Generic.List<int> { State(mainGame) };
        for (var frame = 0; frame < 60 * 4; frame++)
        {
            GameScene.SendContacts();
            Host.Step();
            // Only changes are appended, so a state that lasts many frames appears once and the
            // list gives the order in which states were entered.
            if (states.LastOrDefault() != State(mainGame)) states.Add(State(mainGame));
        }

        // AppInit(1) .. Title(5), then CollectPlay(6), where the first commit's own step waits
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, states);
        Assert.Equal("start_stage", Analytics.SentEvents.Single().name);
        var stage = Object.FindObjectOfType<StageObjectManager>();
        Assert.Equal(6, stage.EntityMonsterCounter.GetTotalCount());
        var player = Field<Player>(mainGame, "m_Player");
        Assert.Equal(new Vector3(1.5f, 0.1f, 0f), player.transform.position);   // where the stage's role-2 monster (the dragon) stood
        Assert.Equal(PlayerProgressData.Instance.StageLevel.ToString(), GameObject.FindObjectsOfType<TMPro.TMP_Text>().Single(t => t.name == "StageLevel").text);

        GameScene.Run(10f);   // the stage's walls keep its monsters in
        var monsters = Object.FindObjectsOfType<StageMonster>();
        Assert.NotEmpty(monsters);
        Assert.All(monsters, monster => Assert.True(GameScene.IsInsideWalls(monster.transform.position)));
    }

    [Fact]
    public void AStageWhoseMonstersAreAllToCollectGoesOnToTheBattleAndAWinCountsOnce()
    {
        Analytics.SentEvents.Clear();
        // StageLevel lives on a shared instance, so the finally block puts it back to 0 for the
        // tests that follow.
        PlayerProgressData.Instance.StageLevel = 1;   // the stage that collects both kinds of its wandering monsters
        try
        {
            var root = GameScene.Root();
            var mainGame = GameScene.MainGame(root);
            GameScene.Activate(root);
            // The loop stops as soon as state 8 is reached or after 300 steps; the assertion after
            // it tells these two outcomes apart.
            for (var frame = 0; frame < 60 * 5 && State(mainGame) != 8; frame++)
            {
                GameScene.SendContacts();
                Host.Step();
            }
            Assert.Equal(8, State(mainGame));   // CollectPlay, CollectFinish, then Battle
            GameScene.Run(0.1f);
            var battle = Field<Games.Scenes.MainGame.Battle.BattleManager>(mainGame, "m_BattleManager");
            Field<System.Action<bool>>(battle, "OnResultAction")(true);   // what the battle reports on a win
            GameScene.Run(1f);
            Assert.Equal(9, State(mainGame));
            Assert.Equal(2, PlayerProgressData.Instance.StageLevel);
            // The event must carry the level that was just won, 1, while StageLevel already reads
            // 2.
            Assert.Equal(1, Analytics.SentEvents.Single(e => e.name == "finish_stage").data["stage_level"]);   // the stage just won
        }
        finally
        {
            PlayerProgressData.Instance.StageLevel = 0;
        }
    }
}
