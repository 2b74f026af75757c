/*
 * Sends form-encoded POST requests to one game server endpoint and passes the replies to callers.
 * Every request carries the same hash field plus a method field naming the server action. The rank
 * updates also send the player's stored network ID and a counter from PlayerInformation. All three
 * rank updates share one flow: with no ID yet, they fetch and store one and report failure to the
 * leaderboard; otherwise they post the counter and pass the reply text, or the failure, to it. The
 * IEnumerator methods must be run with StartCoroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GameNetwork : MonoBehaviour {
    [SerializeField]
    private FreeGiftTimer freeGiftTimer;
    private string receiveUpdatePlayerThingsURL = "http://www.game-server.example/carsbattle2/carsbattle2.php";
    private string hash = "hashcode";

    //获取服务器版本
    public IEnumerator GetServerVersion(System.Action<string> callBack) {
        WWWForm form = new WWWForm();
        form.AddField("hash", hash);
        form.AddField("method", "GetServerVersion");

        WWW w = new WWW(receiveUpdatePlayerThingsURL, form);
        yield return w;
        if (w.error != null) {

        } else {
            callBack(w.text);
        }
    }

    //获取玩家ID
    public IEnumerator GetNewID(System.Action<string> callBack) {
        WWWForm form = new WWWForm();
        form.AddField("hash", hash);
        form.AddField("method", "GetNewID");

        WWW w = new WWW(receiveUpdatePlayerThingsURL, form);
        yield return w;
        if (w.error != null) {

        } else {
            callBack(w.text);
        }
    }

    //记录新玩家ID
    public void StoreNewID(string id) {
        PlayerInformation.SetPlayerNetworkID(id);
        PlayerInformation.MyName = id;
    }

    //更新杀得敌人个数
    public IEnumerator UpdateKilledEnemyRank(Leaderboard leaderboard) {
        // Without an ID, nothing is posted. The call waits for the ID request to finish, stores
        // the ID and still reports failure, so the rank is only sent on a later call.
        if (PlayerInformation.GetPlayerNetworkID() == string.Empty) {
            yield return StartCoroutine(GetNewID(StoreNewID));
            leaderboard.GetPlayerInfoFromNetworkFailed();
        } else {
            WWWForm form = new WWWForm();
            form.AddField("hash", hash);
            form.AddField("method", "UpdateKilledEnemyRank");
            form.AddField("killedEnemy", PlayerInformation.totalKillsQuantity);
            form.AddField("id", PlayerInformation.GetPlayerNetworkID());

            WWW w = new WWW(receiveUpdatePlayerThingsURL, form);
            yield return w;
            if (w.error != null) {
                leaderboard.GetPlayerInfoFromNetworkFailed();
            } else {
                leaderboard.GetPlayerInfoFromNetworkSucceed(w.text);
            }
        }
    }

    //更新总生存场次排名
    public IEnumerator UpdateSurvivedTimesRank(Leaderboard leaderboard) {
        if (PlayerInformation.GetPlayerNetworkID() == string.Empty) {
            yield return StartCoroutine(GetNewID(StoreNewID));
            leaderboard.GetPlayerInfoFromNetworkFailed();

        } else {
            WWWForm form = new WWWForm();
            form.AddField("hash", hash);
            form.AddField("method", "UpdateSurvivedTimesRank");
            form.AddField("survivedTimes", PlayerInformation.surviveQuantity);
            form.AddField("id", PlayerInformation.GetPlayerNetworkID());

            WWW w = new WWW(receiveUpdatePlayerThingsURL, form);
            yield return w;
            if (w.error != null) {
                leaderboard.GetPlayerInfoFromNetworkFailed();
            } else {
                leaderboard.GetPlayerInfoFromNetworkSucceed(w.text);
            }
        }
    }

    //更新本周生存场次排名
    public IEnumerator UpdateWeekSurvivedTimesRank(Leaderboard leaderboard) {
        // Runs only after the gift timer has finished getting network time. It first refreshes the
        // stored weekly reference from that timer; until then, the leaderboard just gets a
        // failure.
        if (freeGiftTimer.getNetworkTimeCompleted) {
            PlayerInformation.SetLastMondayDateTime(freeGiftTimer.lastGotDateTime);

            if (PlayerInformation.GetPlayerNetworkID() == string.Empty) {
                yield return StartCoroutine(GetNewID(StoreNewID));
                leaderboard.GetPlayerInfoFromNetworkFailed();

            } else {
                WWWForm form = new WWWForm();
                form.AddField("hash", hash);
                form.AddField("method", "UpdateWeekSurvivedTimesRank");
                form.AddField("weekSurvivedTimes", PlayerInformation.weekSurviveQuantity);
                form.AddField("id", PlayerInformation.GetPlayerNetworkID());

                WWW w = new WWW(receiveUpdatePlayerThingsURL, form);
                yield return w;

                if (w.error != null) {
                    leaderboard.GetPlayerInfoFromNetworkFailed();
                } else {
                    leaderboard.GetPlayerInfoFromNetworkSucceed(w.text);
                }
            }
        } else {
            leaderboard.GetPlayerInfoFromNetworkFailed();
        }
    }
}
