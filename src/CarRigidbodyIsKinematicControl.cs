/*
 * Keeps driverless cars frozen and unsynced until something hits them, over Photon networking. An
 * idle car is kinematic with view sync off. A hit faster than relativeVelocity hands ownership to
 * the hitting car's owner, unfreezes the car and turns sync on for all clients. CheckVelocity then
 * polls once per second and freezes the car again when it is driverless and nearly still.
 * Ownership callbacks keep physics running only on the owner's copy.
 */
using UnityEngine;

public class CarRigidbodyIsKinematicControl : Photon.PunBehaviour
{
    private Rigidbody myRig;
    private Car car;
    [SerializeField]
    private float relativeVelocity=2;
    
	void Awake()
	{
        car=GetComponent<Car>();
        myRig=GetComponent<Rigidbody>();
        InvokeRepeating("CheckVelocity",1,1);
        
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Only a frozen, driverless car reacts; a moving or driven car is already under physics.
        if(!car.hasDriver&&myRig.isKinematic)
        {
            if(collision.relativeVelocity.magnitude>relativeVelocity)
            {
                PhotonView touchCarPhotonView=collision.collider.attachedRigidbody.GetComponent<PhotonView>();
                // Ownership moves only when the hitting body's view has a different owner, so the
                // player who caused the hit simulates the result.
                if(touchCarPhotonView!=null && touchCarPhotonView.owner!=this.photonView.owner)
                {
                    Debug.Log("撞击物不是自己的，把owner转为新撞击物的owner   时间为："+Time.time);
                    this.photonView.TransferOwnership(touchCarPhotonView.owner);
                }
                myRig.isKinematic=false;
                photonView.RPC("SynOn",PhotonTargets.All);
                // The guard keeps repeated hits from stacking several CheckVelocity loops.
                if(!IsInvoking("CheckVelocity"))
                {
                    InvokeRepeating("CheckVelocity",1,1);
                }
                
            }
        }
    }
    [PunRPC]
    private void SynOn()
    {
        photonView.synchronization=ViewSynchronization.UnreliableOnChange;
    }
    [PunRPC]
    private void SynOff()
    {
        photonView.synchronization=ViewSynchronization.Off;
    }
    /// <summary>
    /// Local driver: physics on and polling stopped, because a driven car must never freeze.
    /// </summary>
    public void DriverGetOn()
    {
        myRig.isKinematic=false;
        CancelInvoke("CheckVelocity");
        photonView.synchronization=ViewSynchronization.UnreliableOnChange;
    }
    /// <summary>
    /// Remote driver: this copy stays kinematic and follows the synced state.
    /// </summary>
    public void DriverGetOn_NoMine()
    {
        myRig.isKinematic=true;
        CancelInvoke("CheckVelocity");
        photonView.synchronization=ViewSynchronization.UnreliableOnChange;
    }
    /// <summary>
    /// Restarts polling so the now driverless car freezes once it slows below 0.1.
    /// </summary>
    public void DriverGetOff()
    {
        if(!IsInvoking("CheckVelocity"))
        {
            InvokeRepeating("CheckVelocity",1,1);
        }
    }
    private void CheckVelocity()
    {
        // Freezes and turns sync off on every client together, ending network traffic for the idle
        // car.
        if(!car.hasDriver&&car.GetVelocityValue()<0.1f)
        {
            CancelInvoke("CheckVelocity");
            myRig.isKinematic=true;
            photonView.RPC("SynOff",PhotonTargets.All);
        }
    }

    private void OnOwnershipTransfered(object[] viewAndPlayers)
    {
        PhotonView photonView=viewAndPlayers[0] as PhotonView;
        PhotonPlayer newOwner=viewAndPlayers[1] as PhotonPlayer;
        // Photon raises this for every view, so the view is checked first; the new owner
        // simulates, and the others freeze and stop polling.
        if(photonView==this.photonView)
        {
            Debug.Log("OnOwnershipTransfered 当前汽车拥有者发生改变，物体："+photonView.gameObject.name+"   新拥有者ID为："+newOwner.ID);
            if(photonView.isMine)
            {
                Debug.Log("这车是我的，IsK关闭   时间为："+Time.time);
                myRig.isKinematic=false;
                photonView.RPC("SynOn",PhotonTargets.All);
                if(!IsInvoking("CheckVelocity"))
                {
                    InvokeRepeating("CheckVelocity",1,1);
                }
            }
            else
            {
                Debug.Log("这车不是我的，IsK打开   时间为："+Time.time);
                myRig.isKinematic=true;
                CancelInvoke("CheckVelocity");
            }
        }
    }
}
