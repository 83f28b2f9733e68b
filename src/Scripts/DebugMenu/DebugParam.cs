/*
 * Asset that maps each UI kind to the prefab DebugMenu instantiates for it.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "DebugParam", menuName = "ScriptableObjects/DebugParam")]
public class DebugParam : ScriptableObject
{
    [SerializeField][Header("UIリスト")]
    private UIData[] m_UIDatas = default;

    public UIData[] UIDatas => m_UIDatas;

    /// <summary>
    /// Indexes the array by the enum value, not by each entry's Key, so entry i must be the prefab
    /// for value i, None included; a value past the end throws.
    /// </summary>
    public UIData GetUIData(UIType key) => m_UIDatas[(int)key];

    [System.Serializable]
    public class UIData
    {
        [SerializeField, Header("キー")] UIType m_Key = default;
        [SerializeField, Header("プレハブ")] GameObject m_Prefab = default;
        public UIType Key => m_Key;
        public GameObject Prefab => m_Prefab;
    }

    public enum UIType
    {
        None,
        Space,
        Button,
        Toggle,
        IntSlider,
        FloatSlider,
        UlongSlider,
        HorizontalLayoutGroup,
        VerticalLayoutGroup,
        GridLayoutGroup,
    }
}
