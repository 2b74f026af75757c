/*
 * Fetches an ad and a notice from a web service and shows them in a window once the game is on the
 * menu. Start checks a saved flag, picks landscape or portrait from the screen size, and starts a
 * delayed POST request. The pipe-separated reply gives image and link URLs. The ad image downloads
 * first, then the notice image, and the window is spawned only after both succeed, retrying each
 * second until the menu is showing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IxvatixInternalADAndNotice : MonoBehaviour {
    [SerializeField]
    private string bundleIdentifier;
    [SerializeField]
    private GameObject ixvatixInternalADAndNoticeWindows_Horizontal_Prefab;
    [SerializeField]
    private GameObject ixvatixInternalADAndNoticeWindows_Vertical_Prefab;
    private IxvatixInternalADAndNoticeWindows ixvatixInternalADAndNoticeWindows;
    private Texture2D _texture2D_AD;
    private Texture2D _texture2D_Notice;
    private string _message;
    private string _adUrl;
    private string _noticeUrl;
    private string _loadADTextureUrl;
    private string _loadNoticeTextureUrl;
    private int loadedCount;
    /// <summary>
    /// Set once in Start; it selects the prefab and which reply field holds the ad image.
    /// </summary>
    private bool isHorizontal;
    [SerializeField]
    private Vector3 instantiatePosition;
    [SerializeField]
    private float dalay;
    /// <summary>
    /// When set, the very first launch stores a flag and shows no ads.
    /// </summary>
    [SerializeField]
    private bool dontShowIxvatixADForTheFirstTime;

    private string adsAndNoticeURL = "http://203.0.113.10/ads_and_notice.php";
    private string hash = "hashcode";

    // Use this for initialization
    void Start()
    {
        if (IsShowIxvatixAD()) {
            if (Screen.height < Screen.width)
            {
                isHorizontal = true;
            }
            else
            {
                isHorizontal = false;
            }
            StartCoroutine(GetAds_and_notice());
        }
    }

    bool IsShowIxvatixAD()
    {
        // A missing key reads as 0; only the skip branch below ever stores 1.
        bool firstTimePassed = PlayerPrefs.GetInt("HDFCAD", 0) == 0 ? false : true;
        if (dontShowIxvatixADForTheFirstTime == true)
        {
            if (firstTimePassed == false)
            {
                PlayerPrefs.SetInt("HDFCAD", 1);
                PlayerPrefs.Save();
                return false;
            }
            else
            {
                return true;
            }
        }
        else
        {
            return true;
        }
    }

    public IEnumerator GetAds_and_notice()
    {
        yield return new WaitForSeconds(dalay);
        WWWForm form = new WWWForm();
        form.AddField("hash", hash);
        form.AddField("method", "GetAds_and_notice");
        form.AddField("myGameName", bundleIdentifier);

        WWW w = new WWW(adsAndNoticeURL, form);
        yield return w;
        // On a request error nothing further happens and no window appears.
        if (w.error == null)
        {
            OpenAD(w.text);
        }
    }

    IEnumerator DownloadADTexture(string url)
    {
        WWW w = new WWW(url);
        yield return w;
        // A failed ad image ends the chain, so the notice image is never fetched.
        if (w.error != null)
        {
            LoadFail();
        }
        else
        {
            _texture2D_AD = w.texture;
            // The notice download is chained here so both textures exist before LoadSuccess runs.
            StartCoroutine(DownloadNoticeTexture(_loadNoticeTextureUrl));
        }
    }

    IEnumerator DownloadNoticeTexture(string url)
    {
        WWW w = new WWW(url);
        yield return w;
        if (w.error != null)
        {
            LoadFail();
        }
        else
        {
            _texture2D_Notice = w.texture;
            LoadSuccess();
        }
    }

    public void OpenAD(string text)
    {
        // Fields used: 0 and 1 are the landscape and portrait ad images, 3 and 4 the non-Chinese
        // and Chinese ad links, 5 and 6 the Chinese notice image and link, 7 and 8 the other
        // notice image and link. A non-Chinese system needs at least nine fields (index 8) and a
        // Chinese one seven (index 6), or this method throws.
        string[] splitText = text.Split('|');
        if (isHorizontal)
        {
            _loadADTextureUrl = splitText[0];
        }
        else
        {
            _loadADTextureUrl = splitText[1];
        }


        if (Application.systemLanguage == SystemLanguage.Chinese)
        {
            _loadNoticeTextureUrl = splitText[5];
            _noticeUrl = splitText[6];
        }
        else
        {
            _loadNoticeTextureUrl = splitText[7];
            _noticeUrl = splitText[8];
        }
        // The ad link below is set in this same call, frames before any download can finish, so
        // LoadSuccess still sees it.
        StartCoroutine(DownloadADTexture(_loadADTextureUrl));
        if (Application.systemLanguage == SystemLanguage.Chinese)
        {
            _adUrl = splitText[4];
        }
        else
        {
            _adUrl = splitText[3];
        }
    }

    void LoadSuccess()
    {
        if (CheckGameState())
        {
            GameObject obj=null;
            if (isHorizontal)
            {
                obj = Instantiate(ixvatixInternalADAndNoticeWindows_Horizontal_Prefab, Vector3.zero, Quaternion.Euler(Vector3.zero));
            }
            else
            {
                obj = Instantiate(ixvatixInternalADAndNoticeWindows_Vertical_Prefab, Vector3.zero, Quaternion.Euler(Vector3.zero));
            }
            // Spawned at the origin, then moved to the configured position.
            obj.transform.position = instantiatePosition;
            // The prefab must carry IxvatixInternalADAndNoticeWindows, or the calls below throw.
            ixvatixInternalADAndNoticeWindows = obj.GetComponent<IxvatixInternalADAndNoticeWindows>();
            ixvatixInternalADAndNoticeWindows.SetADTexture(_texture2D_AD);
            ixvatixInternalADAndNoticeWindows.SetMessageTexture(_texture2D_Notice);
            ixvatixInternalADAndNoticeWindows.SetADUrl(_adUrl);
            ixvatixInternalADAndNoticeWindows.SetNoticeUrl(_noticeUrl);
        }
        else
        {
            // Re-checks every second until the menu is showing; the textures and URLs stay cached
            // in fields meanwhile.
            Invoke("LoadSuccess",1);
        }
    }
    void LoadFail()
    {
    }

    bool CheckGameState()
    {
        if (GameManager.gameState == GameState.OnMenu)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
