// Stand-in for NGUI's UITexture (the library is not available here): only the members the game calls.
using UnityEngine;

public class UITexture : MonoBehaviour
{
	[SerializeField] Texture mTexture;

	public Texture mainTexture
	{
		get { return mTexture; }
		set { mTexture = value; }
	}
}
