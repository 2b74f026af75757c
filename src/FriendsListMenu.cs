/*
 * Builds and shows a friends list panel from ChatHandler's friend list. Opening the panel rebuilds
 * one FriendInfoUI row per friend in list order, so a friend's index in ChatHandler's list is also
 * the index of its row. RefreshFriendsStatus relies on this to update a single row with a readable
 * status. SetMyID writes this player's network id into a label, in English or Chinese depending on
 * the current localization language.
 */
using System.Collections.Generic;
using UnityEngine;

public class FriendsListMenu : MonoBehaviour
{
    [SerializeField] private GameObject uiPanel;
    [SerializeField] private FriendInfoUI friendInfoUI_Prefab;
    [SerializeField] private Transform friendListRoot;
    [SerializeField] private UIGrid uiGrid;
    [SerializeField] private UILabel myID_UILabel;
    /// <summary>
    /// Rows in the same order as ChatHandler's friend list, rebuilt from scratch on every open.
    /// </summary>
    private List<FriendInfoUI> friendInfoUIList = new List<FriendInfoUI>();
    public void OpenMenu()
    {
        uiPanel.SetActive(true);
        InitializedFriendsList();
    }
    public void CloseMenu()
    {
        uiPanel.SetActive(false);
    }
    public void SetMyID()
    {
        if(Localization.language == "English")
        {
            myID_UILabel.text = "MyId: " + PlayerInformation.GetPlayerNetworkID();
        }
        else
        {
            myID_UILabel.text = "我的ID：" + PlayerInformation.GetPlayerNetworkID();
        }
        
    }
    /// <summary>
    /// The index must be valid in both the friend list and friendInfoUIList, which holds when both
    /// have the same length, as InitializedFriendsList leaves them.
    /// </summary>
    public void RefreshFriendsStatus(int index)
    {
        string _statusMessage = GetReadableFriendStatus(ChatHandler.Instance.GetFriendList()[index].Status);
        Debug.Log(ChatHandler.Instance.GetFriendList()[index].Status + "   " + _statusMessage);
        friendInfoUIList[index].UpdateFriendInfoUI(_statusMessage);
    }
    public void InitializedFriendsList()
    {
        Debug.Log("更新好友UI列表");
        // Old rows are destroyed before new ones are made, so reopening the menu doesn't duplicate
        // entries.
        ClearFriendsInfoUIs();
        for (int i = 0; i < ChatHandler.Instance.GetFriendList().Count; i++)
        {
            friendInfoUIList.Add(Instantiate(friendInfoUI_Prefab, Vector3.zero, Quaternion.identity, friendListRoot));
            friendInfoUIList[friendInfoUIList.Count - 1].Initialized(ChatHandler.Instance.GetFriendList()[i].Name);
            RefreshFriendsStatus(i);
        }
        // Enabling the grid lets it arrange the newly created rows.
        uiGrid.enabled = true;
    }
    private void ClearFriendsInfoUIs()
    {
        // Destroys every child of the root, including any not tracked in the list, then empties
        // the list.
        for (int i = friendListRoot.childCount - 1; i >= 0; i--)
        {
            Destroy(friendListRoot.GetChild(i).gameObject);
        }
        friendInfoUIList.Clear();
    }
    private string GetReadableFriendStatus(int status)
    {
        // Maps status codes 0 to 6 to short labels. Any other code gives an empty string, so the
        // row shows no status text.
        switch (status)
        {
            case 0:
                return "Offline";
            case 1:
                return "Invisible";
            case 2:
                return "Online";
            case 3:
                return "Away";
            case 4:
                return "DND";
            case 5:
                return "LFG";
            case 6:
                return "Playing";
            default:
                return string.Empty;
        }
    }
}
