/*
 * Shows the success or failure caption on a collection result effect by swapping its sprite.
 */
#region Namespaces.

using UnityEngine;
using UnityEngine.UI;

#endregion

/// <summary>
/// コレクションの成功失敗演出を管理する
/// </summary>
public class CollectFinishUI : SimpleAnimationUI
{
    [SerializeField]
    Image	m_TextImage;

    [SerializeField]
    Sprite[] m_TextSprites;

    //成功失敗によってスプライトを入れ替える
    public void ChangeTextSprite(bool isCompletedCollect)
    {
        // Index 0 is success and 1 is failure, so the array needs at least two sprites.
        m_TextImage.sprite = m_TextSprites[isCompletedCollect ? 0 : 1];
    }
}
