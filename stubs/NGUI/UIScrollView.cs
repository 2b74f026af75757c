// Stand-in for NGUI's UIScrollView (the library is not available here): only the members the game calls.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical,
	}

	public Movement movement = Movement.Horizontal;
}
