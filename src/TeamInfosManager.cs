/*
 * Keeps the local player's team roster in a static TeamInfo and keeps it in step with other
 * clients over a chat channel. The leader creates the team with ids derived from its own network
 * id, adds players, and publishes the full roster as a slash-joined list. Members rebuild their
 * copy from that list. Leadership is not tracked on its own: the first id in the roster is the
 * leader and the second is the second member. TeamInfo is a struct, so its mutating methods only
 * take effect because they are called directly on the static field rather than on a copy.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[System.Serializable]
public struct TeamInfo
{
    public string leaderID;
    public string teamID;
    public string channelName;
    public List<string> playerIDList;


    //如果是第一次队长登入而不是断线复归
    public TeamInfo(string _leaderID, string _teamID, string _channelName)
    {
        this.leaderID = _leaderID;
        this.teamID = _teamID;
        this.channelName = _channelName;
        playerIDList = new List<string>();
        // Puts the leader at index 0; the rest of the code treats index 0 as the leader.
        playerIDList.Add(_leaderID);
    }


    //队员中途登入
    public void SyncTeamPlayerList(string playerIDsStr)
    {
        // Rebuilds the list from scratch, so "a/b/c" gives [a, b, c] with a as leader. Split keeps
        // empty segments, so an empty string yields one empty id.
        string[] playerIDs = playerIDsStr.Split('/');
        playerIDList = new List<string>(playerIDs.Length);
        for (int i = 0; i < playerIDs.Length; i++)
        {
            playerIDList.Add(playerIDs[i]);
        }

        //队员中途进入 队长依然是一个人
        leaderID = playerIDList[0];
    }


    public void AddPlayer(string playerID)
    {
        playerIDList.Add(playerID);
    }


    /// <summary>
    /// Removes only the first matching id, then rereads the leader from index 0, so removing the
    /// leader promotes the next player. If the list becomes empty, that index read throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public void RemovePlayer(string playerID)
    {
        for (int i = 0; i < playerIDList.Count; i++)
        {
            if(playerIDList[i] == playerID)
            {
                playerIDList.RemoveAt(i);
                break;
            }
        }

        //队员中途退出 队长依然是一个人
        leaderID = playerIDList[0];
    }
}


/// <summary>
/// Pairs a player's name and id with an int view id.
/// </summary>
[System.Serializable]
public struct TeamPlayerInfo
{
    public string playerName;
    public string playerID;
    public int playerHumanViewID;


    public TeamPlayerInfo(string _playerName, string _playerID, int _playerHumanViewID)
    {
        this.playerName = _playerName;
        this.playerID = _playerID;
        this.playerHumanViewID = _playerHumanViewID;
    }
}




public class TeamInfosManager
{ 
    //--------队伍管理系统开始------
    private static TeamInfo myTeamInfo;

    ///队伍管理
    public static void MyTeamInfo_Create()
    {
        //为队伍创建需要数据
        PlayerInformation.MyTeamID = PlayerInformation.GetPlayerNetworkID() + "Team";
        // Team id and channel are both the leader's network id plus the suffix "Team", so any
        // client that knows the leader's id can derive the channel.
        PlayerInformation.MyTeamChannel = PlayerInformation.GetPlayerNetworkID() + "Team";
        myTeamInfo = new TeamInfo(PlayerInformation.GetPlayerNetworkID(), PlayerInformation.MyTeamID, PlayerInformation.MyTeamChannel);
    }


    /// <summary>
    /// 向队伍中添加一个玩家(只有队长才有权限添加玩家)，添加之后发送该队伍的最新数据
    /// </summary>
    /// <param name="playerID"></param>
    public static void MyTeamInfo_AddPlayer(string playerID)
    {
        // Appends without checking for duplicates or against TeamIsFull.
        myTeamInfo.AddPlayer(playerID);

        //队员同步出去
        string _playerIDs = string.Empty;
        // Joins ids with '/' between entries but not after the last, so [a, b] becomes "a/b",
        // which SyncTeamPlayerList splits back on the receiving side.
        for (int i = 0; i < myTeamInfo.playerIDList.Count; i++)
        {
            _playerIDs += myTeamInfo.playerIDList[i];
            if(i != myTeamInfo.playerIDList.Count -1)
                _playerIDs += "/";
        }


        //发送出去
        ChatHandler.Instance.Client.PublishMessage(PlayerInformation.MyTeamChannel, "#SyncTeamPlayerList/" + _playerIDs, false);
    }


    /// <summary>
    /// 从队伍中移除一个玩家(只有队长才有权限移除玩家)
    /// </summary>
    /// <param name="playerID"></param>
    public static void MyTeamInfo_RemovePlayer(string playerID)
    {
        // Changes only the local copy; unlike adding a player, this publishes no updated roster.
        myTeamInfo.RemovePlayer(playerID);
    }


    /// <summary>
    /// 队员接受队长的同步数据
    /// </summary>
    public static void MyTeamInfo_SyncTeamPlayerList(string playerIDList)
    {
        //同步队伍数据
        myTeamInfo = new TeamInfo(string.Empty, PlayerInformation.MyTeamID, PlayerInformation.MyTeamChannel);
        // The struct is recreated with an empty leader and then filled, so leaderID ends up as the
        // first received id. MyTeamID and MyTeamChannel must already be set.
        myTeamInfo.SyncTeamPlayerList(playerIDList);
    }


    //是不是队长
    public static bool IsLeader()
    {
        // Compares against the current roster head, so leadership follows whoever is first after
        // the latest sync or removal.
        if(myTeamInfo.leaderID == PlayerInformation.GetPlayerNetworkID())
            return true;

        return false;
    }
    //是不是队长


    //队伍是不是满员
    public static bool TeamIsFull()
    {
        // Uses >= so a roster larger than GameCommonProperties.MaxPlayersOfTeam still counts as
        // full.
        if(myTeamInfo.playerIDList.Count >= GameCommonProperties.MaxPlayersOfTeam)
            return true;

        return false;
    }
    //队伍是不是满员


    //是不是二队员
    public static bool IsSecond()
    {
        // The count check runs first, so the index 1 read cannot go out of range on a one-player
        // team.
        if (myTeamInfo.playerIDList.Count >= 2 && myTeamInfo.playerIDList[1] == PlayerInformation.GetPlayerNetworkID())
            return true;
        
        return false;
    }
    //是不是二队员
    //--------队伍管理系统结束------
}
