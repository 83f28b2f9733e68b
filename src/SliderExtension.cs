/*
 * Sets a slider's value through the slider's SetValueWithoutNotify call.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class SliderExtension
{
    public static void SetValueWithoutNotify( this Slider self, float value )
    {
        self.SetValueWithoutNotify( value );
    }
}
