/*
 * Shows incoming friend requests as stacked windows and sends the replies. AddFriendRequestsWindow
 * accepts a sender who is already a friend straight away and ignores a sender who already has an
 * open window. Otherwise it creates a window that keeps a reference back to this manager.
 * RemoveFriendRequestsWindow drops a window and restacks the rest. Accept and Decline send a
 * slash-separated "#FriendReply" private message with the answer, this player's network id and
 * name, and Accept also adds the friend locally.
 */
using System.Collections.Generic;
using UnityEngine;

public class FriendRequestsWindowsManager : MonoBehaviour
{
    [SerializeField] private FriendRequestsWindow friendRequestsWindow_Prefab;
    [SerializeField] private Transform friendRequestsWindowsRoot;
    /// <summary>
    /// Windows in on-screen order; the window at index i sits at y = -135 * i.
    /// </summary>
    private List<FriendRequestsWindow> friendRequestsWindowList = new List<FriendRequestsWindow>();
    /// <summary>
    /// 加入新的視窗
    /// </summary>
    public void AddFriendRequestsWindow(string id, string name)
    {
        //已經是朋友
        for (int i = 0; i < ChatHandler.Instance.GetFriendList().Count; i++)
        {
            if (ChatHandler.Instance.GetFriendList()[i].Id == id)
            {
                // A request from someone already on the friend list is answered with an acceptance
                // at once, and no window is opened.
                Accept(id, name);
                return;
            }
        }
        //重複詢問
        for (int i = 0; i < friendRequestsWindowList.Count; i++)
        {
            // Keeps at most one window per sender id; a repeated request is dropped.
            if (friendRequestsWindowList[i].newFriendID == id)
            {
                return;
            }
        }

        friendRequestsWindowList.Add(Instantiate(friendRequestsWindow_Prefab, friendRequestsWindowsRoot));
        friendRequestsWindowList[friendRequestsWindowList.Count - 1].Initialized(this, id, name);
        ResetPosition();
    }
    /// <summary>
    /// 移除視窗
    /// </summary>
    public void RemoveFriendRequestsWindow(FriendRequestsWindow _friendRequestsWindow)
    {
        // Drops the window from the list and restacks the remaining ones so no gap is left.
        friendRequestsWindowList.Remove(_friendRequestsWindow);
        ResetPosition();
    }
    private void ResetPosition()
    {
        for (int i = 0; i < friendRequestsWindowList.Count; i++)
        {
            // Stacks windows downward 135 units apart, so the third window (i = 2) sits at y =
            // -270.
            friendRequestsWindowList[i].transform.localPosition = new Vector3(0f, 135 * -i, 0f);
        }
    }
    #region 
    public void Accept(string newFriendID, string newFriendName)
    {
        ChatHandler.Instance.Client.SendPrivateMessage(newFriendID, "#FriendReply/True/" + PlayerInformation.GetPlayerNetworkID() + "/" + PlayerInformation.MyName, false);
        ChatHandler.Instance.AddFriend(newFriendID, newFriendName);
    }
    public void Decline(string newFriendID, string newFriendName)
    {
        ChatHandler.Instance.Client.SendPrivateMessage(newFriendID, "#FriendReply/False/" + PlayerInformation.GetPlayerNetworkID() + "/" + PlayerInformation.MyName, false);
    }
    #endregion
}
