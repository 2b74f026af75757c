// Stand-in for Photon Chat's ChatClient (the library is not available here): only the members the game calls, as a client of the in-process ChatServer.
using System;
using System.Collections.Generic;

namespace ExitGames.Client.Photon.Chat
{
    // Requests take effect at once; their callbacks wait for Service() on the calling thread.
    public class ChatClient
    {
        readonly IChatClientListener listener;
        readonly Queue<Action<IChatClientListener>> pending = new Queue<Action<IChatClientListener>>();
        internal string userId;
        internal readonly HashSet<string> channels = new HashSet<string>();
        internal readonly HashSet<string> friends = new HashSet<string>();
        internal int status;
        internal object statusMessage;

        public ChatState State { get; private set; }

        public ChatDisconnectCause DisconnectedCause { get; private set; }

        public ChatClient(IChatClientListener listener)
        {
            this.listener = listener;
        }

        internal bool Connected
        {
            get { return State == ChatState.ConnectedToFrontEnd; }
        }

        // Delivers the callbacks that were pending when it was called.
        public void Service()
        {
            for (int n = pending.Count; n > 0; n--)
                pending.Dequeue()(listener);
        }

        internal void Post(Action<IChatClientListener> callback)
        {
            pending.Enqueue(callback);
        }

        public bool Connect(string appId, string appVersion, AuthenticationValues authValues)
        {
            if (Connected)
                return false;
            userId = authValues != null ? authValues.userId : null;
            // The state jumps straight to ConnectedToFrontEnd and appId and appVersion are ignored
            // in this stub, unlike Photon Chat, which first connects to the name server and
            // authenticates with the app ID, and reaches ConnectedToFrontEnd only later.
            State = ChatState.ConnectedToFrontEnd;
            DisconnectedCause = ChatDisconnectCause.None;
            Post(l => l.OnChatStateChange(ChatState.ConnectedToFrontEnd));
            Post(l => l.OnConnected());
            ChatServer.Connect(this);
            return true;
        }

        public void Disconnect()
        {
            if (!Connected)
                return;
            State = ChatState.Disconnected;
            channels.Clear();
            friends.Clear();
            ChatServer.Disconnect(this);
            Post(l => l.OnChatStateChange(ChatState.Disconnected));
            Post(l => l.OnDisconnected());
        }

        public bool Subscribe(string[] channels)
        {
            if (!Connected || channels == null)
                return false;
            foreach (string channel in channels)
                this.channels.Add(channel);
            var results = new bool[channels.Length];
            for (int i = 0; i < results.Length; i++)
                results[i] = true;
            Post(l => l.OnSubscribed(channels, results));
            return true;
        }

        public bool Unsubscribe(string[] channels)
        {
            if (!Connected || channels == null)
                return false;
            foreach (string channel in channels)
                this.channels.Remove(channel);
            Post(l => l.OnUnsubscribed(channels));
            return true;
        }

        // Reaches every subscriber of the channel, the sender too.
        public bool PublishMessage(string channelName, object message, bool forwardAsWebhook = false)
        {
            if (!Connected || !channels.Contains(channelName))
                return false;
            // forwardAsWebhook is ignored in this stub, unlike Photon Chat, which sends it with
            // the message so that the server can forward the message to a webhook.
            ChatServer.Publish(this, channelName, message);
            return true;
        }

        // Reaches the target (if connected) and the sender.
        public bool SendPrivateMessage(string target, object message, bool forwardAsWebhook = false)
        {
            if (!Connected || string.IsNullOrEmpty(target))
                return false;
            ChatServer.SendPrivate(this, target, message);
            return true;
        }

        public bool SetOnlineStatus(int status)
        {
            if (!Connected)
                return false;
            this.status = status;
            ChatServer.StatusChanged(this, false);
            return true;
        }

        public bool SetOnlineStatus(int status, object message)
        {
            if (!Connected)
                return false;
            this.status = status;
            statusMessage = message;
            ChatServer.StatusChanged(this, true);
            return true;
        }

        // A friend who is online reports their status.
        public bool AddFriends(string[] friends)
        {
            if (!Connected || friends == null)
                return false;
            foreach (string friend in friends)
            {
                this.friends.Add(friend);
                ChatServer.ReportStatus(this, friend);
            }
            return true;
        }

        public bool RemoveFriends(string[] friends)
        {
            if (!Connected || friends == null)
                return false;
            foreach (string friend in friends)
                this.friends.Remove(friend);
            return true;
        }
    }
}
