using UnityEngine;

public class TestN : Photon.PunBehaviour
{
    private void Start ()
    {
        
	}
	
	// Update is called once per frame
	private void Update ()
    {
        
	}

    /// <summary>
    /// PunRPC makes this callable by name through a PhotonView RPC.
    /// </summary>
    [PunRPC]
    public void RPCPRPCPRPPR()
    {

    }
}
