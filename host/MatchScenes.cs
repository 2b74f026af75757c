using UnityEngine;

public static class MatchScenes
{
    public static void BuildWaittingRoom() { }
    public static void BuildBigWorld() { }
}
