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

    void Start(int collectedSlimes)
    {
        var root = GameScene.Root();
        GameScene.Player(root);
        m_Battle = GameScene.BattleManager(root);
        m_BattleUI = GameScene.BattleUI(root);
        GameScene.Activate(root, m_BattleUI.Init);
        var counter = new MonsterCounter();
        counter.AddCount(0, collectedSlimes);
        m_Battle.Init(counter, m_BattleUI);
        m_Battle.StartBehaviour(isWin => { m_Result = isWin; m_ResultCount++; });
        Host.Run(3f);
    }

    void ClickSlime(int times)
    {
        var button = m_BattleUI.GetComponentsInChildren<UnitButton>().Single(b => b.TypeId == 0);
        for (var i = 0; i < times; i++) button.GetComponent<UnityEngine.UI.Button>().Click();
    }

    static BattleMonsterEnemy Enemy() => Object.FindObjectOfType<BattleMonsterEnemy>();

    [Fact]
    public void SlimesSentByTheirButtonWalkToTheEnemyAndWin()
    {
        Start(3);
        Assert.Equal("3", m_BattleUI.GetComponentsInChildren<TMPro.TMP_Text>().Single(t => t.name == "UnitCount0").text);
        ClickSlime(3);
        Assert.Equal(3, Object.FindObjectsOfType<BattleMonsterPlayer>().Length);
        Host.Run(6f);
        Assert.True(Enemy().HP < Enemy().MaxHP);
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
}
