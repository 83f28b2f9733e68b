/*
 * Derives from SingletonMonoBehaviour and exposes one Hole, assigned in the Inspector, through a
 * read-only property.
 */
using UnityEngine;

/// <summary>
/// ゲーム全体で共有するものを持つ
/// </summary>
public class GameController : SingletonMonoBehaviour<GameController>
{
	[SerializeField]
	private Hole m_EntityHoleSharedInstance;

	/// <summary>プレイヤーの穴</summary>
	public Hole EntityHoleSharedInstance => m_EntityHoleSharedInstance;
}
