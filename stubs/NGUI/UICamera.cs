// Stand-in for NGUI's UICamera (the library is not available here): only the members the game calls.
// No pointer input reaches the UI yet, so nothing is ever pressed.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static bool IsPressed (GameObject go)
	{
		return false;
	}
}
