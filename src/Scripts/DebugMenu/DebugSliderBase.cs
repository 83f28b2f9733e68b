/*
 * Shared base for typed slider rows.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public abstract class DebugSliderBase<T> : MonoBehaviour, IDebugValueUpdatable
{
    [SerializeField]
    protected TMP_Text m_Text = default;

    [SerializeField]
    protected Slider m_Slider = default;

    [SerializeField]
    protected TMP_InputField m_InputField = default;

    protected string m_Title = default;

    protected Func<T> m_Getter = default;

    protected Action<T> m_Setter = default;

    public Slider Slider => m_Slider;

    public TMP_InputField InputField => m_InputField;

    /// <summary>
    /// Removes the listeners that subclass Init methods add.
    /// </summary>
    private void OnDestroy()
    {
        m_Slider.onValueChanged.RemoveListener(OnValueChanged);
        m_InputField.onEndEdit.RemoveListener(OnEndEdit);
    }

    // 初期化
    public virtual void Init(string title, Func<T> getter, Action<T> setter, T min, T max)
    {
        m_Title = title;
        m_Text.text = $"{title}";
        m_Getter = getter;
        m_Setter = setter;
    }

    // 値の更新
    public abstract void UpdateValue(bool isForceUpdate = false);

    // 値変更
    protected abstract void OnValueChanged(float value);

    // 入力終了
    protected abstract void OnEndEdit(string text);
}
