/*
 * Feeds simulated mouse input to a TouchController one fixed frame at a time and checks how it
 * sorts a press into a tap, a flick or a swipe. The constructor builds and activates the scene
 * before each test, and each gesture is read right after the Touch helper releases it.
 */
using Games.Touchies;
using UnityEngine;
using Xunit;

public class TouchTests : SceneTest
{
    TouchController m_Touch;

    public TouchTests()
    {
        var root = GameScene.Root();
        m_Touch = GameScene.TouchController(root);
        GameScene.Activate(root);
    }

    /// <summary>Presses at the first position, moves through the others and releases at the last, 0.1 s a frame.</summary>
    void Touch(params Vector2[] positions)
    {
        for (var i = 0; i < positions.Length; i++)
        {
            Input.mousePosition = positions[i];
            Input.SetMouseButton(0, i < positions.Length - 1);
            Host.Step(0.1f);
        }
    }

    [Fact]
    public void TapFlickAndSwipeAreToldApart()
    {
        // Five frames with the button held for the first four give the 0.4 s touch time, and no
        // movement leaves the swipe range at zero.
        Touch(Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero);
        Assert.Equal(0.4f, m_Touch.GetTouchTime(), 3);
        Assert.Equal(Vector2.zero, m_Touch.GetSwipeRange());

        Touch(Vector2.zero, new Vector2(-100f, 0f));   // short and far enough
        Assert.Equal(180f, m_Touch.GetFlickAngle(), 3);
        Assert.Equal(new Vector2(-100f, 0f), m_Touch.GetFlickRange());

        Touch(Vector2.zero, new Vector2(0f, 40f), new Vector2(0f, 80f), new Vector2(0f, 80f));
        Assert.Equal(new Vector2(0f, 1f), m_Touch.GetSwipeDirection());
        Assert.Equal(new Vector2(0f, 80f), m_Touch.GetSwipeRange());
        Assert.Equal(0f, m_Touch.GetFlickAngle());

        Host.Step(0.1f);   // the gesture is read the frame it ends, then reset
        Assert.Equal(Vector2.zero, m_Touch.GetSwipeRange());
    }

    [Fact]
    public void AShortMoveIsNeitherFlickNorSwipe()
    {
        // A 20-unit move is expected to count as neither a flick nor a swipe.
        Touch(Vector2.zero, new Vector2(20f, 0f));
        Assert.Equal(Vector2.zero, m_Touch.GetFlickRange());
        Assert.Equal(Vector2.zero, m_Touch.GetSwipeRange());
    }
}
