/*
 * Shows a fill bar that is either set directly or drained from full to empty, and hides itself
 * when it empties.
 */
using UnityEngine;

public class ReloadingUI : MonoBehaviour {

	[SerializeField]
	private UISprite uiSprite;

	private bool isAuto;
	private float speed;

	[SerializeField]
	private float value=1;


	public void SetPercent(float percent){
		gameObject.SetActive (true);
		isAuto = false;
		value = percent;
		uiSprite.fillAmount = value;
	}

	public void SetPercent_Auto(float time){//在time秒后关闭UI
		gameObject.SetActive (true);
		isAuto = true;
		value = 1;
		// For example, time 2 gives speed 0.5, so the fill falls from 1 to 0 in about two seconds.
		speed = 1f / time;
		uiSprite.fillAmount = value;
	}

	public void Close(){
		gameObject.SetActive (false);
	}

	void Update(){
		if (isAuto) {
			value -= Time.deltaTime * speed;
			if (value < 0) {
				value = 0;
				Close ();
			}
			uiSprite.fillAmount = value;
		}
	}
}
