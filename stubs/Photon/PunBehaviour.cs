// Stand-in for Photon PUN's Photon.PunBehaviour (the library is not available here): only the members the game calls.
namespace Photon
{
    public class PunBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView
        {
            get { return GetComponent<PhotonView>(); }
        }

        public virtual void OnConnectedToMaster() { }

        public virtual void OnDisconnectedFromPhoton() { }

        public virtual void OnFailedToConnectToPhoton(DisconnectCause cause) { }

        public virtual void OnJoinedRoom() { }

        public virtual void OnLeftRoom() { }

        public virtual void OnLeftLobby() { }

        public virtual void OnPhotonRandomJoinFailed(object[] codeAndMsg) { }
    }
}
