/*
 * Wraps a Photon Chat client in a singleton that persists across scenes. Awake creates the client,
 * Update pumps it every frame, and the IChatClientListener callbacks feed connection state,
 * channel and private messages, and friend status back into this object. Control messages are text
 * that starts with a '#' tag followed by '/'-separated fields, and the callbacks route them by
 * GameManager.gameState to the friend-request windows, the message window or the team-match
 * system. Other messages go into a log queue that keeps the ten newest lines. The friend list is
 * held in memory, mirrored to PlayerPrefs under 'FriendList' as escaped id/name pairs, and
 * reloaded on each connect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ExitGames.Client.Photon.Chat;
using ExitGames.Client.Photon;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class ChatHandler : MonoBehaviour, IChatClientListener
{
	//单例模式
	private static ChatHandler m_Instance = null;

	//ID用以区分是哪款游戏的聊天服务器（Chat服务器是独立分配的）
	public string ChatAppId;
	public string ChatUsername;


	//聊天Chat客户端
	ChatClient m_ChatClient;
	public ChatClient Client { get { return m_ChatClient; } }
	//是否已连接
	bool m_Connected = false;


	//房间聊天频道名
	private string m_RoomChannelName;
	/// <summary>
	/// Null while no room channel is subscribed; GetReadableChannelName compares incoming channel
	/// names against this and the team name.
	/// </summary>
	public string RoomChannelName { get { return m_RoomChannelName; } }
	//队伍聊天频道名
	private string m_TeamChannelName;
	public string TeamChannelName { get { return m_TeamChannelName; } }
	//是否已订阅房间频道
	bool m_SubscribedToRoom;
	//是否已订阅团队频道
	bool m_SubscribedToTeam;
	//所有信息
	Queue<string> m_Messages = new Queue<string>();
	//获取所有信息
	public Queue<string> GetMessages() { return m_Messages; }

	/// <summary>
	/// Ids are kept unique by AddFriend, and OnStatusUpdate updates entries in place by index,
	/// which is the index passed to friendsListMenu.RefreshFriendsStatus.
	/// </summary>
	private List<ChatFriend> m_FriendList = new List<ChatFriend>();

	//已发出好友申请的玩家ID
	private HashSet<string> m_PendingFriendRequests = new HashSet<string>();

    /// <summary>
    /// Set by OnPrivateMessage for each private message that is not consumed by a tag handler, own
    /// messages included.
    /// </summary>
    private string m_LastPrivateMessageSender = string.Empty;
	

	/// <summary>
	/// These UI references are overwritten with FindObjectOfType in Awake and OnLevelWasLoaded, so
	/// they are null in scenes that lack the component, and each use checks them first.
	/// </summary>
	[SerializeField] private FriendsListMenu friendsListMenu;
	[SerializeField] private FriendRequestsWindowsManager friendRequestsWindowsManager;
	[SerializeField] private MessageWindow messageWindow;
	[SerializeField] private GameTeamMatchSystem gameTeamMatchSystem;
	//聊天系统实例
	public static ChatHandler Instance
	{
		get
		{
			// AddComponent runs Awake on the new component straight away, which builds the
			// ChatClient, sets m_Instance and marks the object DontDestroyOnLoad.
			if(m_Instance == null)
			{
				//场景没有玩家管理系统的预制体时新建
				GameObject newData = new GameObject("Chat");
				m_Instance = newData.AddComponent<ChatHandler>();
			}
			return m_Instance;
		}
	}

	void Awake()
	{
        // A duplicate removes itself before it builds a client, so only the first instance ever
        // talks to the chat server.
        if (m_Instance != null && m_Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        // Connect, Subscribe and the other client calls need this to have run, so they are not
        // usable before Awake.
        m_ChatClient = new ChatClient(this);
        m_Instance = this;
		DontDestroyOnLoad(gameObject);


		//允许程序后台待机
		Application.runInBackground = true;


		// Looked up in the current scene; OnLevelWasLoaded repeats the lookup after each load
		// because this object outlives its scene.
		friendsListMenu = FindObjectOfType<FriendsListMenu>();
		friendRequestsWindowsManager = FindObjectOfType<FriendRequestsWindowsManager>();
		messageWindow = FindObjectOfType<MessageWindow>();
		gameTeamMatchSystem = FindObjectOfType<GameTeamMatchSystem>();
	}
	void Update()
	{
		if (m_ChatClient == null)
		{
			return;
		}
		// Service dispatches incoming traffic and invokes the listener callbacks in this class;
		// without it no messages or connection events arrive.
		m_ChatClient.Service();
	}

	/// <summary>
	/// Null-guarded status change without a status message, used for the Online/Playing switch that
	/// follows the game state.
	/// </summary>
	public void SetMyOnlineStatus(int chatUserStatus)
	{
		if (m_ChatClient != null)
		{
			m_ChatClient.SetOnlineStatus(chatUserStatus);
		}

	}
	//开始连接
	public void Connect()
	{
		// Authenticates with the player's network id as the chat user id, which is why sender
		// names in the callbacks are compared against PlayerInformation.GetPlayerNetworkID();
		// "1.0" is passed as the app version.
		m_ChatClient.Connect(ChatAppId, "1.0", new AuthenticationValues(PlayerInformation.GetPlayerNetworkID()));
	}
	//加入房间频道
	public void JoinRoomChannel(string channelName)
	{
		//订阅标志
		if (!m_SubscribedToRoom)
		{
			Debug.Log("已订阅房间频道：" + channelName);
			// Only one room channel can be subscribed at a time: while the flag is set, calls with
			// any other name are ignored until LeaveRoomChannels clears it.
			m_SubscribedToRoom = true;

			//重复变化
			m_RoomChannelName = channelName;
			m_ChatClient.Subscribe(new string[] { m_RoomChannelName });
		}
	}

	//离开房间房间频道
	public void LeaveRoomChannels()
	{
		//取消订阅标志
		if (m_SubscribedToRoom)
		{
			Debug.Log("已取消订阅房间频道：" + m_RoomChannelName);
			m_SubscribedToRoom = false;


			//退出聊天
			m_ChatClient.Unsubscribe(new string[] { m_RoomChannelName });
			// Cleared so that GetReadableChannelName no longer labels the old channel as Room.
			m_RoomChannelName = null;
		}
	}
	//加入队伍频道
	public void JoinTeamChannel(string channelName)
	{
		//订阅标志
		if (!m_SubscribedToTeam)
		{
			Debug.Log("已订阅团队频道：" + channelName);
			// As with the room channel, a second join is ignored until LeaveTeamChannels resets
			// the flag.
			m_SubscribedToTeam = true;

			//重复变化
			m_TeamChannelName = channelName;
			m_ChatClient.Subscribe(new string[] { m_TeamChannelName });
		}
	}
	//离开队伍队伍频道
	public void LeaveTeamChannels()
	{
		//取消订阅标志
		if (m_SubscribedToTeam)
		{
			Debug.Log("已取消队伍房间频道：" + m_TeamChannelName);
			m_SubscribedToTeam = false;


			//退出聊天
			m_ChatClient.Unsubscribe(new string[] { m_TeamChannelName });
			// Cleared so that GetReadableChannelName no longer labels the old channel as Team.
			m_TeamChannelName = null;
		}
	}
	//更改聊天状态
	public void SetOnlineStatus(int status, string message)
	{
		// Unlike SetMyOnlineStatus, this sends a status message and has no null check, so it needs
		// Awake to have run.
		m_ChatClient.SetOnlineStatus(status, message);
	}

	//是否已连接成功
	public bool IsConnected()
	{
		return m_Connected;
	}
	public void SendText(string text, string channel, bool isPrivateMessage)
	{
		// Only the exact empty string is skipped; null or whitespace-only text is still passed to
		// the client.
		if (text == string.Empty)
		{
			return;
		}

		// For private messages, the channel argument is the target user id.
		if (isPrivateMessage)
		{
			m_ChatClient.SendPrivateMessage(channel, text);
		}
		else
		{
			m_ChatClient.PublishMessage(channel, text);
		}

	}

	//返回易读的频道名
	public string GetReadableChannelName(string channel)
	{
		// Team is checked before Room, so a name equal to both reads as Team; any other channel,
		// including "global", reads as Global.
		if (channel == TeamChannelName)
		{
			return "Team";
		}
		else if (channel == RoomChannelName)
		{
			return "Room";
		}
		else
		{
			return "Global";
		}
	}

    public string GetLastPrivateMessageSender()
    {
        return m_LastPrivateMessageSender;
    }

    private void LoadFriendList()
    {
		Debug.Log("加载好友列表");
		// The stored format is URI-escaped id/name pairs joined by ';'. Example: id u1 named Tom
		// and id u2 named A/B are stored as "u1/Tom;u2/A%2FB", so a '/' inside a name cannot break
		// the split.
		string stringList = PlayerPrefs.GetString("FriendList", string.Empty);
		Debug.Log("好友列表：" + stringList);
        // The list is cleared first because AddFriend rejects ids that are already listed.
        m_FriendList.Clear();

        string[] friendInfo = stringList.Split(';');
        for (int i = 0; i < friendInfo.Length; i++)
        {
            // An empty store splits into one empty string, which this check skips.
            if (friendInfo[i]!=string.Empty)
            {
				string[] idAndName = friendInfo[i].Split('/');
				// AddFriend re-registers each id with the server and rewrites PlayerPrefs after
				// each entry, so the stored string is rebuilt while it is being read.
				AddFriend(Uri.UnescapeDataString(idAndName[0]), Uri.UnescapeDataString(idAndName[1]));
			}
        }

    }

	//好友请求
	public int FriendRequests(string friendId)
	{
		// Result codes: 0 means an empty id, 1 means already a friend, 2 means the request was
		// sent and recorded as pending, and 3 means the client refused to send it.
		if (string.IsNullOrEmpty(friendId))
		{
			return 0;
		}


		if (m_FriendList.Find(item => item.Id == friendId) != null)
		{
			return 1;
		}
		// The request text is "#FriendRequests/<own id>/<own name>"; the receiver's
		// OnPrivateMessage splits it on '/' and passes fields 1 and 2 to its request window.
		if (m_ChatClient.SendPrivateMessage(friendId, "#FriendRequests" + "/" + PlayerInformation.GetPlayerNetworkID() + "/" + PlayerInformation.MyName))
		{
			// OnPrivateMessage accepts a "#FriendReply" only from a sender it can remove from this
			// set, so a reply without a pending request is ignored.
			m_PendingFriendRequests.Add(friendId);
			return 2;
		}
		else
		{
			return 3;
		}
	}

	/// <summary>
	/// 添加好友 根据输入框的好友ID添加好友
	/// </summary>
	/// <param name="friendId"></param>
	/// <param name="friendName"></param>
	public void AddFriend(string friendId, string friendName)
	{

		if (string.IsNullOrEmpty(friendId))
		{
			Debug.Log("排除空ID");
			return;
		}

		if (m_FriendList.Find(item => item.Id == friendId) != null)
		{
			Debug.Log("排除该ID已经是好友了");
			return;
		}

		m_ChatClient.AddFriends(new string[] { friendId }); // 向服务器告诉他加了个好友，以便于获取好友信息

		// New friends start as Offline with an empty message until OnStatusUpdate reports on them.
		m_FriendList.Add(new ChatFriend() { Id = friendId, Name = friendName, Status = ChatUserStatus.Offline, StatusMessage = string.Empty });
		
		// The whole list is reserialized on every addition.
		PlayerPrefs.SetString("FriendList", GetFriendListToString());

		if (friendsListMenu)
		{
			friendsListMenu.InitializedFriendsList();
		}

	}
	
	
	/// <summary>
	/// 删除好友 根据输入框的好友ID删除好友
	/// </summary>
	/// <param name="friendId"></param>
	public void RemoveFriend(string friendId)
	{
		// Removes every entry with this id and rewrites the stored list; an unknown id leaves the
		// list unchanged but is still sent to the server.
		m_ChatClient.RemoveFriends(new string[] { friendId });
		m_FriendList.RemoveAll(item => item.Id == friendId);
		PlayerPrefs.SetString("FriendList", GetFriendListToString());

		if (friendsListMenu)
		{
			friendsListMenu.InitializedFriendsList();
		}
	}

	/// <summary>
	/// 好友列表
	/// </summary>
	/// <returns></returns>
	public List<ChatFriend> GetFriendList()
	{
		// Returns the live list rather than a copy, so callers see status updates and any change
		// they make affects this handler.
		return m_FriendList;
	}

	string GetFriendListToString()
	{
		string stringList = string.Empty;

		for (int i = 0; i < m_FriendList.Count; i++)
		{
			// Escaping keeps '/' and ';' out of the fields, and the separator goes only between
			// entries, so one friend gives "id/name" with no trailing ';'.
			stringList += Uri.EscapeDataString(m_FriendList[i].Id) + "/" + Uri.EscapeDataString(m_FriendList[i].Name);
			
			if (i != m_FriendList.Count - 1)
			{
				stringList += ";";
			}
		}

		return stringList;
	}
	//离开服务器
	public void OnApplicationQuit()
	{
		if (m_ChatClient != null)
		{
			m_ChatClient.Disconnect();
		}
	}

	//与聊天服务器失去连接回调
	public void OnDisconnected()
	{
		Debug.Log("与Chat服务器断开: " + m_ChatClient.DisconnectedCause);
		m_Connected = false;
		// Reconnects straight away after any disconnect, whatever the cause.
		Connect();
	}
	//与聊天服务器连接回调
	public void OnConnected()
	{
		Debug.Log("已连接到Chat服务器");
		m_Connected = true;

		//在线状态订阅
		m_ChatClient.Subscribe(new string[] { "global" });
		// Online is set first; the game-state check below may then override it with Playing.
		m_ChatClient.SetOnlineStatus(ChatUserStatus.Online); // 可见状态


		// Loading after the connection lets AddFriend register each stored id with the server, so
		// OnStatusUpdate receives updates for those friends.
		LoadFriendList(); // 载入好友列表


		// In any state other than menu, waiting room or big world, the Online status set above
		// stays.
		if (GameManager.gameState == GameState.OnMenu)
		{
			SetMyOnlineStatus(ChatUserStatus.Online);
		}
		else if (GameManager.gameState == GameState.OnWaittingRoom || GameManager.gameState == GameState.OnBigWorld)
		{
			SetMyOnlineStatus(ChatUserStatus.Playing);
		}
		

	}
	//聊天服务状态回调
	public void OnChatStateChange(ChatState state)
	{
	}
	//聊天消息返回(悄悄话和频道发言都在这里)
	public void OnGetMessages(string channelName, string[] senders, object[] messages)
	{
		//key 发送人；Values 消息
		for (int i = 0; i < senders.Length; i++)
		{
			// Every channel message is logged as "[Room] sender: text" before the tag checks run,
			// so tagged control messages also show up in the log.
			string chatMessage = "[" + GetReadableChannelName(channelName) + "] " + senders[i] + ": " + messages[i];
			AddMessage(chatMessage);



			// Own messages are skipped. A "#Party_NeedPlayer/<data>" broadcast is handled only in
			// the waiting room, and field 1 is passed to the match system.
			if (senders[i] != PlayerInformation.GetPlayerNetworkID() && GameManager.gameState == GameState.OnWaittingRoom &&
				 messages[i].ToString().Contains("#Party_NeedPlayer"))
			{
				// Ignored once this player has a team id.
				if (gameTeamMatchSystem && PlayerInformation.MyTeamID == string.Empty)
				{
					Debug.Log("收到队伍缺人信息，发送人：" + senders[i] + " ，信息为：" + messages[i].ToString());
					string[] messageType = messages[i].ToString().Split('/');

					if (messageType.Length > 1)
						gameTeamMatchSystem.GetPartyNeedPlayerMessage(messageType[1]);
				}
			}
			else if (senders[i] != PlayerInformation.GetPlayerNetworkID() && GameManager.gameState == GameState.OnWaittingRoom &&
				 channelName == PlayerInformation.MyTeamChannel && messages[i].ToString().StartsWith("#SyncTeamPlayerList/"))
			{
				// The payload is everything after the prefix, so it may itself contain '/'; it is
				// accepted only on this player's team channel.
				TeamInfosManager.MyTeamInfo_SyncTeamPlayerList(messages[i].ToString().Substring("#SyncTeamPlayerList/".Length));
			}

			Debug.Log("收到公频[" + channelName + "]信息，发送人：" + senders[i] + " ，信息为：" + messages[i].ToString());
		}
	}
	//聊天自己发言自己也会有回调！
	public void OnPrivateMessage(string sender, object message, string channelName)
	{

		// Own echoed messages skip the tag handling and fall through to the log. Each recognised
		// tag returns early so that it never appears as chat text, even when its UI target is
		// missing.
		if (sender != PlayerInformation.GetPlayerNetworkID())
		{
            // Friend tags are recognised only on the menu; in the waiting room and other states,
            // such messages fall through and are logged as plain private text.
            if (GameManager.gameState == GameState.OnMenu)
			{
				if (message.ToString().Contains("#FriendRequests"))
				{
					if (friendRequestsWindowsManager)
					{
						Debug.Log("收到好友申请信息，发送人：" + sender + " ，信息为：" + message.ToString());
						string[] messageType = message.ToString().Split('/');
						// Matches the format sent by FriendRequests: field 1 is the requester's id
						// and field 2 is the name.
						if (messageType.Length > 2)
							friendRequestsWindowsManager.AddFriendRequestsWindow(messageType[1], messageType[2]);
					}

					return;
				}

				if (message.ToString().Contains("#FriendReply"))
				{
					if (messageWindow)
					{
						Debug.Log("收到好友申请回复信息，发送人：" + sender + " ，信息为：" + message.ToString());
						string[] messageType = message.ToString().Split('/');

						// Accepted only if field 1 is "True", field 2 names the sender itself, and
						// the sender was pending. Remove runs last, so a "False" reply leaves the
						// request pending. Example: "#FriendReply/True/u7/Tom" from u7, after a
						// request to u7, adds u7 as Tom, and a second identical reply is ignored.
						if (messageType.Length > 3 && messageType[1] == "True" && messageType[2] == sender && m_PendingFriendRequests.Remove(sender))
						{
                            // The English text is shown only when the language is exactly
                            // "English"; any other language gets the Chinese text.
                            if (Localization.language == "English")
                            {
								messageWindow.ShowMessage(messageType[2] + " has become your friends");
							}
							else
							{
								messageWindow.ShowMessage(messageType[2] + "已成为你的好友");
							}
							
							AddFriend(messageType[2], messageType[3]);
						}
					}


					return;
				}
				
			}

			if (GameManager.gameState == GameState.OnWaittingRoom)
			{
				// A "#JoinParty_Request/<data>" message passes field 1 to the match system.
				if (message.ToString().Contains("#JoinParty_Request"))
				{
					if (gameTeamMatchSystem)
					{
						Debug.Log("收到加入队伍请求信息，发送人：" + sender + " ，信息为：" + message.ToString());
						string[] messageType = message.ToString().Split('/');
						if (messageType.Length > 1)
							gameTeamMatchSystem.GetJoinPartyRequestMessage(messageType[1]);
					}

					return;
				}


				if (message.ToString().Contains("#JoinParty_Reply"))
				{
					// Join replies are ignored once this player has a team id; otherwise fields 1
					// and 2 are passed to the match system.
					if (gameTeamMatchSystem && PlayerInformation.MyTeamID == string.Empty)
					{
						Debug.Log("收到允许加入队伍信息，发送人：" + sender + " ，信息为：" + message.ToString());
						string[] messageType = message.ToString().Split('/');

						if (messageType.Length > 2)
							gameTeamMatchSystem.GetJoinPartyReplyMessage(messageType[1], messageType[2]);
					}

					return;
				}
				
			}


		}


		Debug.Log("收到私有信息，发送人：" + sender + " ，信息为：" + message.ToString());
		// Recorded after the tag checks, so this holds the last sender whose message reached the
		// chat log.
		m_LastPrivateMessageSender = sender;
		AddMessage("[Private] " + sender + ": " + message);
	}


	void AddMessage(string message)
	{
		// Keeps the ten newest lines: once the count passes 10, the oldest lines are dropped.
		m_Messages.Enqueue(message);
		while (m_Messages.Count > 10)
		{
			m_Messages.Dequeue();
		}
	}
	//订阅回调
	public void OnSubscribed(string[] channels, bool[] results)
	{
	}
	//取消订阅回调
	public void OnUnsubscribed(string[] channels)
	{
	}

	//在线状态订阅回调 Chat服务器查询 + 更新
	public void OnStatusUpdate(string user, int status, bool gotMessage, object message)
	{
		// Every entry whose id matches gets the new status, and the menu is refreshed by list
		// index.
		for (int i = 0; i < m_FriendList.Count; i++)
		{
			if (user == m_FriendList[i].Id)
			{
				m_FriendList[i].Status = status;
				// When no message comes with the update, the stored message is cleared rather than
				// kept.
				if (gotMessage && message != null)
				{
					m_FriendList[i].StatusMessage = message.ToString();
				}
				else
				{
					m_FriendList[i].StatusMessage = string.Empty;
				}
				if (friendsListMenu)
				{
					friendsListMenu.RefreshFriendsStatus(i);
				}
			}
		}

		
	}

	public void DebugReturn(DebugLevel level, string message)
	{

	}

	/// <summary>
	/// Unity calls this after a scene loads; the references are looked up again and the online
	/// status is reset from the new game state.
	/// </summary>
	private void OnLevelWasLoaded(int level)
	{
		friendsListMenu = FindObjectOfType<FriendsListMenu>();
		friendRequestsWindowsManager = FindObjectOfType<FriendRequestsWindowsManager>();
		messageWindow = FindObjectOfType<MessageWindow>();
		gameTeamMatchSystem = FindObjectOfType<GameTeamMatchSystem>();

		if (GameManager.gameState == GameState.OnMenu)
		{
			SetMyOnlineStatus(ChatUserStatus.Online);
		}
		else if (GameManager.gameState == GameState.OnWaittingRoom || GameManager.gameState == GameState.OnBigWorld)
		{
			SetMyOnlineStatus(ChatUserStatus.Playing);
		}
		
	}
}

public class ChatFriend
{
	public string Id;
	public string Name;
	/// <summary>
	/// Holds a ChatUserStatus constant such as Online, Offline or Playing.
	/// </summary>
	public int Status;
	public string StatusMessage;
}
