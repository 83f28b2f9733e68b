/*
 * Binds a UI Toggle to a bool through a getter and a setter. User changes reach the setter through
 * the listener added in Init, and UpdateValue pulls the current value back without firing that
 * listener, unless the value already matches and isForceUpdate is false. Init must run first, and
 * OnDestroy removes the listener.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DebugToggle : MonoBehaviour, IDebugValueUpdatable
{
    [SerializeField]
    private TMP_Text m_Text = default;

    [SerializeField]
    private Toggle m_Toggle = default;

    private Func<bool> m_Getter = default;

    private Action<bool> m_Setter = default;

    public Toggle Toggle => m_Toggle;

    private void OnDestroy()
    {
        m_Toggle.onValueChanged.RemoveListener(OnValueChanged);
    }

    // 初期化
    public void Init(string title, Func<bool> getter, Action<bool> setter)
    {
        m_Getter = getter;
        m_Setter = setter;
        m_Text.text = $"{title}";
        m_Toggle.onValueChanged.AddListener(OnValueChanged);
    }

    // 値の更新
    public void UpdateValue(bool isForceUpdate = false)
    {
        var value = m_Getter.Invoke();
        if (!isForceUpdate && m_Toggle.isOn == value)
            return;

        m_Toggle.SetIsOnWithoutNotify(value);
    }

    // 値変更
    private void OnValueChanged(bool value)
    {
        m_Setter.Invoke(value);
    }
}
