/*
 * Shows or hides a friend-request panel and passes requests to the chat handler, at most one per
 * three seconds. It turns the handler's integer result code into a message shown in the message
 * window.
 */
using UnityEngine;


public class AddFriendMenu : MonoBehaviour {

	[SerializeField]
	MessageWindow		messageWindow;

	/// <summary>
	/// Starts at zero, so any request in the first three seconds of play is refused as too
	/// frequent.
	/// </summary>
	float lastFriendRequestsTime;		//上次请求加好友的时间


	//打开菜单
	public void OpenMenu(){
		gameObject.SetActive(true);
	}
	//关闭菜单
	public void CloseMenu(){
		gameObject.SetActive(false);
	}


	//请求添加好友
	public void FriendRequests(string id) {
		//3秒才能请求添加一次好友，防止瞎玩
		if (Time.time - lastFriendRequestsTime >= 3) {
			// Set before the request is sent, so an empty or failed request also starts a new
			// three-second wait.
			lastFriendRequestsTime = Time.time;//刷新时间
			// Codes 0 to 3 each show a message; any other code shows nothing.
			switch (ChatHandler.Instance.FriendRequests(id)) {
			case 0:
				Debug.Log ("ID不能为空");
				messageWindow.ShowMessage("ID不能为空");
				break;
			case 1:
				Debug.Log ("该ID已经是你的好友了");
				messageWindow.ShowMessage("该ID已经是你的好友了");
				break;
			case 2:
				Debug.Log ("发送申请成功");
				messageWindow.ShowMessage("已发送好友申请，请等待对方回复");
				break;
			case 3:
				Debug.Log ("发送申请失败");
				messageWindow.ShowMessage("对方不在线或ID不存在");
				break;
			}
		}
		else{
            {
				Debug.Log ("请勿频繁操作");
				messageWindow.ShowMessage ("请勿频繁操作");
			}
		}
	}
}
