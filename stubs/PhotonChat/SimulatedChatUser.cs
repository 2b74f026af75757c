// Stand-in for another player's chat (there is none here): a ChatClient connected as a user ID whose callbacks are recorded, for host/ and tests.
using System.Collections.Generic;
using UnityEngine;

namespace ExitGames.Client.Photon.Chat
{
    // One line per callback in Received; the client is serviced at the start of every frame.
    public class SimulatedChatUser : IChatClientListener
    {
        public ChatClient Client { get; private set; }

        public List<string> Received { get; private set; }

        public SimulatedChatUser(string userId)
        {
            Received = new List<string>();
            Client = new ChatClient(this);
            Client.Connect("", "", new AuthenticationValues(userId));
            Engine.FrameStart += Client.Service;
        }

        public void DebugReturn(DebugLevel level, string message)
        {
            Received.Add("DebugReturn " + message);
        }

        public void OnDisconnected()
        {
            Received.Add("OnDisconnected");
        }

        public void OnConnected()
        {
            Received.Add("OnConnected");
        }

        public void OnChatStateChange(ChatState state)
        {
            Received.Add("OnChatStateChange " + state);
        }

        public void OnGetMessages(string channelName, string[] senders, object[] messages)
        {
            for (int i = 0; i < senders.Length; i++)
                Received.Add("OnGetMessages [" + channelName + "] " + senders[i] + ": " + messages[i]);
        }

        public void OnPrivateMessage(string sender, object message, string channelName)
        {
            Received.Add("OnPrivateMessage " + sender + ": " + message);
        }

        public void OnSubscribed(string[] channels, bool[] results)
        {
            Received.Add("OnSubscribed " + string.Join(", ", channels));
        }

        public void OnUnsubscribed(string[] channels)
        {
            Received.Add("OnUnsubscribed " + string.Join(", ", channels));
        }

        public void OnStatusUpdate(string user, int status, bool gotMessage, object message)
        {
            Received.Add("OnStatusUpdate " + user + " " + status + (gotMessage ? " " + message : ""));
        }
    }
}
