/*
 * Edits a ulong through a slider and an integer input field kept in step. Moving the slider
 * rewrites the text and calls the setter, while a number entered in the field moves the slider,
 * whose listener then does the same.
 */
using System;
using TMPro;
using UnityEngine;

public class DebugUlongSlider : DebugSliderBase<ulong>
{
    // 初期化
    public override void Init(string title, Func<ulong> getter, Action<ulong> setter, ulong min, ulong max)
    {
        base.Init(title, getter, setter, min, max);
        m_Slider.minValue = min;
        m_Slider.maxValue = max;
        m_Slider.wholeNumbers = true;
        m_Slider.onValueChanged.AddListener(OnValueChanged);
        m_InputField.onEndEdit.AddListener(OnEndEdit);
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
        // Slider values are floats, exact for whole numbers only up to 2^24 (16,777,216); the cast
        // drops any fraction.
        ulong ulongValue = (ulong)floatValue;
        m_InputField.text = $"{ulongValue}";
        m_Setter.Invoke(ulongValue);
    }

    // 入力終了
    protected override void OnEndEdit(string text)
    {
        // Text that does not parse as a ulong, such as a leading minus sign, is ignored and left
        // in the field.
        if (!ulong.TryParse(text, out ulong result))
            return;

        if (m_Slider.value == result)
            return;

        // Setting value with notification clamps the number to the slider's min and max and fires
        // OnValueChanged. That handler rewrites the text (e.g. 500 typed with max 100 shows 100)
        // and calls the setter.
        m_Slider.value = result;
    }
}
