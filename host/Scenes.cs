using System;
using UnityEngine;

// The scenes and prefabs a build would hold, registered by name.
public static class Scenes
{
    public static void Register()
    {
        Engine.RegisterScene("MainMenu", MainMenuScene.Build);
        Engine.RegisterScene("WaittingRoom", MatchScenes.BuildWaittingRoom);
        Engine.RegisterScene("BigWorld", MatchScenes.BuildBigWorld);
        Prefabs.Register();
        foreach (int a in Layers)
            foreach (int b in Layers)
                Physics.IgnoreLayerCollision(a, b, Array.IndexOf(Meet[Array.IndexOf(Layers, a)], b) < 0);
    }

    // The project's layer collision matrix (Bits names the layers): which layers meet in triggers and collisions.
    static readonly int[] Layers = { 0, 2, 4, 5, 8, 9, 10, 11, 12, 13, 14, 15, 16, 23, 26 };
    static readonly int[][] Meet =
    {
        new[] { 8, 13, 23 }, new int[0], new[] { 23 }, new int[0], new[] { 0, 11, 26 }, new[] { 10 }, new[] { 9, 15 },
        new[] { 8, 12, 13, 23 }, new[] { 11, 14 }, new[] { 0, 11, 16, 23, 26 }, new[] { 12, 23 }, new[] { 10 }, new[] { 13 },
        new[] { 0, 4, 11, 13, 14, 23, 26 }, new[] { 8, 13, 23 },
    };
}
