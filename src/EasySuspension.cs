using UnityEngine;

/// <summary>
/// Switches the car's wheel colliders on and off as the car comes into and goes out of view.
/// </summary>
public class EasySuspension : MonoBehaviour
{
    public void OpenWheel()
    {
        SetWheelsEnabled(true);
    }

    public void CloseWheel()
    {
        SetWheelsEnabled(false);
    }

    private void SetWheelsEnabled(bool open)
    {
        WheelCollider[] wheelColliders = GetComponentsInChildren<WheelCollider>();
        for (int i = 0; i < wheelColliders.Length; i++)
        {
            wheelColliders[i].enabled = open;
        }
    }
}
