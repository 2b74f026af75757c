using UnityEngine;

public class GameInitialize : MonoBehaviour
{
    [SerializeField]
    private GameOptionsMenu gameOptionsMenu;
    [SerializeField]
    private FreeGiftTimer freeGiftTimer;
    private void Awake()
    {
        // A new network id is requested only when none is stored. GetNewID is started on the
        // GameNetwork object so it runs there, and the id it gets is stored.
        if (PlayerInformation.GetPlayerNetworkID() == string.Empty)
        {
            GameNetwork gameNetwork = GameObject.FindWithTag("GameNetwork").GetComponent<GameNetwork>();
            gameNetwork.StartCoroutine(gameNetwork.GetNewID(gameNetwork.StoreNewID));
        }

        PlayerInformation.LoadGameDatas();
        GameOptions.Initialize();

        if (GameOptions.BGM == 0)
        {
            gameOptionsMenu.CloseBGM();
        }
        else
        {
            gameOptionsMenu.OpenBGM();
        }
        if (GameOptions.Shadow == 0)
        {
            gameOptionsMenu.CloseShadows();
        }
        else
        {
            // Any Shadow value other than 0 turns shadows on.
            gameOptionsMenu.OpenCloseFitShadows();
        }
        // Polls every second until the network time is fetched, then stops repeating.
        InvokeRepeating("SetLastMondayDateTime", 1f, 1f);
    }
    private void SetLastMondayDateTime()
    {
        if (freeGiftTimer.getNetworkTimeCompleted)
        {
            PlayerInformation.SetLastMondayDateTime(freeGiftTimer.lastGotDateTime);
            CancelInvoke("SetLastMondayDateTime");
        }
    }
}
