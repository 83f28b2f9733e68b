/*
 * Drives a battle built by GameScene through Host's global loop. Start wires the player, battle
 * manager and UI, seeds a MonsterCounter with the collected slimes of type 0, starts the battle
 * with a callback that records the result and how many times it came, then runs the given seconds.
 * ClickSlime presses the one UnitButton for type 0. The tests check sending, enemy hit points, the
 * win or lose result, and that a result is reported once.
 */
using System.Linq;
using Games.Scenes.MainGame.Battle;
using Games.Scenes.MainGame.Battle.UIs;
using UnityEngine;
using Xunit;

public class BattleTests : SceneTest
{
    BattleManager m_Battle;
    BattleUI m_BattleUI;
    bool? m_Result;
    int m_ResultCount;

    /// <summary>
    /// The optional boss action edits the current stage's data row before the counter is built and
    /// Init runs, so the changed row is already in place when the battle starts.
    /// </summary>
    void Start(int collectedSlimes, float seconds = 3f, System.Action<StageDataTable.Data> boss = null)
    {
        var root = GameScene.Root();
        GameScene.Player(root);
        m_Battle = GameScene.BattleManager(root);
        m_BattleUI = GameScene.BattleUI(root);
        GameScene.Activate(root, m_BattleUI.Init);
        boss?.Invoke(StageDataTable.Instance.GetData(PlayerProgressData.Instance.StageLevel));
        var counter = new MonsterCounter();
        counter.AddCount(0, collectedSlimes);
        m_Battle.Init(counter, m_BattleUI);
        // The callback counts every report as well as storing the last one, so a test can require
        // exactly one result.
        m_Battle.StartBehaviour(isWin => { m_Result = isWin; m_ResultCount++; });
        Host.Run(seconds);
    }

    void ClickSlime(int times)
    {
        // Single throws unless exactly one button has TypeId 0, so a missing or duplicated slime
        // button fails the test here.
        var button = m_BattleUI.GetComponentsInChildren<UnitButton>().Single(b => b.TypeId == 0);
        for (var i = 0; i < times; i++) button.GetComponent<UnityEngine.UI.Button>().Click();
    }

    static BattleMonsterEnemy Enemy() => Object.FindObjectOfType<BattleMonsterEnemy>();

    [Fact]
    public void SlimesSentByTheirButtonWalkToTheEnemyAndWin()
    {
        Start(4);
        Assert.Equal(1f, Field<CanvasGroup>(m_BattleUI, "m_CanvasGroup").alpha);
        Assert.Equal("4", m_BattleUI.GetComponentsInChildren<TMPro.TMP_Text>().Single(t => t.name == "UnitCount0").text);
        ClickSlime(2);
        Host.Run(0.6f);
        ClickSlime(2);   // these arrive after the second has hit the enemy
        Assert.Equal(4, Object.FindObjectsOfType<BattleMonsterPlayer>().Length);
        var hitPoints = new System.Collections.Generic.List<float>();
        // Samples the enemy's HP before each of 360 steps; the next assertion then needs the list
        // to equal itself sorted in descending order, which means HP never rises between samples.
        for (var frame = 0; frame < 60 * 6; frame++, Host.Step()) hitPoints.Add(Enemy().HP);
        Assert.Equal(hitPoints.OrderByDescending(hp => hp), hitPoints);   // no arrival heals the enemy
        Assert.True(Enemy().HP < Enemy().MaxHP);
        // The gauge must show the HP ratio: for example, 60 of 100 HP gives a fillAmount of 0.6.
        Assert.Equal(Enemy().HP / Enemy().MaxHP, Field<UnityEngine.UI.Image>(m_BattleUI.HitPointUI, "m_GaugeImage").fillAmount);
        Host.Run(8f);
        Assert.True(m_Result);
        Host.Run(3f);   // the dead enemy reports its death once
        Assert.Equal(1, m_ResultCount);
    }

    [Fact]
    public void OneSlimeIsBeatenAndTheEnemyDestroysThePlayersCastle()
    {
        Start(1);
        ClickSlime(1);
        Host.Run(20f);
        Assert.False(m_Result);
        Assert.Null(GameObject.FindObjectsOfType<BoxCollider>().FirstOrDefault(c => c.name == "PlayerCastle"));

        var fade = Object.FindObjectOfType<FadeSystem>();
        FadeSystem.FadeInToImage(0f);   // a fade of no time shows the screen at once
        Host.Step();
        Assert.Equal(0f, fade.GetComponent<UnityEngine.UI.Image>().color.a);
    }

    [Fact]
    public void NoMoreMonstersThanCollectedAreSentAndAResultComesOnce()
    {
        Start(2);
        ClickSlime(3);   // the third click finds no waiting slime
        Assert.Equal(2, Object.FindObjectsOfType<BattleMonsterPlayer>().Length);
        Host.Run(25f);
        Assert.Equal(1, m_ResultCount);
    }

    [Fact]
    public void ASlimeSentDuringTheOpeningFadeIsSmashedAndCountedDead()
    {
        // Only 0.6 s runs before the first click, so the slime is sent during the opening fade;
        // after 2.4 s more, no player monster may be left.
        Start(2, 0.6f);
        ClickSlime(1);
        Host.Run(2.4f);
        Assert.Empty(Object.FindObjectsOfType<BattleMonsterPlayer>());
        ClickSlime(1);
        Host.Run(25f);
        Assert.False(m_Result);
        Assert.Equal(1, m_ResultCount);
    }

    [Fact]
    public void AllThatCouldJoinDyingIsALoseThoughMoreWereCollected()
    {
        // One more slime than BATTLE_MAX_JOIN is collected and clicked, against a boss with 1000
        // HP and 100 ATK; the battle must still end as a loss reported once.
        Start(BattleConstant.BATTLE_MAX_JOIN + 1, boss: boss => { boss.BossHP = 1000f; boss.BossATK = 100f; });
        ClickSlime(BattleConstant.BATTLE_MAX_JOIN + 1);
        Host.Run(20f);
        Assert.False(m_Result);
        Assert.Equal(1, m_ResultCount);
    }
}
