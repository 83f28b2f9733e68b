/*
 * Integer slider row: the slider works in floats, so values from it are cast to int before the
 * text field and the setter see them.
 */
using System;
using TMPro;
using UnityEngine;

public class DebugIntSlider : DebugSliderBase<int>
{
    // 初期化
    public override void Init(string title, Func<int> getter, Action<int> setter, int min, int max)
    {
        base.Init(title, getter, setter, min, max);
        m_Slider.minValue = min;
        m_Slider.maxValue = max;
        m_Slider.onValueChanged.AddListener(OnValueChanged);
        m_InputField.onEndEdit.AddListener(OnEndEdit);
        // Limits the text field to integer input so OnEndEdit's int.TryParse usually succeeds.
        m_InputField.contentType = TMP_InputField.ContentType.IntegerNumber;
    }

    // 値の更新
    public override void UpdateValue(bool isForceUpdate = false)
    {

        var value = m_Getter.Invoke();
        if (!isForceUpdate && m_Slider.value == value)
            return;

        m_Slider.SetValueWithoutNotify(value);
        m_InputField.text = $"{value}";
    }

    // 値変更
    protected override void OnValueChanged(float floatValue)
    {
        // The cast truncates toward zero, e.g. 2.7f becomes 2 and -2.7f becomes -2.
        int intValue = (int)floatValue;
        m_InputField.text = $"{intValue}";
        m_Setter.Invoke(intValue);
    }

    // 入力終了
    protected override void OnEndEdit(string text)
    {
        if (!int.TryParse(text, out int result))
            return;

        if (m_Slider.value == result)
            return;

        // Setting the value raises onValueChanged, so typed input reaches the setter through
        // OnValueChanged.
        m_Slider.value = result;
    }
}
