/*
 * One incoming friend request. Initialized stores the manager, ID and name, and Accept or Decline
 * reports the choice to the manager, unregisters this window and destroys it.
 */
using UnityEngine;

public class FriendRequestsWindow : MonoBehaviour
{
    FriendRequestsWindowsManager friendRequestsWindowsManager;

    public string newFriendID;
    public string newFriendName;

    [SerializeField]
    UILabel name_UILabel;

    //======================

    public void Initialized(FriendRequestsWindowsManager _friendRequestsWindowsManager, string _newFriendID, string _newFriendName)
    {
        friendRequestsWindowsManager = _friendRequestsWindowsManager;

        newFriendID = _newFriendID;
        newFriendName = _newFriendName;

        name_UILabel.text = newFriendName;
    }

    public void Accept()
    {
        friendRequestsWindowsManager.Accept(newFriendID, newFriendName);
        // Unregistered from the manager before Destroy, so the manager keeps no reference to a
        // destroyed window.
        friendRequestsWindowsManager.RemoveFriendRequestsWindow(this);

        Destroy(gameObject);
    }

    public void Decline()
    {
        friendRequestsWindowsManager.Decline(newFriendID, newFriendName);
        friendRequestsWindowsManager.RemoveFriendRequestsWindow(this);

        Destroy(gameObject);
    }
}
