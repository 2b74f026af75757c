/*
 * Menu panel whose buttons toggle shadows and background music through GameOptions, which saves
 * each choice, and keep the matching button visuals in step. Other buttons open store pages chosen
 * by platform.
 */
using UnityEngine;

public class GameOptionsMenu : MonoBehaviour {
    [SerializeField]
    private GameBGM gameBGM;
    [SerializeField]
    private UIButtonEffect shadow_UIButtonEffect;
    [SerializeField]
    private UIButtonEffect bgm_UIButtonEffect;

    public void OpenMenu() {
        gameObject.SetActive(true);
    }

    public void CloseMenu() {
        gameObject.SetActive(false);
    }

    public void ShadowButton() {
        // Toggles on the saved value: 0 turns shadows on, any other value turns them off. Shadows
        // on selects quality level 0 and off selects level 2, with expensive changes applied at
        // once.
        if (GameOptions.Shadow == 0) {
            OpenCloseFitShadows();
        } else {
            CloseShadows();
        }
    }

    public void OpenCloseFitShadows() {
        GameOptions.Shadow = 1;
        QualitySettings.SetQualityLevel(0, true);
        shadow_UIButtonEffect.SetButtonState_On();
    }

    public void CloseShadows() {
        GameOptions.Shadow = 0;
        QualitySettings.SetQualityLevel(2, true);
        shadow_UIButtonEffect.SetButtonState_Off();
    }

    public void BGMButton() {
        // Any nonzero saved value counts as on, so a press then turns the music off.
        if (GameOptions.BGM == 0) {
            OpenBGM();
        } else {
            CloseBGM();
        }
    }

    public void OpenBGM() {
        GameOptions.BGM = 1;
        gameBGM.Play();
        bgm_UIButtonEffect.SetButtonState_On();
    }

    public void CloseBGM() {
        GameOptions.BGM = 0;
        gameBGM.Stop();
        bgm_UIButtonEffect.SetButtonState_Off();
    }

    public void MoreGames() {
        // iOS gets an App Store link; every other platform gets an Android market link.
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            Application.OpenURL("https://itunes.apple.com/us/artist/example-studio/id000000000?mt=8");
        } else {
            Application.OpenURL("market://developer?id=Example+Studio");
        }
    }

    public void GameRating() {
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            Application.OpenURL("itms-apps://itunes.apple.com/app/id0000000000");
        } else {
            Application.OpenURL("market://details?id=com.example.carsbattle");
        }
    }

    public void Restore() {
    }
}
