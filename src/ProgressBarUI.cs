/*
 * Shows a bar whose fill is slider1's x scale. SetPercent sets the fill directly and stops any
 * automatic fill; SetPercent_Auto fills from 0 to 1 over a given time, after which Update closes
 * the bar.
 */
using UnityEngine;

public class ProgressBarUI : MonoBehaviour
{
	[SerializeField]
	private Transform slider1;
	[SerializeField]
	private float nowSliderValue1 = 1;

	private bool isAuto;
	private float speed;

	public void SetPercent (float percent)
	{
		gameObject.SetActive (true);
		isAuto = false;

		nowSliderValue1 = percent;
		slider1.localScale = new Vector3 (nowSliderValue1, 1, 1);
	}

	public void SetPercent_Auto (float time)
	{
		gameObject.SetActive (true);
		isAuto = true;

		nowSliderValue1 = 0;
		// A time of 2 adds 0.5 per second, so the bar fills and closes after about 2 seconds.
		speed = 1f / time;
		slider1.localScale = new Vector3 (nowSliderValue1, 1, 1);
	}

	public void Close ()
	{
		gameObject.SetActive (false);
	}

	void Update ()
	{
		if (isAuto) {
			nowSliderValue1 += Time.deltaTime * speed;
			if (nowSliderValue1 >= 1) {
				nowSliderValue1 = 1;
				Close ();
			}
			slider1.localScale = new Vector3 (nowSliderValue1, 1, 1);
		}
	}
}
