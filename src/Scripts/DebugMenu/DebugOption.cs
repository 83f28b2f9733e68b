/*
 * Fills the debug menu at start with a grid holding an Open button, a spacer and a TimeScale
 * slider, then hooks open and close callbacks. While the menu is open the grid is half transparent
 * and the spacer follows the IsOverrideTimer flag; on close the grid is opaque and the spacer is
 * enabled again.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugOption : MonoBehaviour
{
    [SerializeField]
    private DebugTimeScaler m_DebugTimeScaler = default;

    private LayoutElement m_HideDebugMenuSpace = default;

    private DebugToggle m_HideDebugMenuToggle = default;

    private HorizontalLayoutGroup m_Content = default;

    private void Start()
    {
        // デバッグメニューのボタン
        var canvasGroup = DebugMenu.Instance.BeginGridLayoutGroup().gameObject.AddComponent<CanvasGroup>();

        DebugMenu.Instance.AddButton("Open", OnClickDebugMenuButton);

        for (int i = 0; i < canvasGroup.transform.childCount; i++)
        {
            var obj = canvasGroup.transform.GetChild(i);
            var button = obj.GetComponent<Button>();
            if (button != null)
            {
                var colors = button.colors;
                // Buttons in the grid take the highlighted colour as normal, and pressed copies
                // that new normal colour.
                colors.normalColor = colors.highlightedColor;
                colors.pressedColor = colors.normalColor;
                button.colors = colors;
            }
        }

        DebugMenu.Instance.EndLayoutGroup();

        m_HideDebugMenuSpace = DebugMenu.Instance.AddSpace();

        // ゲームのスピード設定
        DebugMenu.Instance.AddFloatSlider("TimeScale", () => Time.timeScale, value => Time.timeScale = value, 0.1f, 5f);

        DebugMenu.Instance.OnOpenAction += () =>
        {
            m_HideDebugMenuSpace.enabled = DebugMenu.Instance.DebugData.IsOverrideTimer;
            canvasGroup.alpha = 0.5f;
        };

        DebugMenu.Instance.OnCloseAction += () =>
        {
            canvasGroup.alpha = 1f;
            m_HideDebugMenuSpace.enabled = true;
        };
        // Flips the menu state; from the closed state set in Awake this opens it.
        DebugMenu.Instance.ToggleOpen();
    }

    // デバッグメニューボタンのクリック処理
    private void OnClickDebugMenuButton()
    {
        DebugMenu.Instance.ToggleOpen();
    }

    private void OnClickReloadSceneButton()
    {
    }

    private bool GetIsOverrideTimer()
    {
        return DebugMenu.Instance.DebugData.IsOverrideTimer;
    }

    private void SetIsOverrideTimer(bool value)
    {
        DebugMenu.Instance.DebugData.IsOverrideTimer = value;
        // Enables the spacer to match the stored flag.
        m_HideDebugMenuSpace.enabled = value;
    }
}
