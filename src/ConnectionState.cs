/// <summary>
/// Five connection lifecycle states with explicit values 0 through 4, InitializingApplication being
/// the last.
/// </summary>
public enum ConnectionState
{
    Disconnected = 0,

    Connecting = 1,

    Connected = 2,

    Disconnecting = 3,

    InitializingApplication = 4
}
