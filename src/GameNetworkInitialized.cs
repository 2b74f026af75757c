/*
 * Runs the startup network sequence as a chain of stages. Each stage is retried every 7 seconds
 * with InvokeRepeating until it succeeds: check the server version, make sure the player has a
 * network ID, then connect to Photon and chat. A stage's success cancels its own repeating invoke
 * and starts the next stage. The flags stop a late reply from an earlier retry from running a
 * stage's completion twice. A version mismatch ends the chain with the warning menu.
 */
using UnityEngine;

public class GameNetworkInitialized : Photon.PunBehaviour {
    [SerializeField]
    private GameMainMenu gameMainMenu;
    [SerializeField]
    private string _GameVersion = "1";
    [SerializeField]
    private FriendsListMenu friendsListMenu;

    private bool gotServerVersion;
    private bool gotPlayerNetworkID;
    private bool connectedToPhoton;

    private void Awake() {
        InitializedNetwork();
    }

    //开始网络初始化
    private void InitializedNetwork() {
        InvokeRepeating("CheckServerVersion", 0f, 7f);
    }

    //检查服务器版本
    private void CheckServerVersion() {
        Debug.Log("检测版本号");
        gotServerVersion = false;
        StartCoroutine(GameObject.FindWithTag("GameNetwork").GetComponent<GameNetwork>().GetServerVersion(GetServerVersion));
    }

    //获取服务器版本
    private void GetServerVersion(string text) {
        // Only the first reply counts, and retries stop either way. On a mismatch the chain ends
        // here, with no ID or Photon stage.
        if (!gotServerVersion) {
            Debug.Log("已获取版本号为 : " + text);

            gotServerVersion = true;
            CancelInvoke("CheckServerVersion");
            if (text == _GameVersion) {
                //获取玩家ID
                gotPlayerNetworkID = false;
                InvokeRepeating("CheckPlayerNetworkID", 0f, 7f);
            } else {
                gameMainMenu.warnningMenu.SetActive(true);
                return;
            }
        }
    }

    //检查玩家ID
    private void CheckPlayerNetworkID() {
        Debug.Log("检测玩家ID");
        // An ID already stored skips the server request and goes straight to the Photon stage.
        if (PlayerInformation.GetPlayerNetworkID() == string.Empty) {
            Debug.Log("新用户，获取新ID");
            StartCoroutine(GameObject.FindWithTag("GameNetwork").GetComponent<GameNetwork>().GetNewID(GetPlayerNetworkID));
        } else {
            Debug.Log("已有玩家ID，跳过");
            gotPlayerNetworkID = true;
            CancelInvoke("CheckPlayerNetworkID");
            //更新自己的ID信息，不保存昵称
            friendsListMenu.SetMyID();
            //连接Photon服务器
            connectedToPhoton = false;
            InvokeRepeating("CheckPhotonConnect", 0f, 7f);
        }
    }

    //获取玩家ID
    private void GetPlayerNetworkID(string text) {
        if (!gotPlayerNetworkID) {
            Debug.Log("以玩家获取ID为 : " + text);
            gotPlayerNetworkID = true;
            CancelInvoke("CheckPlayerNetworkID");
            //记录玩家ID
            PlayerInformation.SetPlayerNetworkID(text);
            PlayerInformation.MyName = text;
            //更新自己的ID信息
            friendsListMenu.SetMyID();
            //连接Photon服务器
            connectedToPhoton = false;
            InvokeRepeating("CheckPhotonConnect", 0f, 7f);
        }
    }

    //连接Photon服务器
    private void CheckPhotonConnect() {
        Debug.Log("检测Photon服务器连接");
        // Asks Photon to connect on each 7 second tick until connected. The connection usually
        // completes through OnConnectedToMaster, which also finishes this stage.
        if (!PhotonNetwork.connected) {
            PhotonNetwork.ConnectUsingSettings(_GameVersion);
        } else {
            Debug.Log("已连接到Photon服务器");
            connectedToPhoton = true;
            CancelInvoke("CheckPhotonConnect");
            // When chat is already connected, the menu buttons are enabled here; otherwise only a
            // chat connect is started.
            if (!ChatHandler.Instance.IsConnected()) {
                ChatHandler.Instance.Connect();
            } else {
                Debug.Log("已连接到Chat服务器");
                gameMainMenu.buttons.SetActive(true);
            }
        }
    }

    //当联机到Master时
    public override void OnConnectedToMaster() {
        // The flag keeps this method and CheckPhotonConnect from both finishing the stage.
        if (!connectedToPhoton) {
            connectedToPhoton = true;
            CancelInvoke("CheckPhotonConnect");
            Debug.Log("成功连接到Photon服务器");
            gameMainMenu.buttons.SetActive(true);
            if (!ChatHandler.Instance.IsConnected()) {
                ChatHandler.Instance.Connect();
            }
        }
    }
}
