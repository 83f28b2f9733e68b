/*
 * Builds a DebugMenu on a fresh root and checks it through its controls. The open button toggles
 * IsOpen and the background's active state, and the float slider writes Time.timeScale. Added
 * toggles and sliders must pass values to their setters, and they are refreshed from their getters
 * when the menu opens.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DebugMenuTests : SceneTest
{
    DebugMenu Start()
    {
        var root = GameScene.Root();
        var menu = GameScene.DebugMenu(root);
        GameScene.Activate(root);
        return menu;
    }

    [Fact]
    public void TheOpenButtonTogglesTheMenuAndTheSliderSetsTheTimeScale()
    {
        var menu = Start();
        Assert.True(menu.IsOpen);   // DebugOption opens it once built
        var open = Object.FindObjectsOfType<DebugButton>().Single();
        open.Button.Click();
        Assert.False(menu.IsOpen);
        Assert.False(Field<CanvasGroup>(menu, "m_BgCanvasGroup").gameObject.activeSelf);
        Object.FindObjectsOfType<DebugFloatSlider>().Single().Slider.value = 2.5f;
        Assert.Equal(2.5f, Time.timeScale);
    }

    [Fact]
    public void SlidersAndTogglesReachTheirSettersAndOpeningRefreshesThem()
    {
        var menu = Start();
        var flag = false;
        var count = 3;
        ulong big = 7;
        var toggle = menu.AddToggle("Flag", () => flag, value => flag = value);
        var intSlider = menu.AddIntSlider("Count", () => count, value => count = value, 0, 10);
        var ulongSlider = menu.AddUlongSlider("Big", () => big, value => big = value, 0, 100);
        toggle.Toggle.isOn = true;
        // A value of 8.7 must reach the int setter as 8 and show "8", so the value is not rounded
        // to the nearest integer.
        intSlider.Slider.value = 8.7f;
        // The ulong slider takes typed text through onEndEdit, as if "42" had been entered and
        // confirmed.
        ulongSlider.InputField.onEndEdit.Invoke("42");
        Assert.Equal((true, 8, 42ul), (flag, count, big));
        Assert.Equal("8", intSlider.InputField.text);
        Assert.Equal("Count", Field<TMPro.TMP_Text>(intSlider, "m_Text").text);

        flag = false;
        count = 1;
        menu.ToggleOpen();
        menu.ToggleOpen();   // opening refreshes every value from its getter
        Assert.False(toggle.Toggle.isOn);
        Assert.Equal(1f, intSlider.Slider.value);
        Assert.Equal(1, count);   // refreshing does not call the setter
    }
}
