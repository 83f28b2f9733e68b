/*
 * Standalone control that sets Time.timeScale from a slider, shows the current scale as text and
 * has a button that resets it to 1.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DebugTimeScaler : MonoBehaviour
{
    [SerializeField]
    private Slider m_Slider = default;

    [SerializeField]
    private TextMeshProUGUI m_Text = default;

    [SerializeField]
    private Button m_ResetButton = default;

    public bool IsVisible => m_Slider.enabled;

    private void Start()
    {
        m_Slider.onValueChanged.AddListener(OnValueChanged);
        m_ResetButton.onClick.AddListener(OnClickResetButton);
        UpdateText();
    }

    // テキストを更新
    private void UpdateText()
    {
        m_Text.text = $"{Time.timeScale}";
    }

    // 表示切り替え
    public void SetVisible(bool isVisible)
    {
        // Switches the components' enabled flags rather than the GameObject's active state.
        m_Slider.enabled = isVisible;
        m_ResetButton.enabled = isVisible;
    }

    // 値変更
    private void OnValueChanged(float value)
    {
        Time.timeScale = value;
        UpdateText();
    }

    // リセットボタン
    private void OnClickResetButton()
    {
        float value = 1f;
        // Slider raises no event when the value is unchanged, so OnValueChanged is also called
        // directly to apply 1 and update the label in every case.
        m_Slider.value = value;
        OnValueChanged(value);
    }
}
