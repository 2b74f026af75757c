// Stand-in for the Photon Chat server (not available here): routes channel messages, private messages and friends' status between the ChatClients of this process.
using System.Collections.Generic;
using System.Linq;

namespace ExitGames.Client.Photon.Chat
{
    static class ChatServer
    {
        static readonly List<ChatClient> clients = new List<ChatClient>();

        // A user comes online with status Online; their friends hear of it.
        internal static void Connect(ChatClient client)
        {
            client.status = ChatUserStatus.Online;
            client.statusMessage = null;
            clients.Add(client);
            StatusChanged(client, false);
        }

        internal static void Disconnect(ChatClient client)
        {
            clients.Remove(client);
            if (Online(client.userId) == null)
                Notify(client.userId, ChatUserStatus.Offline, false, null);
        }

        static ChatClient Online(string userId)
        {
            return clients.FirstOrDefault(c => c.userId == userId);
        }

        internal static void Publish(ChatClient sender, string channel, object message)
        {
            foreach (ChatClient c in clients.Where(c => c.channels.Contains(channel)))
                c.Post(l => l.OnGetMessages(channel, new[] { sender.userId }, new[] { message }));
        }

        internal static void SendPrivate(ChatClient sender, string target, object message)
        {
            string channel = sender.userId + ":" + target;
            foreach (ChatClient c in clients.Where(c => c.userId == target || c == sender))
                c.Post(l => l.OnPrivateMessage(sender.userId, message, channel));
        }

        internal static void StatusChanged(ChatClient client, bool gotMessage)
        {
            Notify(client.userId, client.status, gotMessage, client.statusMessage);
        }

        static void Notify(string user, int status, bool gotMessage, object message)
        {
            foreach (ChatClient c in clients.Where(c => c.friends.Contains(user)))
                c.Post(l => l.OnStatusUpdate(user, status, gotMessage, message));
        }

        internal static void ReportStatus(ChatClient client, string friend)
        {
            ChatClient online = Online(friend);
            if (online != null)
                client.Post(l => l.OnStatusUpdate(friend, online.status, online.statusMessage != null, online.statusMessage));
        }
    }
}
