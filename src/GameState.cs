/// <summary>
/// Five game phases: menu, waiting room, big world, paused, ended.
/// </summary>
public enum GameState
{
    OnMenu,
    OnWaittingRoom,
    OnBigWorld,
    Pause,
    End,
}
