/*
 * Setting the test flag sends one RPC carrying the network time to all clients, sender included.
 * Each receiver logs it with the sender, view and timestamp.
 */
using UnityEngine;

public class TestPhotonMessageInfo : Photon.PunBehaviour
{
	public bool test;



	void Update(){
		if (test) {
			// Clearing the flag limits each tick to one RPC.
			test = false;
			//发送RPC，点击打印发送时间
			photonView.RPC ("TestRPC", PhotonTargets.All,PhotonNetwork.time);
		}
	}


	//PhotonMessageInfo类型的参数固定在末尾
	[PunRPC]
	void TestRPC (double time, PhotonMessageInfo info)
	{
		Debug.Log ("TestRPC");
		Debug.Log ("发送时间" + time+"，发送人"+info.sender+"，发送PV"+info.photonView.viewID +"，发送时间戳"+ info.timestamp+"，现在时间"+PhotonNetwork.time );
	}
}
