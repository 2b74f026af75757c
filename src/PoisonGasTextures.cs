/*
 * Steps through three sprites in two steps, from the 512 sprite to the 256 sprite to the 128
 * sprite. With the fade off, SetStep swaps them at once. With it on, SetStep shows the next sprite
 * and enables the component. Update then cross-fades the alpha over about one second, hides the
 * old sprite and disables itself.
 */
using UnityEngine;

public class PoisonGasTextures : MonoBehaviour {

	[SerializeField]
	private SpriteRenderer sprite_512;
	[SerializeField]
	private SpriteRenderer sprite_256;
	[SerializeField]
	private SpriteRenderer sprite_128;

	[SerializeField]
	private bool fadeEffect_ON;

	private int step;

	private float a;

	public void SetStep(int _step){
		step = _step;
		// Resetting the progress makes each step fade from the start.
		a = 0;

		if (fadeEffect_ON) {
			switch (step) {
			case 1:
				enabled = true;
				sprite_256.gameObject.SetActive (true);
				break;
			case 2:
				enabled = true;
				sprite_512.gameObject.SetActive (false);
				sprite_128.gameObject.SetActive (true);
				break;
			}
		} else {
			switch (step) {
			case 1:
				sprite_512.gameObject.SetActive (false);
				sprite_256.gameObject.SetActive (true);
				break;
			case 2:
				sprite_256.gameObject.SetActive (false);
				sprite_128.gameObject.SetActive (true);
				break;
			}
		}
	}





	private void FadeInOut(){
		switch (step) {
		case 1:
			// For example, a = 0.25 gives the old sprite alpha 0.75 and the new one 0.25.
			sprite_512.color = new Color (1, 1, 1, 1 - a);
			sprite_256.color = new Color (1, 1, 1, a);
			break;
		case 2:
			sprite_256.color = new Color (1, 1, 1, 1 - a);
			sprite_128.color = new Color (1, 1, 1, a);
			break;
		}
	}



	// Update is called once per frame
	void Update () {
		a += Time.deltaTime;
		// The clamp to 1 lets the exact test below pass once about a second has gone by.
		a = a > 1 ? 1 : a;

		FadeInOut ();

		if (a == 1) {
			enabled = false;
			switch (step) {
			case 1:
				sprite_512.gameObject.SetActive (false);
				break;
			case 2:
				sprite_256.gameObject.SetActive (false);
				break;
			}
		}
	}
}
