/*
 * Sets the aim ray material's colour to red or orange. Flags make repeated calls for the current
 * colour do nothing.
 */
using UnityEngine;

public class WeaponAimRay : MonoBehaviour {

	public Material _material;

	/// <summary>
	/// Both start false, so the first call of either method always sets the colour.
	/// </summary>
	bool isRed;
	bool isOrange;

	//设置为红色
	public void SetColor_Red()
	{
		if (!isRed) {
			isRed = true;
			isOrange = false;
			_material.color = new Color (1, 0, 0);
		}
	}
	//设置为橙色
	public void SetColor_Orange()
	{
		if (!isOrange) {
			isOrange = true;
			isRed = false;
			_material.color = new Color (1, 0.298f, 0);
		}
	}
}
