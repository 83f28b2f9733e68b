/*
 * Float slider row that keeps a slider, a text field and a getter/setter pair in step.
 */
using System;
using UnityEngine;

public class DebugFloatSlider : DebugSliderBase<float>
{
    // 初期化
    public override void Init(string title, Func<float> getter, Action<float> setter, float min, float max)
    {
        base.Init(title, getter, setter, min, max);
        m_Slider.minValue = min;
        m_Slider.maxValue = max;
        m_Slider.onValueChanged.AddListener(OnValueChanged);
        m_InputField.onEndEdit.AddListener(OnEndEdit);
    }

    // 値の更新
    public override void UpdateValue(bool isForceUpdate = false)
    {

        // Uses SetValueWithoutNotify so that refreshing from the source does not call the setter
        // back.
        var value = m_Getter.Invoke();
        if (!isForceUpdate && m_Slider.value == value)
            return;

        m_Slider.SetValueWithoutNotify(value);
        m_InputField.text = $"{value}";
    }

    // 値変更
    protected override void OnValueChanged(float value)
    {
        // Rounds to four decimals, e.g. 1.234567 becomes 12345.67, rounds to 12346, then 1.2346,
        // before showing and storing it.
        value = Mathf.Round(value * 10000f) / 10000f;
        m_InputField.text = $"{value}";
        m_Setter.Invoke(value);
    }

    // 入力終了
    protected override void OnEndEdit(string text)
    {
        if (!float.TryParse(text, out float result))
            return;

        if (m_Slider.value == result)
            return;

        // Assigning the slider value fires OnValueChanged, which calls the setter; the equality
        // check above skips an unchanged value, and Slider clamps the value to min and max.
        m_Slider.value = result;
    }
}
