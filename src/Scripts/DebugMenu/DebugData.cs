/// <summary>
/// Holds a debug flag and an integer setting that DebugMenu creates and exposes to other scripts.
/// </summary>
public class DebugData
{
    public bool IsOverrideTimer
    {
        get => m_IsOverrideTimer;
        set => m_IsOverrideTimer = value;
    }

    private bool m_IsOverrideTimer = default;

    public int OverrideTimer
    {
        get => m_OverrideTimer;
        set => m_OverrideTimer = value;
    }

    private int m_OverrideTimer = default;
}
