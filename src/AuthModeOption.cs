/// <summary>
/// Lists three authentication mode choices; no behavior is attached to them in this code.
/// </summary>
public enum AuthModeOption
{
    Auth,

    AuthOnce,

    AuthOnceWss
}
