/*
 * Checks the Player's level table, with its hole size and scale, its movement under the input
 * axes, and ExtraGravity on a bare Rigidbody. Start builds the player on a fresh root, activates
 * it and calls Init, after which movement stays off until StartMove. The shared hole is read
 * through GameController.Instance.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : SceneTest
{
    Player m_Player;

    void Start()
    {
        var root = GameScene.Root();
        m_Player = GameScene.Player(root);
        GameScene.Activate(root);
        m_Player.Init();
    }

    Hole Hole => GameController.Instance.EntityHoleSharedInstance;

    [Fact]
    public void LevelsUpAtTheNeededExpAndGrowsWithTheTable()
    {
        Start();
        var levels = new System.Collections.Generic.List<int>();
        m_Player.OnChangedLevelAction = levels.Add;
        m_Player.AddEXP(6f);
        Assert.Equal((1, 6f), (m_Player.Level, m_Player.EXP));
        m_Player.AddEXP(6f);          // 12 of 10: level 2, EXP clamped to the need, not carried over
        // The hole size and scale are read only after one second of running, not straight after
        // the level change.
        Host.Run(1f);
        Assert.Equal((2, 0f), (m_Player.Level, m_Player.EXP));
        Assert.Equal(2f, Hole.Size);
        Assert.Equal(1.5f, m_Player.transform.localScale.x, 3);
        Assert.Equal(new[] { 2 }, levels);
    }

    [Fact]
    public void AtTheLastLevelExpStaysFull()
    {
        Start();
        // Each add equals the need of the current level, so the four adds (10 + 20 + 40 + 80 = 150
        // EXP) step the player from level 1 to level 5.
        foreach (var need in new[] { 10f, 20f, 40f, 80f }) m_Player.AddEXP(need);
        Assert.Equal(5, m_Player.Level);
        Assert.Equal(160f, m_Player.EXP);   // the last level's need: the gauge is full
        var gauge = Field<FillSprite>(m_Player, "m_GaugeFillSprite");
        Assert.Equal(1f, Field<UnityEngine.UI.Image>(gauge, "m_Image").fillAmount);
        Host.Run(1f);
        Assert.Equal((5f, 3f), (Hole.Size, m_Player.transform.localScale.x));   // the last level's hole and scale
        var levels = new System.Collections.Generic.List<int>();
        m_Player.OnChangedLevelAction = levels.Add;
        m_Player.AddEXP(1000f);
        m_Player.AddEXP(1000f);
        Assert.Equal((5, 160f), (m_Player.Level, m_Player.EXP));   // no level past the table
        Assert.Empty(levels);
    }

    [Fact]
    public void ExtraGravityLiftsWhatFellBelowTheFloorInPlace()
    {
        var body = new GameObject("Falling").AddComponent<Rigidbody>();
        body.gameObject.AddComponent<ExtraGravity>();
        // The body is placed 5 units below the floor; one step must lift it to y = -1 and keep x
        // and z.
        body.transform.position = new Vector3(3f, -5f, 2f);
        Host.Step();
        Assert.Equal(new Vector3(3f, -1f, 2f), body.transform.position);
    }

    [Fact]
    public void MovesUnderTheAxesUpToTheMaxSpeedOnlyWhenEnabled()
    {
        Start();
        // The axis is set before StartMove, so the first 0.5 s checks that input alone does not
        // move the player.
        Input.SetAxis("Horizontal", 1f);
        Host.Run(0.5f);
        Assert.Equal(Vector3.zero, m_Player.transform.position);   // Init leaves the move disabled
        m_Player.StartMove();
        Host.Run(3f);
        var body = m_Player.GetComponent<Rigidbody>();
        Assert.True(m_Player.transform.position.x > 3f);
        Assert.InRange(body.velocity.x, 3.9f, 4.5f);   // PlayerParam's max speed 4, one step of force past it at most
    }
}
