/*
 * Hands out sequential object IDs and team IDs from the master client's counters. Other clients
 * ask by RPC and get the pair back through RequestCompleted, which invokes the callback saved by
 * RequestID.
 */
using System.Collections.Generic;
using UnityEngine;
using Photon;

public class IDManager : PunBehaviour {
	public int now_ID_Index;
	public int now_TeamID_Index;

	public List<TeamSignIndex> teamSignIndex;

	public int GetID()
	{
		return now_ID_Index++;
	}

	public int GetTeamID()
	{
		return now_TeamID_Index++;
	}

	/// <summary>
	/// A sign number is mapped to one team ID the first time it is seen. With the counter at 3 and
	/// sign 7 unseen, it stores 7 to 3 and returns 3; later calls for 7 also return 3.
	/// </summary>
	public int GetTeamID(int teamSignNum)
	{
		for (int i = 0; i < teamSignIndex.Count; i++)
		{
			if(teamSignNum == teamSignIndex[i].teamSignNum)
				return teamSignIndex[i].teamID;
		}

		teamSignIndex.Add(new TeamSignIndex(){teamSignNum = teamSignNum, teamID = now_TeamID_Index});
		return now_TeamID_Index ++;
	}

	System.Action<int, int> callBack;
	public void RequestID(int teamSignNum, System.Action<int, int> _callBack)
	{
		callBack = _callBack;
		if(!PhotonNetwork.isMasterClient)
		{
			photonView.RPC("RequestToMasterClient", PhotonTargets.MasterClient, teamSignNum);
		}
		else
		{
			// A sign of -1 always takes a fresh team ID.
			RequestCompleted(GetID(), (teamSignNum == -1)? GetTeamID() : GetTeamID(teamSignNum));
		}
	}


	[PunRPC]
	public void RequestToMasterClient(int teamSignNum, PhotonMessageInfo info)
	{
		// The reply goes only to the client that sent the request.
		photonView.RPC("RequestCompleted", info.sender, GetID(), (teamSignNum == -1)? GetTeamID() : GetTeamID(teamSignNum));
	}
	[PunRPC]
	public void RequestCompleted(int _id, int _teamID)
	{
		callBack(_id, _teamID);
	}
}
