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
    }
}
