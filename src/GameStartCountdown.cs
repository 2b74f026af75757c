/*
 * Runs the lobby countdown over Photon. Every second the master client compares the room's player
 * count with GameCommonProperties.StartGamePlayerCount: while too few players are present it opens
 * the room and stops the countdown, otherwise it starts it. Start and stop go out as buffered
 * RPCs, so later joiners receive them too. Each client ticks its own timer, and only the master
 * closes the room in the last 10 seconds and loads "BigWorld" at zero.
 */
using UnityEngine;

public class GameStartCountdown : Photon.PunBehaviour {
	private bool isStartCountDown;
	private bool roomIsOpen;
	private bool isForceStart;

	[SerializeField]
	private UILabel time_UILabel;
	public int startTime = 60;
	public int time = 60;

	/// <summary>
	/// Any client can call this, but it only sets the master's flag. That flag makes the master's
	/// next CheckPlayerCount start the countdown whatever the player count.
	/// </summary>
	public void ForceStart(){
		photonView.RPC("ForceStart_MasterClient", PhotonTargets.MasterClient);
	}

	[PunRPC]
	private void ForceStart_MasterClient(){
		isForceStart = true;
	}

	void Start () {
		if(Localization.language == "English"){
			time_UILabel.text = "Players not enough(" + GameCommonProperties.StartGamePlayerCount + "Player)";
		}else{
			time_UILabel.text = "人数不足，无法开始（需" + GameCommonProperties.StartGamePlayerCount + "人)";
		}
		InvokeRepeating("CheckPlayerCount", 1f, 1f);
	}

	[PunRPC]
	private void StartCountDown(double sendNetworkTime){
		// The guard turns the once-per-second calls from CheckPlayerCount into no-ops while a
		// countdown is running.
		if(!isStartCountDown){
			isStartCountDown = true;
			InvokeRepeating("Countdown", 1f, 1f);
			if(PhotonNetwork.isMasterClient){
				time = startTime;
				photonView.RPC("StartCountDown", PhotonTargets.OthersBuffered, sendNetworkTime);
			}else{
				// Other clients subtract the seconds since the master sent the call: sent at 100.0
				// and now 103.6 gives 60 - 3 = 57. When now is below the sent time, the gap is
				// counted up to 4294967.295 and on from there, e.g. sent at 4294960.0 and now 5.0
				// gives 12, leaving 48.
				if(PhotonNetwork.time - sendNetworkTime < 0){
					time = startTime - (int)(4294967.295 - sendNetworkTime + PhotonNetwork.time);
				}else{
					time = startTime - (int)(PhotonNetwork.time - sendNetworkTime);
				}
			}
		}
	}


	[PunRPC]
	private void StopCountDown(){
		if(isStartCountDown){
			isStartCountDown = false;
			CancelInvoke("Countdown");
			if(PhotonNetwork.isMasterClient){
				photonView.RPC("StopCountDown", PhotonTargets.OthersBuffered);
			}
		}
	}
		
	private void CheckPlayerCount(){
		if(PhotonNetwork.isMasterClient){
			if(!isForceStart && PhotonNetwork.room.PlayerCount < GameCommonProperties.StartGamePlayerCount){
				if(Localization.language == "English"){
					time_UILabel.text = "Players not enough(" + GameCommonProperties.StartGamePlayerCount + "Player)";
				}else{
					time_UILabel.text = "人数不足，无法开始（需" + GameCommonProperties.StartGamePlayerCount + "人)";
				}
				if(!roomIsOpen){
					Debug.Log("房间打开");
					roomIsOpen = true;
					PhotonNetwork.room.IsVisible = true;
					PhotonNetwork.room.IsOpen = true;
				}
				StopCountDown();
			}else{
				StartCountDown(PhotonNetwork.time);
			}
		}
	}

	private void Countdown(){
		time = time - 1 < 0 ? 0 : time - 1;
		time_UILabel.text = time.ToString();
		//倒计时结束前10秒关闭房间
		if(roomIsOpen && time <= 10 && PhotonNetwork.isMasterClient){
			Debug.Log("房间关闭");
			roomIsOpen = false;
			PhotonNetwork.room.IsVisible = false;
			PhotonNetwork.room.IsOpen = false;
		}
		if(time == 0 && PhotonNetwork.isMasterClient){
			//进入游戏场景
			PhotonNetwork.LoadLevel("BigWorld");
		}
	}
}
