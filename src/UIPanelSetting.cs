/*
 * Switches the attached UIPanel to an explicit sorting order of 5 on Start.
 */
using UnityEngine;

public class UIPanelSetting : MonoBehaviour
{
    void Start()
    {
        UIPanel _UIPanel = GetComponent<UIPanel>();
        _UIPanel.useSortingOrder = true;
        _UIPanel.sortingOrder = 5;
    }
}
