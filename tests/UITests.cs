/*
 * Builds the main game UI in a scene and drives its result, ready, score point and battle screens
 * frame by frame, checking visible state and private fields that are read by name through Field.
 * Start takes the place of a constructor here: each test calls it first, and it passes the UI's
 * Init to the scene activation. Screens are advanced by calling ManagedUpdate and then stepping
 * the host, so their update logic runs in the same order every frame.
 */
using System.Linq;
using Games.Buttons;
using Games.Scenes.MainGame.UIs;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UITests : SceneTest
{
    MainGameUI m_UI;

    void Start()
    {
        var root = GameScene.Root();
        m_UI = GameScene.MainGameUI(root);
        GameScene.Activate(root, m_UI.Init);
    }

    /// <summary>
    /// Clicks go through the Button component on the same object rather than the controller, so the
    /// controller's enabled state decides whether a click counts.
    /// </summary>
    static void Click(ButtonController button) => button.GetComponent<Button>().Click();

    [Fact]
    public void AClickReachesTheResultScreenOnlyWhileItsButtonIsEnabled()
    {
        Start();
        var result = m_UI.ResultUI;
        var button = Field<ButtonController>(result, "m_Button");
        result.SetResult(false);
        Assert.Equal("lose", Field<Image>(result, "m_Image").sprite.name);
        result.StartUI();
        // The loop stops early if IsEnd turns true, so the assertion below holds only if 60 frames
        // were not enough.
        for (var frame = 0; frame < 60 && !result.IsEnd; frame++) { result.ManagedUpdate(); Host.Step(); }
        Assert.False(result.IsEnd);   // fading in, then waiting for the button display time
        for (var frame = 0; frame < 120 && !result.IsEnd; frame++) { result.ManagedUpdate(); Host.Step(); }
        Assert.True(result.IsEnd);
        Assert.Equal("next", Field<Image>(result, "m_ButtonTextImage").sprite.name);

        button.enabled = false;
        Click(button);
        Assert.False(Field<bool>(result, "m_IsClickedButton"));
        button.enabled = true;
        Click(button);
        Assert.True(Field<bool>(result, "m_IsClickedButton"));
    }

    [Fact]
    public void ButtonsCountTouchesAndTheManagerKnowsTheActiveOne()
    {
        Start();
        var button = Field<ButtonController>(m_UI.ReadyUI, "m_StartButton");
        var clicks = 0;
        button.AddClickListner(() => clicks++);
        button.OnPointerDown(null);
        Assert.Same(button, ButtonManager.Instance.ActiveButton);
        Assert.Equal(1, Field<int>(button, "m_TouchCount"));
        button.ManagedUpdate();       // the touch was released
        Assert.Null(ButtonManager.Instance.ActiveButton);
        // The first click counts; after RemoveClickListner the second one does not, which leaves
        // clicks at 1.
        Click(button);
        button.RemoveClickListner();
        Click(button);
        button.ManagedUpdate();
        Assert.Equal(1, clicks);
        button.EnableButton = false;   // a disabled button takes no pointer
        button.OnPointerDown(null);
        Assert.Null(ButtonManager.Instance.ActiveButton);
    }

    [Fact]
    public void TheReadyScreenFadesAndItsStartButtonStartsItAgain()
    {
        Start();
        var ready = m_UI.ReadyUI;
        var group = Field<CanvasGroup>(ready, "m_CanvasGroup");
        ready.StartUI();
        for (var frame = 0; frame < 60; frame++) { ready.ManagedUpdate(); Host.Step(); }
        Assert.True(ready.IsEnd);
        Assert.True(group.alpha <= 0f);
        Click(Field<ButtonController>(ready, "m_StartButton"));
        // One ManagedUpdate after the click is enough to restart the screen and bring its canvas
        // group back near full opacity.
        ready.ManagedUpdate();
        Assert.False(ready.IsEnd);
        Assert.True(group.alpha > 0.9f);
    }

    [Fact]
    public void ScorePointsPopAndGoBackWhenTheirAnimationEnds()
    {
        Start();
        var point = m_UI.CollectUI.PointUI;
        point.Play(5f);
        point.Play(7f);
        var shown = Object.FindObjectsOfType<PointElemUI>();
        // Texts are sorted because FindObjectsOfType gives no set order.
        Assert.Equal(new[] { "5", "7" }, shown.Select(e => Field<TMPro.TMP_Text>(e, "m_Text").text).OrderBy(t => t));
        Host.Run(1f);
        Assert.Empty(Object.FindObjectsOfType<PointElemUI>());
        Assert.Equal(0, Field<int>(point, "m_ElemCount"));

        point.Play(1f);
        Host.Run(0.2f);
        point.Play(2f);
        Host.Run(0.2f);
        point.Play(3f);
        // Element 1 is now 0.55 s old and has ended, while elements 2 and 3, at 0.35 s and 0.15 s,
        // still play, so an element's life lies between those ages.
        Host.Run(0.15f);   // the first has ended, the others still play
        point.Play(4f);
        Assert.Equal(new[] { "2", "3", "4" }, Object.FindObjectsOfType<PointElemUI>().Select(e => Field<TMPro.TMP_Text>(e, "m_Text").text).OrderBy(t => t));
    }

    [Fact]
    public void TheBattleOpeningShowsAndHidesAndItsHitPointsAreLaidOverTheCanvas()
    {
        Start();
        var opening = m_UI.BattleUI.OpeningUI;
        opening.Disp(true);
        Assert.True(opening.gameObject.activeSelf);
        opening.Disp(false);
        Assert.False(opening.gameObject.activeSelf);

        var follower = m_UI.BattleUI.HitPointUI.GetComponent<TargetFollowerUI>();
        follower.SetPosition(new Vector3(1f, 1f, 5f));   // the viewport's top right corner
        Assert.Equal(new Vector2(50f, 30f), ((RectTransform)follower.transform).anchoredPosition);   // half the 100 x 100 canvas, with the offset of -20
    }
}
