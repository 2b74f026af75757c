/*
 * Row for one friend: shows the name and a color-coded online status, and enables the party invite
 * button only for Online friends.
 */
using UnityEngine;

/// <summary>
/// 朋友資訊.
/// </summary>
public class FriendInfoUI : MonoBehaviour
{
    [SerializeField]
    UILabel name_UILabel;                               //名字
    [SerializeField]
    UILocalize onlineStatus_UILocalize;                 //狀態
    [SerializeField]
    UIButton inviteFriends_UIButton;                        //Invite朋友Join派對按鈕
    [SerializeField]
    BoxCollider inviteFriendsButton_BoxCollider;      //Invite朋友Join派對按鈕
    [SerializeField]
    UISprite inviteFriendsButton_UISprite;              //Invite朋友Join派對按鈕 貼圖

    public void Initialized(string name)
    {
        name_UILabel.text = name;
    }

	/// <summary>
	/// Update朋友狀態.
	/// </summary>
	/// <param name="status">狀態 Offline ,Online, Playing.</param>
    public void UpdateFriendInfoUI(string status)
    {
        // Offline shows gray with invites off, Online shows green with invites on, and Playing
        // shows green with invites off; any other string leaves the row as it was.
        switch (status)
        {
            case "Offline":
                // The label's text comes from this localization key, so the status word shows in
                // the current language.
                onlineStatus_UILocalize.key = "Offline";
                onlineStatus_UILocalize.GetComponent<UILabel>().color = new Color(148 / 255f, 148 / 255f, 148 / 255f);

                // Both the UIButton and its BoxCollider are switched off; NGUI finds buttons
                // through their collider, so this stops clicks as well as the button's own
                // response.
                inviteFriends_UIButton.enabled = false;
                inviteFriendsButton_BoxCollider.enabled = false;
                inviteFriends_UIButton.normalSprite = "Button_Gray_Up";

                break;

            case "Online":
                onlineStatus_UILocalize.key = "Online";
                onlineStatus_UILocalize.GetComponent<UILabel>().color = new Color(34 / 255f, 214 / 255f, 43 / 255f);

                inviteFriends_UIButton.enabled = true;
                inviteFriendsButton_BoxCollider.enabled = true;
                inviteFriends_UIButton.normalSprite = "Button_Blue_Up";

                break;

            case "Playing":
                onlineStatus_UILocalize.key = "Playing";
                onlineStatus_UILocalize.GetComponent<UILabel>().color = new Color(34 / 255f, 214 / 255f, 43 / 255f);

                inviteFriends_UIButton.enabled = false;
                inviteFriendsButton_BoxCollider.enabled = false;
                inviteFriends_UIButton.normalSprite = "Button_Gray_Up";

                break;
        }
    }

	
	/// <summary>
	/// 邀請朋友加入Party.
	/// </summary>
    public void InviteParty()
    {
        // Forwards to TeamInfosManager.MyTeamInfo_Create, passing nothing about this row's friend.
        TeamInfosManager.MyTeamInfo_Create();
    }
}
