/*
 * Keyboard controls: P toggles a pause, keys 1 to 9 set time scale 0.1 to 0.9, H toggles the UI
 * camera, and A, S, D and F switch ambientSystem between morning, noon, sunset and night.
 */
using UnityEngine;

public class RECTools : MonoBehaviour
{
	private bool isPause;
	public Camera uiCamera;
	private bool isHide;

	public AmbientSystem ambientSystem;

	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.P)) {
			Pause ();
		}

		if (Input.GetKeyDown (KeyCode.Alpha1)) {
			SetTimeScale (0.1f);
		}
		if (Input.GetKeyDown (KeyCode.Alpha2)) {
			SetTimeScale (0.2f);
		}
		if (Input.GetKeyDown (KeyCode.Alpha3)) {
			SetTimeScale (0.3f);
		}
		if (Input.GetKeyDown (KeyCode.Alpha4)) {
			SetTimeScale (0.4f);
		}
		if (Input.GetKeyDown (KeyCode.Alpha5)) {
			SetTimeScale (0.5f);
		}
		if (Input.GetKeyDown (KeyCode.Alpha6)) {
			SetTimeScale (0.6f);
		}
		if (Input.GetKeyDown (KeyCode.Alpha7)) {
			SetTimeScale (0.7f);
		}
		if (Input.GetKeyDown (KeyCode.Alpha8)) {
			SetTimeScale (0.8f);
		}
		if (Input.GetKeyDown (KeyCode.Alpha9)) {
			SetTimeScale (0.9f);
		}

		if (Input.GetKeyDown (KeyCode.H)) {
			Hide ();
		}

		if (Input.GetKeyDown (KeyCode.A)) {
			ambientSystem.Morning ();
		}
		if (Input.GetKeyDown (KeyCode.S)) {
			ambientSystem.Noon ();
		}
		if (Input.GetKeyDown (KeyCode.D)) {
			ambientSystem.Sunset ();
		}
		if (Input.GetKeyDown (KeyCode.F)) {
			ambientSystem.Night ();
		}
	}

	private void Pause ()
	{
		// isPause is true only while the scale is 0, so from slow motion P first pauses and a
		// second press returns to scale 1.
		if (!isPause) {
			//编辑器走路卡，Editor Input Setting Default為零,所以暫停會讓輸入錯亂且人物沒動畫.
			SetTimeScale (0);
		} else {
			SetTimeScale (1);
		}
	}

	private void SetTimeScale (float timeScale)
	{
		if (timeScale == 0) {
			isPause = true;
		} else {
			isPause = false;
		}

		Time.timeScale = timeScale;
		// Scaling the fixed step with the time scale keeps physics stepping about 50 times per
		// real second; at 0.5 it becomes 0.01.
		Time.fixedDeltaTime = 0.02f * Time.timeScale;
	}

	private void Hide ()
	{
		if (!isHide) {
			isHide = true;
			uiCamera.enabled = false;
		} else {
			isHide = false;
			uiCamera.enabled = true;
		}
	}
}
