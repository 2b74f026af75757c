/*
 * Wraps one UILabel: SetText replaces its text, and SetSize scales the label's transform
 * uniformly.
 */
using UnityEngine;

public class ItemDescriptionUI : MonoBehaviour {
    [SerializeField] private UILabel uiLabel;

    public void SetText(string str)
    {
        uiLabel.text = str;
    }

    public void SetSize(float size)
    {
        uiLabel.transform.localScale = Vector3.one * size;
    }
}
