/*
 * Wraps a UI button and label so a menu can hand it a title and an optional click callback; Init
 * wires the button to OnClick, which forwards to that callback, and OnDestroy removes the
 * listener.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DebugButton : MonoBehaviour
{
    [SerializeField]
    private TMP_Text m_Text = default;

    [SerializeField]
    private Button m_Button = default;

    private Action m_OnClick = default;

    public Button Button => m_Button;

    private void OnDestroy()
    {
        m_Button.onClick.RemoveListener(OnClick);
    }

    public void Init(string title, Action onClick)
    {
        // The callback may be null, as AddButton passes by default; OnClick then does nothing.
        m_OnClick = onClick;
        m_Button.onClick.AddListener(OnClick);
        UpdateText(title);
    }

    // クリック
    private void OnClick()
    {
        m_OnClick?.Invoke();
    }

    public void UpdateText(string text)
    {
        m_Text.text = $"{text}";
    }
}
