using UnityEngine;

public static class MainMenuScene
{
    public static void Build() { }
}
