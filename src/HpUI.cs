/*
 * Draws a health bar that follows a target. slider1 jumps to the new HP fraction at once, while
 * slider2 trails behind and catches up, showing the amount lost. HpUIManager calls UpdateObj every
 * frame to move the bar and animate the trail.
 */
using UnityEngine;

public class HpUI : MonoBehaviour {
	[SerializeField]
	private Transform hpRoot;
	[SerializeField]
	private Transform slider1;
	[SerializeField]
	private Transform slider2;
	[SerializeField]
	private float nowSliderValue1 = 1;
	[SerializeField]
	private float nowSliderValue2 = 1;
	[SerializeField]
	private SpriteRenderer hp1_SpriteRenderer;
	[SerializeField]
	private SpriteRenderer hp2_SpriteRenderer;
	private Transform followTarget;
	private Transform myTransform;
	private bool startSlider2;
	private float slider2StartTime;
	[SerializeField]
	private UILabel name_UILabel;

	/// <summary>
	/// Must run before UpdateObj, which uses the cached transform and follow target.
	/// </summary>
	public void Initialize(float hpPercent, Transform followTarget, float hpUIHeight){
		this.followTarget = followTarget;
		myTransform = transform;
		hpRoot.localPosition = new Vector3(0, hpUIHeight, 0);
		SetHpPercent(hpPercent);
	}

	public void SetName(string playerName){
		name_UILabel.text = playerName;
	}

	public void ShowName(){
		name_UILabel.gameObject.SetActive(true);
	}

	public void GreenColor(){
		// Every colour preset keeps the trailing bar dark red; only the main fill changes.
		hp1_SpriteRenderer.color = new Color(0, 1f, 0f);
		hp2_SpriteRenderer.color = new Color(0.5f, 0, 0);
	}

	public void BlueColor(){
		hp1_SpriteRenderer.color = new Color(0.227f, 0.443f, 0.854f);
		hp2_SpriteRenderer.color = new Color(0.5f, 0, 0);
	}

	public void RedColor(){
		hp1_SpriteRenderer.color = new Color(1, 0, 0f);
		hp2_SpriteRenderer.color = new Color(0.5f, 0, 0);
	}

	public void HideName(){
		name_UILabel.gameObject.SetActive(false);
	}

	public void SetHpPercent(float hpPercent){
		nowSliderValue1 = hpPercent;
		slider1.localScale = new Vector3(nowSliderValue1, 1f, 1f);
		// Each change restarts the trail 0.5 s later. Going from 1 to 0.4, slider1 shows 0.4 at
		// once, slider2 eases down between 0.5 s and 1 s, then snaps to 0.4.
		Invoke("DelaySetSlider2", 0.5f);
	}

	private void DelaySetSlider2(){
		startSlider2 = true;
		slider2StartTime = Time.time;
	}

	public void Recycle(){
		GamePool.hpUIPool.Recycle(gameObject);
	}

	public void UpdateObj(){
		if(gameObject.activeSelf){
			myTransform.position = followTarget.position;
			if(startSlider2){
				if(Time.time - slider2StartTime < 0.5f){
					nowSliderValue2 = Mathf.Lerp(nowSliderValue2, nowSliderValue1, Time.deltaTime * 2);
					slider2.localScale = new Vector3(nowSliderValue2, 1f, 1f);
				}else{
					nowSliderValue2 = nowSliderValue1;
					slider2.localScale = new Vector3(nowSliderValue2, 1f, 1f);
					startSlider2 = false;
				}
			}
		}
	}
}
