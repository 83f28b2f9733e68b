/*
 * Instantiates the Stage prefab next to a player built on a fresh root. StageObjectManager gets a
 * callback that records each fall as (typeId, exp). The tests check falling by hole size and the
 * walls of the movement area. Monster picks the first StageMonster with a given type id under the
 * stage and throws if there is none.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class StageTests : SceneTest
{
    GameObject m_Stage;
    StageObjectManager m_Manager;
    readonly List<(int typeId, float exp)> m_Falls = new List<(int, float)>();

    Player Start()
    {
        var root = GameScene.Root();
        var player = GameScene.Player(root);
        GameScene.Activate(root);
        player.Init();
        m_Stage = Object.Instantiate(GameScene.StagePrefab("Stage"));
        m_Manager = m_Stage.GetComponent<StageObjectManager>();
        m_Manager.Init((typeId, exp) => m_Falls.Add((typeId, exp)));
        return player;
    }

    StageMonster Monster(int typeId) => m_Stage.GetComponentsInChildren<StageMonster>().First(m => m.TypeId == typeId);

    [Fact]
    public void AMonsterTheHoleReachesFallsAndReachesTheCounterAndTheGame()
    {
        var player = Start();
        m_Manager.StartBehaviour();
        // The prefab must hold 3 monsters of type 0, 2 of type 1 and 1 of type 2.
        Assert.Equal(new Dictionary<int, int> { { 0, 3 }, { 1, 2 }, { 2, 1 } }, m_Manager.EntityMonsterCounter.GetAllMonster());
        var slime = Monster(0);
        // Moving the player onto the slime puts the hole under it; within 1 s the slime must be
        // dead, inactive and reported with 5 EXP.
        player.SetTransform(slime.transform.position);
        GameScene.Run(1f);
        Assert.True(slime.IsDead);
        Assert.False(slime.gameObject.activeSelf);
        Assert.Contains((0, 5f), m_Falls);
    }

    [Fact]
    public void AMonsterAboveTheHolesLevelDoesNotFall()
    {
        var player = Start();
        m_Manager.StartBehaviour();
        var mushroom = Monster(1);   // falls from hole size 2, the player's hole is 1
        player.SetTransform(mushroom.transform.position);
        GameScene.Run(0.2f);
        Assert.False(mushroom.IsFallMode);
        Assert.Equal(Status.CanNotFall, mushroom.Status);
        Assert.Empty(m_Falls);
    }

    [Fact]
    public void WallsKeepTheMonstersInsideOnlyOnceStarted()
    {
        Start();
        var area = m_Stage.GetComponentInChildren<MovementArea>();
        area.Init();
        var walls = Field<BoxCollider[]>(area, "m_WallColliders");
        // The walls start as triggers and block nothing; StartBehaviour makes them solid, and
        // StopBehaviour turns them back into triggers.
        Assert.All(walls, wall => Assert.True(wall.isTrigger));
        area.StartBehaviour();
        Assert.All(walls, wall => Assert.False(wall.isTrigger));
        Assert.Equal((-5f, 5f, -5f, 5f), (walls[0].bounds.max.x, walls[1].bounds.min.x, walls[2].bounds.max.z, walls[3].bounds.min.z));   // at the 10 x 10 area's edges
        m_Manager.StartBehaviour();
        var dragon = Monster(2);
        GameScene.Run(10f);
        Assert.True(GameScene.IsInsideWalls(dragon.transform.position));
        area.StopBehaviour();
        Assert.All(walls, wall => Assert.True(wall.isTrigger));

        m_Manager.StopBehaviour();
        Host.Step();
        // One step after StopBehaviour, the dragon's body must be at rest.
        Assert.Equal(Vector3.zero, dragon.GetComponent<Rigidbody>().velocity);
    }
}
