/*
 * Plays the win screen as a fixed timeline of delayed calls. OpenMenu hides every part and then
 * reveals them in order, so all the timing lives in its Invoke delays.
 */
using UnityEngine;

public class GameWinMenu : MonoBehaviour {
	[SerializeField]
	private GameObject buttons;
	[SerializeField]
	private GameObject particleCamera;
	[SerializeField]
	private GameObject win;
	[SerializeField]
	private GameObject win_cn_UILabel;
	[SerializeField]
	private GameObject win_en_UILabel;
	[SerializeField]
	private AudioClip audioClip;
	[SerializeField]
	private UILabel playerMoney_UILabel;
	[SerializeField]
	private UILabel add_playerMoney_UILabel;
	[SerializeField]
	private GameManager gameManager;

	public void OpenMenu(){
		particleCamera.SetActive(false);
		buttons.SetActive(false);
		gameObject.SetActive(true);
		add_playerMoney_UILabel.gameObject.SetActive(false);
		playerMoney_UILabel.gameObject.SetActive(false);
		win.SetActive(false);
		// Timeline: banner at 3 s; particles and first sound at 3.175 s; second sound at 3.675 s;
		// earned-money label at 5 s; money credited and total shown at 5.25 s; buttons at 6 s;
		// earned-money label hidden again at 10 s.
		Invoke("ShowUI", 3f);
		Invoke("OpenParticleCamera", 3f + 0.175f);
		Invoke("PlayAudio", 3f + 0.175f);
		Invoke("PlayAudio", 3f + 0.675f);
		Invoke("ShowAddPlayerMoney", 3f + 2f);
		Invoke("ShowPlayerMoney", 3f + 2.25f);
		Invoke("Button", 3f + 3f);
		Invoke("HideAddMoneyUI", 10f);
	}

	public void CloseMenu(){
		particleCamera.SetActive(false);
		gameObject.SetActive(false);
	}

	private void Button(){
		buttons.SetActive(true);
	}

	private void ShowUI(){
		win.SetActive(true);
		if(Localization.language == "简体中文"){
			win_cn_UILabel.SetActive(true);
		}else{
			win_en_UILabel.SetActive(true);
		}
		TweenAlpha tweenAlpha = win.GetComponent<TweenAlpha>();
		TweenScale tweenScale = win.GetComponent<TweenScale>();
		// Rewinding before Play makes the pop-in animation run again on every opening, not only
		// the first.
		tweenAlpha.ResetToBeginning();
		tweenScale.ResetToBeginning();
		tweenAlpha.Play();
		tweenScale.Play();
	}

	private void OpenParticleCamera(){
		particleCamera.SetActive(true);
	}

	private void PlayAudio(){
		AudioSource.PlayClipAtPoint(audioClip, Vector3.zero);
	}

	private void ShowAddPlayerMoney(){
		add_playerMoney_UILabel.gameObject.SetActive(true);
		TweenScale tweenScale = add_playerMoney_UILabel.GetComponent<TweenScale>();
		tweenScale.ResetToBeginning();
		tweenScale.Play();
	}

	private void ShowPlayerMoney(){
		// The label reads PlayerInformation.Money only after WinAddMoney and the sound have run.
		gameManager.WinAddMoney();
		gameManager.PlayGetMoneySound();
		playerMoney_UILabel.gameObject.SetActive(true);
		TweenScale tweenScale = playerMoney_UILabel.GetComponent<TweenScale>();
		tweenScale.ResetToBeginning();
		tweenScale.Play();
		playerMoney_UILabel.text = PlayerInformation.Money.ToString();
	}

	public void HideAddMoneyUI(){
		add_playerMoney_UILabel.gameObject.SetActive(false);
	}
}
