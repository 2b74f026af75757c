using UnityEngine;

public class GameFrameSetting : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // Caps rendering at 60 fps once this component starts.
        Application.targetFrameRate = 60;
    }
}
