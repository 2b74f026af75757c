/*
 * Holds player settings as static values shared by the whole game, and every setter writes through
 * to PlayerPrefs at once. Initialize loads only BGM and Shadow, each defaulting to 1. Frame rate,
 * image quality and sound effect stay at 0 until assigned.
 */
using UnityEngine;

public class GameOptions : MonoBehaviour {
    private static bool wasInitialized = false;

    private static int _gameFrameRate;  //0 : 20 fps, 1 : 25 fps, 2 : 30 fps, 3 : 60fps
    private static int _imageQuality;   //0 : low,    1 : high
    private static int _bgm;    //0 : off,    1 : on
    private static int _soundEffect;    //0 : off,    1 : on
    private static int _shadow;    //0 : low,    1 : high

    public static void Initialize() {
        // Call this before reading BGM or Shadow; until then, both read as 0 rather than their
        // stored values.
        if (!wasInitialized) {
            wasInitialized = true;
            _bgm = PlayerPrefs.GetInt("BGM", 1);
            _shadow = PlayerPrefs.GetInt("Shadow", 1);
        }
    }

    public static int GameFrameRate {
        get {
            return _gameFrameRate;
        }
        set {
            _gameFrameRate = value;
            PlayerPrefs.SetInt("GameFrameRate", _gameFrameRate);
        }
    }

    public static int ImageQuality {
        get {
            return _imageQuality;
        }
        set {
            _imageQuality = value;
            PlayerPrefs.SetInt("ImageQuality", _imageQuality);
        }
    }

    public static int BGM {
        get {
            return _bgm;
        }
        set {
            _bgm = value;
            PlayerPrefs.SetInt("BGM", _bgm);
        }
    }

    public static int SoundEffect {
        get {
            return _soundEffect;
        }
        set {
            _soundEffect = value;
            PlayerPrefs.SetInt("SoundEffect", _soundEffect);
        }
    }

    public static int Shadow {
        get {
            return _shadow;
        }
        set {
            _shadow = value;
            PlayerPrefs.SetInt("Shadow", _shadow);
        }
    }
}
