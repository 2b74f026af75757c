/*
 * Swaps the material on every MeshRenderer under this object for one taken from a configured list
 * of color entries. It can step through the list in order or look up a given color, and it records
 * the chosen color in usingColor.
 */
using UnityEngine;

public class CarChangeColor : MonoBehaviour 
{
	[SerializeField] private CarColorInfo[] carColorInfos;
	public CarColor usingColor;
	private int colorIndex;

	// Use this for initialization
	private void Start () {
		if(carColorInfos.Length > 0)
			usingColor = carColorInfos[0].carColor;
	}

	/// <summary>
	/// Applies the entry at colorIndex, then advances with wraparound: with 3 entries the index
	/// runs 0, 1, 2, 0. The first call applies entry 0, which is the color Start already recorded.
	/// </summary>
	public void ChangeColor()
	{
		Material material = carColorInfos[colorIndex].material;
		usingColor = carColorInfos[colorIndex].carColor;
		colorIndex++;
		colorIndex = colorIndex >= carColorInfos.Length ? 0 : colorIndex;
		MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer meshRenderer in meshRenderers)
		{
			meshRenderer.material = material;
		}
	}

	/// <summary>
	/// Uses the first entry whose color matches. If no entry matches, usingColor keeps its previous
	/// value.
	/// </summary>
	public void ChangeColor(CarColor carColor)
	{
		Material material = null;
		for (int i = 0; i < carColorInfos.Length; i++)
		{
			if(carColorInfos[i].carColor == carColor)
			{
				material = carColorInfos[i].material;
				usingColor = carColorInfos[i].carColor;
				break;
			}
		}
		MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer meshRenderer in meshRenderers)
		{
			meshRenderer.material = material;
		}
	}
}
