/*
 * Shows the ad and notice images with their links: the ad panel first, then the notice panel, then
 * the window destroys itself.
 */
using UnityEngine;

public class IxvatixInternalADAndNoticeWindows : MonoBehaviour {
    [SerializeField]
    private UITexture adTexture;//贴个广告
    [SerializeField]
    private UITexture noticeTexture;//贴个公告
    [SerializeField]
    private GameObject adWindows;
    [SerializeField]
    private GameObject noticeWindows;
    private string adUrl;
    private string noticeUrl;
    /// <summary>
    /// 0 while the ad panel is showing; 1 after the first close.
    /// </summary>
    private int step;
    public void SetADTexture(Texture2D texture2D)
    {
        adTexture.mainTexture = texture2D;
    }
    public void SetMessageTexture(Texture2D texture2D)
    {
        noticeTexture.mainTexture = texture2D;
    }
    public void SetADUrl(string url)
    {
        adUrl = url;
    }
    public void SetNoticeUrl(string url)
    {
        noticeUrl = url;
    }
    public void CloseWindows()
    {
        // The first close swaps the ad panel for the notice panel; the second destroys the whole
        // window.
        if (step == 0)
        {
            step++;
            adWindows.SetActive(false);
            noticeWindows.SetActive(true);
        }
        else
        {
            Destroy(gameObject);
        }
    }
    public void OpenADUrl()
    {
        // Opens the link stored by SetADUrl.
        Application.OpenURL(adUrl);
    }
    public void OpenNoticeUrl()
    {
        Application.OpenURL(noticeUrl);
    }
}
