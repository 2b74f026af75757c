using UnityEngine;

public class ShaderRenderQueueControl : MonoBehaviour
{
	[SerializeField]
	[Range (3000, 3100)]
	/// <summary>
	/// 要 一起為3001 或 2500 ... 才疊
	/// </summary>
	private int renderQueue = 3000;

	void Start ()
	{
		// .material gives this renderer its own material instance, so only this renderer's queue
		// changes.
		GetComponent<Renderer> ().material.renderQueue = renderQueue;
	}
}
