using UnityEngine;
using Xunit;

// Chat and network callbacks of the menus and the waiting room, called in-process as the servers call them (J6, J8).
public class ChatNetworkTests
{
    // Another player's text that only mentions a keyword is read without throwing in the chat callback.
    [Fact]
    public void MessagesThatMentionAKeywordWithoutItsPartsDoNotThrow()
    {
        var off = new GameObject("Off");
        off.SetActive(false);
        var chat = SceneKit.Make<ChatHandler>("Chat", off.transform)
            .Set("gameTeamMatchSystem", SceneKit.Make<GameTeamMatchSystem>("Match", off.transform))
            .Set("friendRequestsWindowsManager", SceneKit.Make<FriendRequestsWindowsManager>("Requests", off.transform))
            .Set("messageWindow", SceneKit.Make<MessageWindow>("Message", off.transform));
        GameState state = GameManager.gameState;
        PlayerInformation.MyTeamID = string.Empty;
        GameManager.gameState = GameState.OnMenu;
        chat.OnPrivateMessage("bob", "how do #FriendRequests work?", "bob:me");
        chat.OnPrivateMessage("bob", "did you get my #FriendReply?", "bob:me");
        GameManager.gameState = GameState.OnWaittingRoom;
        chat.OnGetMessages("room", new[] { "bob" }, new object[] { "who sent #Party_NeedPlayer?" });
        chat.OnPrivateMessage("bob", "#JoinParty_Request sent", "bob:me");
        chat.OnPrivateMessage("bob", "#JoinParty_Reply soon", "bob:me");
        GameManager.gameState = state;
    }
}
