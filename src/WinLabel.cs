/*
 * Spells out a localized win message on a UILabel piece by piece. Active picks the pieces by
 * Localization.language, clears the label and starts WinAnimation, which waits 1 s and then
 * appends one piece every 0.5 s, playing the sound for each.
 */
using UnityEngine;
using System.Collections;

public class WinLabel : MonoBehaviour {
    [SerializeField]
    private UILabel win_UILabel;
    [SerializeField]
    private string[] text;
    [SerializeField]
    private AudioClip sound;

    public void Active()
    {
        // Other languages keep the text array set in the inspector.
        switch (Localization.language)
        {
            case "简体中文":
                text = new string[] { "幸", "存", "成", "功" };
                break;
            case "English":
                text = new string[] { "  W", " I", " N" };
                break;
        }
        win_UILabel.text = string.Empty;
        // Calling Active again while the animation runs starts a second coroutine appending to the
        // same label.
        StartCoroutine("WinAnimation");
    }

    /// <summary>
    /// Only clears the label, so a running animation keeps appending. Unity also calls a method
    /// named Reset in the editor when the component is added or reset.
    /// </summary>
    public void Reset()
    {
        win_UILabel.text = string.Empty;
    }
	
	private IEnumerator WinAnimation()
    {
        yield return new WaitForSeconds(1);
        for (int i = 0; i < text.Length; i++)
        {
            win_UILabel.text += text[i];
            PlaySound();
            yield return new WaitForSeconds(0.5f);
        }        
    }

    private void PlaySound()
    {
        // Plays at the world origin rather than at the label.
        AudioSource.PlayClipAtPoint(sound, Vector3.zero);
    }
}
