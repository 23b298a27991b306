/// <summary>
/// Level states and end reasons; SUCCEED or FAILED become END after one handler call.
/// </summary>
public enum LEVEL_STATE
{
    NONE,
    EXECUTE,
    SUCCEED,
    FAILED,
    END,
}

public enum LEVEL_END_REASON
{
    LEVEL_FAILED,
    LEVEL_SUCCEED,
}
