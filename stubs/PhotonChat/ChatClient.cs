// Stand-in for Photon Chat's ChatClient (the library is not available here): only the members the game calls.
using System;
using System.Collections.Generic;

namespace ExitGames.Client.Photon.Chat
{
    public class ChatClient
    {
        // State the in-process chat server (later work) drives; callbacks it posts run in Service().
        internal readonly IChatClientListener listener;
        internal readonly Queue<Action<IChatClientListener>> pendingCallbacks = new Queue<Action<IChatClientListener>>();
        internal bool connected;
        internal string appId;
        internal string appVersion;
        internal string userId;
        internal readonly HashSet<string> channels = new HashSet<string>();
        internal readonly HashSet<string> friends = new HashSet<string>();
        internal int status;
        internal object statusMessage;

        public ChatDisconnectCause DisconnectedCause { get; internal set; }

        public ChatClient(IChatClientListener listener)
        {
            this.listener = listener;
        }

        public bool Connect(string appId, string appVersion, AuthenticationValues authValues)
        {
            this.appId = appId;
            this.appVersion = appVersion;
            userId = authValues != null ? authValues.userId : null;
            return true;
        }

        public void Service()
        {
            while (pendingCallbacks.Count > 0)
                pendingCallbacks.Dequeue()(listener);
        }

        internal void Post(Action<IChatClientListener> callback)
        {
            pendingCallbacks.Enqueue(callback);
        }

        public void Disconnect()
        {
            connected = false;
            channels.Clear();
        }

        public bool Subscribe(string[] channels)
        {
            if (!connected || channels == null)
                return false;
            foreach (string channel in channels)
                this.channels.Add(channel);
            return true;
        }

        public bool Unsubscribe(string[] channels)
        {
            if (!connected || channels == null)
                return false;
            foreach (string channel in channels)
                this.channels.Remove(channel);
            return true;
        }

        // Delivery is the chat server's part (later work): nothing is sent yet.
        public bool PublishMessage(string channelName, object message, bool forwardAsWebhook = false)
        {
            return connected && channels.Contains(channelName);
        }

        public bool SendPrivateMessage(string target, object message, bool forwardAsWebhook = false)
        {
            return connected && !string.IsNullOrEmpty(target);
        }

        public bool SetOnlineStatus(int status)
        {
            return SetOnlineStatus(status, null);
        }

        public bool SetOnlineStatus(int status, object message)
        {
            if (!connected)
                return false;
            this.status = status;
            statusMessage = message;
            return true;
        }

        public bool AddFriends(string[] friends)
        {
            if (!connected || friends == null)
                return false;
            foreach (string friend in friends)
                this.friends.Add(friend);
            return true;
        }

        public bool RemoveFriends(string[] friends)
        {
            if (!connected || friends == null)
                return false;
            foreach (string friend in friends)
                this.friends.Remove(friend);
            return true;
        }
    }
}
