using UnityEngine;

/// <summary>
/// One axle's wheel pair; flags give its drive and steering roles.
/// </summary>
[System.Serializable]
public class AxleInfo
{
    public Wheel leftWheel;
    public Wheel rightWheel;
    public bool motor; // is this wheel attached to motor?
    public bool steering; // does this wheel apply steer angle?
}
