/*
 * Matches players into teams through chat messages. A player without a team waits 10 seconds and
 * then creates one. A leader whose team isn't full announces "#Party_NeedPlayer" on the room
 * channel every 5 seconds. A player who hears it asks privately to join and pushes its own team
 * creation back 10 seconds. The leader accepts while there is room, adds the player and replies
 * with the team ID and channel; the reply makes the requester join that channel and drop its
 * pending team creation.
 */
using UnityEngine;

public class GameTeamMatchSystem : MonoBehaviour {
	public Human myHuman;

	void Start(){
		if(PlayerInformation.MyTeamID != string.Empty){
			ChatHandler.Instance.JoinTeamChannel(PlayerInformation.MyTeamChannel);
			InvokeRepeating("PartyNeedPlayer", 0, 5);
		}else{
			Invoke("CreateNewTeam", 10f);
		}
	}
	//重设CreateNewTeam方法的调用时间为10秒后
	public void ResetGetLastMessageTime(){
		CancelInvoke("CreateNewTeam");
		Invoke("CreateNewTeam", 10f);
	}
	//创建一个新队伍
	private void CreateNewTeam(){
		Debug.Log("创建新队伍");
		TeamInfosManager.MyTeamInfo_Create();
		ChatHandler.Instance.JoinTeamChannel(PlayerInformation.MyTeamChannel);
		myHuman.FindMyTeam(PlayerInformation.MyTeamID);
		InvokeRepeating("PartyNeedPlayer", 0, 5);
	}
	//发送队伍需要玩家信息
	private void PartyNeedPlayer(){
		// Checked on every tick, so players who aren't leaders or whose team is full send nothing
		// even though the repeat keeps running.
		if(TeamInfosManager.IsLeader() && !TeamInfosManager.TeamIsFull()){
            Debug.Log("发送队伍需要玩家信息");
			ChatHandler.Instance.Client.PublishMessage(
				ChatHandler.Instance.RoomChannelName,
                "#Party_NeedPlayer/" + PlayerInformation.GetPlayerNetworkID(),
				false
			);
		}
	}
	//玩家收到组队玩家需要玩家信息
	public void GetPartyNeedPlayerMessage(string teamLeaderID){
		ChatHandler.Instance.Client.SendPrivateMessage(
			teamLeaderID,
			"#JoinParty_Request/" + PlayerInformation.GetPlayerNetworkID(),
            false
		);
        ResetGetLastMessageTime();
    }
	//接受加入请求的玩家同意加入组队
	public void GetJoinPartyRequestMessage(string playerID){
		if(!TeamInfosManager.TeamIsFull()){
			Debug.Log("允许玩家" + playerID + "加入队伍");
			ChatHandler.Instance.Client.SendPrivateMessage(
				playerID,
				"#JoinParty_Reply/" + PlayerInformation.MyTeamID + "/" + PlayerInformation.MyTeamChannel,
                false
			);
			// Recorded only after the reply is sent, and only while TeamIsFull returns false.
			TeamInfosManager.MyTeamInfo_AddPlayer(playerID);
		}
	}
	//申请加入队伍的玩家收到回复信息之后的表现
	public void GetJoinPartyReplyMessage(string teamID, string channel){
		Debug.Log("已加入到队伍:" + teamID);
		PlayerInformation.MyTeamID = teamID;
		PlayerInformation.MyTeamChannel = channel;
		ChatHandler.Instance.JoinTeamChannel(PlayerInformation.MyTeamChannel);
		CancelInvoke("CreateNewTeam");
		myHuman.FindMyTeam(PlayerInformation.MyTeamID);
	}

	//玩家退出队伍
	public void LeaveParty(string playerID, string teamID){
		// Removal only happens in the waiting room, only for the local player's own team, and by its leader.
		if(GameManager.gameState == GameState.OnWaittingRoom){
			if(teamID != string.Empty && teamID == PlayerInformation.MyTeamID){
				if(TeamInfosManager.IsLeader()){
					TeamInfosManager.MyTeamInfo_RemovePlayer(playerID);
				}
			}
		}
	}
}
