/// <summary>
/// 値を表示し直せるデバッグUI
/// </summary>
public interface IDebugValueUpdatable
{
    // 値の更新
    void UpdateValue(bool isForceUpdate = false);
}
