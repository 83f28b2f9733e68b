using UnityEngine;

/// <summary>
/// 穴に接触した時の落下の状態
/// </summary>
public enum Status
{
	None,
	CanFall,
	CanNotFall,
}

/// <summary>
/// 穴に接触するもの
/// </summary>
public interface IHoleContactor
{
	/// <summary>穴を下がって(落ちて)いるか</summary>
	bool IsDown { get; }

	/// <summary>穴の中の深さを測る位置</summary>
	Transform HolePivot { get; }

	/// <summary>
	/// The hole shows can-fall only for CanFall.
	/// </summary>
	Status Status { get; }

	void OnHittedHole(bool isEnter);
}
