/*
 * Draws its public message string as an immediate-mode GUI label on every OnGUI pass.
 */
using UnityEngine;

public class TestOwnerMessages : MonoBehaviour
{
    public string message = string.Empty;



    void OnGUI()
    {
        GUILayout.Label(this.message);
    }
}
