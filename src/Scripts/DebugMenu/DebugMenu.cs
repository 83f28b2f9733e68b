/*
 * Builds a debug panel in code: callers add buttons, toggles and sliders one after another, and
 * each new element is instantiated from a prefab under the current parent transform.
 * Begin...LayoutGroup methods nest later elements inside a new group, and EndLayoutGroup climbs
 * back to that group's parent, so every Begin needs a matching End. Toggles and sliders are kept
 * in a list, and each time the panel opens they reload their values from their getters before
 * OnOpenAction runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// デバッグメニュー
/// </summary>
public class DebugMenu : SingletonMonoBehaviour<DebugMenu>
{
    [SerializeField]
    private DebugParam m_DebugParam = default;

    [SerializeField]
    private CanvasGroup m_BgCanvasGroup = default;

    [SerializeField]
    private Transform m_TopTransform = default;

    /// <summary>
    /// False after Awake, so the first ToggleOpen opens the panel.
    /// </summary>
    private bool m_IsOpen = default;

    /// <summary>
    /// Where the next created element is attached; starts at m_TopTransform and moves with the
    /// layout group calls.
    /// </summary>
    private Transform m_CurrParent = default;

    private List<IDebugValueUpdatable> m_UpdatableValueUIs = default;

    private Action m_OnOpenAction = default;

    private Action m_OnCloseAction = default;

    public Action OnOpenAction { get => m_OnOpenAction; set => m_OnOpenAction = value; }

    public Action OnCloseAction { get => m_OnCloseAction; set => m_OnCloseAction = value; }

    public bool IsOpen => m_IsOpen;

    public DebugData DebugData
    {
        get => m_DebugData;
        private set => m_DebugData = value;
    }

    /// <summary>
    /// Null until Awake runs, so callers must not read DebugData earlier.
    /// </summary>
    private DebugData m_DebugData = default;

    protected override void Awake()
    {
        base.Awake();
        m_CurrParent = m_TopTransform;
        // The background object is hidden here to match m_IsOpen starting false.
        m_BgCanvasGroup.gameObject.SetActive(false);
        m_UpdatableValueUIs = new List<IDebugValueUpdatable>();
        DebugData = new DebugData();
    }

    /// <summary>
    ///  表示をトグル
    /// </summary>
    public bool ToggleOpen()
    {

        m_IsOpen = !m_IsOpen;
        m_BgCanvasGroup.gameObject.SetActive(m_IsOpen);
        if (m_IsOpen)
        {
            // Values are refreshed before the open callbacks run, so those callbacks see current
            // values.
            CheckUpdateValues();
            OnOpenAction?.Invoke();
        }
        else
        {
            OnCloseAction?.Invoke();
        }
        return m_IsOpen;
    }

    // 空白
    public LayoutElement AddSpace()
    {

        var layoutElement = CreateUI<LayoutElement>(DebugParam.UIType.Space);
        layoutElement.transform.SetParent(m_CurrParent, false);
        return layoutElement;
    }

    // ボタン
    public DebugButton AddButton(string title, Action onClick = null)
    {
        var button = CreateUI<DebugButton>(DebugParam.UIType.Button);
        // Buttons are not added to m_UpdatableValueUIs because they have no value to refresh.
        button.Init(title, onClick);
        return button;
    }

    // スイッチ
    public DebugToggle AddToggle(string title, Func<bool> getter, Action<bool> setter)
    {
        var toggleUI = CreateUI<DebugToggle>(DebugParam.UIType.Toggle);
        toggleUI.Init(title, getter, setter);
        m_UpdatableValueUIs.Add(toggleUI);
        return toggleUI;
    }

    // Intスライダー
    public DebugIntSlider AddIntSlider(string title, Func<int> getter, Action<int> setter, int min, int max)
    {

        var sliderUI = CreateUI<DebugIntSlider>(DebugParam.UIType.IntSlider);
        sliderUI.Init(title, getter, setter, min, max);
        m_UpdatableValueUIs.Add(sliderUI);
        return sliderUI;
    }

    // ulongスライダー
    public DebugUlongSlider AddUlongSlider(string title, Func<ulong> getter, Action<ulong> setter, ulong min, ulong max)
    {

        var sliderUI = CreateUI<DebugUlongSlider>(DebugParam.UIType.UlongSlider);
        sliderUI.Init(title, getter, setter, min, max);
        m_UpdatableValueUIs.Add(sliderUI);
        return sliderUI;
    }

    // floatスライダー
    public DebugFloatSlider AddFloatSlider(string title, Func<float> getter, Action<float> setter, float min, float max)
    {

        var sliderUI = CreateUI<DebugFloatSlider>(DebugParam.UIType.FloatSlider);
        sliderUI.Init(title, getter, setter, min, max);
        m_UpdatableValueUIs.Add(sliderUI);
        return sliderUI;
    }

    // 横並びのレイアウトグループ開始
    public HorizontalLayoutGroup BeginHorizontalLayoutGroup()
    {

        var layoutGroup = CreateUI<HorizontalLayoutGroup>(DebugParam.UIType.HorizontalLayoutGroup);
        // The group is created under the current parent and then becomes the parent, so groups
        // nest.
        m_CurrParent = layoutGroup.transform;
        return layoutGroup;
    }

    // 縦並びのレイアウトグループ開始
    public VerticalLayoutGroup BeginVerticalLayoutGroup()
    {

        var layoutGroup = CreateUI<VerticalLayoutGroup>(DebugParam.UIType.VerticalLayoutGroup);
        m_CurrParent = layoutGroup.transform;
        return layoutGroup;
    }

    // 横縦並びのレイアウトグループ開始
    public GridLayoutGroup BeginGridLayoutGroup()
    {

        var layoutGroup = CreateUI<GridLayoutGroup>(DebugParam.UIType.GridLayoutGroup);
        m_CurrParent = layoutGroup.transform;
        return layoutGroup;
    }

    // レイアウトグループ終了
    public void EndLayoutGroup()
    {

        // 親が一つ前を指すようにする
        m_CurrParent = m_CurrParent.parent;
    }

    // UI生成
    private T CreateUI<T>(DebugParam.UIType type)
    {

        // The prefab is found by the enum's numeric value, so the order of DebugParam's list
        // decides which prefab each type gets.
        var data = m_DebugParam.GetUIData(type);
        var go = Instantiate(data.Prefab);
        go.transform.SetParent(m_CurrParent, false);
        return go.GetComponent<T>();
    }

    // 更新が必要なUIの値をチェックして更新する
    private void CheckUpdateValues()
    {
        foreach (var ui in m_UpdatableValueUIs)
        {
            // Not forced, so sliders whose value already matches the getter are left alone.
            ui.UpdateValue();
        }
    }
}
