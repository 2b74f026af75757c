/*
 * Names six car colors and pairs a color with a Unity Material through a serializable struct set
 * in the inspector.
 */
using UnityEngine;

public enum CarColor
{
    Red,
    Yellow,
    Blue,
    Black,
    White,
    Green
}

[System.Serializable]
public struct CarColorInfo
{
    public CarColor carColor;
    public Material material;
}
