/// <summary>
/// ステージ上で動くオブジェクト
/// </summary>
public interface IStageObject
{
	bool CanBehaviour { get; }

	void StartBehaviour();

	void StopBehaviour();
}

/// <summary>
/// 落下エリアに当たったことを受け取る
/// </summary>
public interface IReceivedHitFallenArea
{
	bool OnHittedFallenArea(FallenArea fallenArea);
}
