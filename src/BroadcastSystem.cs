/*
 * Shows a stack of on-screen text messages, built either from an event type or from a given
 * string. Each message is spawned from a label prefab as a child of this object and kept in a
 * list. The list is laid out again after each add so the newest message sits at the bottom.
 * Entries whose objects were destroyed are pruned before each add, and Reset destroys all of them.
 */
using UnityEngine;
using System.Collections;


public class BroadcastSystem : MonoBehaviour {

    [SerializeField]
    private UILabel broadcastMessage_Prefab;

    private GameManager gameManager;
    /// <summary>
    /// Transforms of the messages in the order they were added; destroyed ones stay as null-equal
    /// entries until ClearNull runs.
    /// </summary>
    private ArrayList messageList = new ArrayList();


    void Start () {
        gameManager = GameObject.FindWithTag("GameManager").GetComponent<GameManager>();
    }

    public void Welcome()
    {

    }

    private void Welcome1()
    {
        // Picks the goal text by comparing the active language name with Simplified Chinese; any
        // other language gets English.
        if (Localization.language == "简体中文")
            AddNewBroadcastMessage("游戏目标：拾取武器，逃避毒气，成为最后一个幸存者");
        else
            AddNewBroadcastMessage("Goal: Pickup Arms, away from Gas, Become the last Survivor");
    }

    public void AddNewBroadcastMessage(GameBroadcastEventType gameBroadcastEventType, string whoOrWhere)
    {
        // Both overloads prune, append and then lay out again, so the newest message always ends
        // up at the bottom.
        ClearNull();

        messageList.Add(InstantiateBroadcastMessage(CombineContent(gameBroadcastEventType, whoOrWhere)));

        SetBroadcastMessagePosition();
    }

    public void AddNewBroadcastMessage(string message)
    {
        ClearNull();

        messageList.Add(InstantiateBroadcastMessage(message));

        SetBroadcastMessagePosition();
    }

    private Transform InstantiateBroadcastMessage(string message)
    {
        UILabel uiLabel = Instantiate(broadcastMessage_Prefab);
        uiLabel.text = message;
        // Switching the object off and on makes its components run their disable and enable steps
        // again after the text is set.
        uiLabel.gameObject.SetActive(false);
        uiLabel.gameObject.SetActive(true);
        // Parenting after instantiation and then setting the scale back to one keeps the label at
        // its prefab size under this object.
        uiLabel.transform.parent = transform;
        uiLabel.transform.localScale = Vector3.one;
        return uiLabel.transform;
    }

    /// <summary>
    /// 清理已经消失的消息
    /// </summary>
    private void ClearNull()
    {
        if (messageList.Count > 0)
        {
            // Walks backward so RemoveAt doesn't shift entries not yet checked; Unity's == reports
            // destroyed objects as null, so messages that removed themselves are dropped.
            for (int i = messageList.Count - 1; i >= 0; i--)
            {
                Transform trans = messageList[i] as Transform;
                if (trans == null)
                {
                    messageList.RemoveAt(i);
                }
            }
        }
    }

    private void ClearAll()
    {
        if (messageList.Count > 0)
        {
            // Destroys each message that is still alive and empties the list.
            for (int i = messageList.Count - 1; i >= 0; i--)
            {
                Transform trans = messageList[i] as Transform;
                if (trans)
                {
                    Destroy(trans.gameObject);
                }
                messageList.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// 位置根据数量变化
    /// </summary>
    private void SetBroadcastMessagePosition()
    {
        if (messageList.Count > 0)
        {
            int length = messageList.Count;
            int j = 0;
            // ClearNull runs first, so each entry here is live. The newest entry sits at y = 0 and
            // each older one 40 units higher: with three messages, index 2 is at 0, index 1 at 40
            // and index 0 at 80.
            for (int i = length - 1; i >= 0; i--)
            {
                Transform trans = messageList[i] as Transform;
                trans.localPosition = new Vector3(0, j * 40, 0);
                j++;
            }
        }
    }

    public void Reset()
    {
        ClearAll();
    }

    private string CombineContent(GameBroadcastEventType gameBroadcastEventType, string whoOrWhere)
    {
        switch(gameBroadcastEventType)
        {
            // The survivor messages report the current count minus one; with leftSurvivorCount at
            // 10 the text says 9 left.
            case GameBroadcastEventType.SurvivorBeKilledWithGunDown:
                if (Localization.language == "简体中文")
                    return  "一名幸存者被击毙了，剩余" + (GameManager.leftSurvivorCount - 1) + "名";
                else
                    return "1 Survivor been shot，" + (GameManager.leftSurvivorCount - 1) + " Survivors left";

            case GameBroadcastEventType.SurvivorBeKilledWithExplosion:
                if (Localization.language == "简体中文")
                    return  "一名幸存者被炸死了，剩余" + (GameManager.leftSurvivorCount - 1) + "名";
                else
                    return "1 Survivor been blow-up，" + (GameManager.leftSurvivorCount - 1) + " Survivors left";

            case GameBroadcastEventType.SurvivorDrowningBeKilledWithPoison:
                if (Localization.language == "简体中文")
                    return  "一名幸存者被毒气毒死了，剩余" + (GameManager.leftSurvivorCount - 1) + "名";
                else
                    return "1 Survivor ran into gas，" + (GameManager.leftSurvivorCount - 1) + " Survivors left";

            case GameBroadcastEventType.SurvivorDrowned:
                if (Localization.language == "简体中文")
                    return  "一名幸存者溺水了，剩余" + (GameManager.leftSurvivorCount - 1) + "名";
                else
                    return "1 Survivor been drown，" + (GameManager.leftSurvivorCount - 1) + " Survivors left";

            case GameBroadcastEventType.ACertainAreaIsFierceFighting:
                if (Localization.language == "简体中文")
                    return  "某地区正在发生激烈战斗";
                else
                    return "Somewhere is battling";

            case GameBroadcastEventType.SuppliesHaveBeenPutToTheSafetyPoint:
                if (Localization.language == "简体中文")
                    return "补给品已投放";
                else
                    return "Supplies have been drop";

            case GameBroadcastEventType.SupplyPlaneCrashedInACertainAreaALargeNumberOfScatteredSupplies:
                if (Localization.language == "简体中文")
                    return "补给飞机坠毁，大量补给品散落";
                else
                    return "Plane crash lots of supplies been drop";

            case GameBroadcastEventType.PoisonGasStartMoving:
                if (Localization.language == "简体中文")
                    return "毒雾开始转移，请移动到地图白圈安全区域内";
                else
                    return "Poison gas is moving, get into the white circle on the map";

            // Event types not listed give an empty string, which is still shown as a label.
            default:
                return string.Empty;
        }
    }
}
