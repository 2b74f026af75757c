/*
 * Drives a timer-based stream of simulated match events using Unity's Invoke. Active starts four
 * self-rescheduling callback chains with random delays in seconds. Each callback posts a broadcast
 * message only while the game state is OnWaittingRoom, and some also spawn items at the safe
 * point. The supply chains repeat indefinitely, while the death chains stop rescheduling once
 * GameManager.leftSurvivorCount is 20 or fewer. Reset cancels every pending callback by name, so
 * calling Active twice without it doubles every chain. Because callbacks are invoked by string
 * name, renaming any of these methods silently breaks its timer.
 */
using UnityEngine;


public class SimulationEventSystem : MonoBehaviour
{
    [SerializeField]
    private GameManager gameManager;
    [SerializeField]
    private BroadcastSystem broadcastSystem;
    [SerializeField]
    private CarCreater carCreater;
    [SerializeField]
    private ItemCreater itemCreater;
    [SerializeField]
    GameObject safePoint;


    public void Active()
    {
        // Integer Random.Range excludes its upper bound, so the first death message comes after 15
        // to 299 seconds; the other three chains start the same way with their own ranges.
        Invoke("SurvivorDie", Random.Range(15, 300));
        Invoke("Event1", Random.Range(60, 180));
        Invoke("Event2", Random.Range(120, 600));
        Invoke("Event3", Random.Range(120, 600));
    }


    public void Reset()
    {
        // CancelInvoke by name drops every pending call of that method, including all the
        // staggered SurvivorDie2 calls queued by Event3.
        CancelInvoke("SurvivorDie");
        CancelInvoke("SurvivorDie2");
        CancelInvoke("Event1");
        CancelInvoke("Event2");
        CancelInvoke("Event3");
    }


    private void Event1()
    {
        if (GameManager.gameState == GameState.OnWaittingRoom)
        {
            // Picks an integer from 1 up to one below the number of DistrictName names and casts
            // it to the enum; with five names the result is 1 to 4, so the integer 0 is never
            // chosen.
            DistrictName _districtName = (DistrictName)Random.Range(1, System.Enum.GetNames(typeof(DistrictName)).Length);
            broadcastSystem.AddNewBroadcastMessage(GameBroadcastEventType.SuppliesHaveBeenPutToTheSafetyPoint, "第" + _districtName + "区");

            //从天而降
            itemCreater.InstantiateItem(safePoint.transform.position, 50);
        }

        // Rescheduled even when the state check fails, so the chain keeps ticking every 60 to 179
        // seconds outside the waiting room and resumes broadcasting when the state returns.
        Invoke("Event1", Random.Range(60, 180));
    }


    private void Event2()
    {
        if (GameManager.gameState == GameState.OnWaittingRoom)
        {
            DistrictName _districtName = (DistrictName)Random.Range(1, System.Enum.GetNames(typeof(DistrictName)).Length);
            broadcastSystem.AddNewBroadcastMessage(GameBroadcastEventType.SupplyPlaneCrashedInACertainAreaALargeNumberOfScatteredSupplies, "第" + _districtName + "区");

            //撞机 奖品 安全点附近大量散落
            int _instantiateCount = Random.Range(3, 5);
            // Random.Range(3, 5) on ints yields 3 or 4, so InstantiateItem is called three or four
            // times at the same safe point position.
            for (int i = 0; i < _instantiateCount; i++)
            {
                itemCreater.InstantiateItem(safePoint.transform.position, 100);
            }
        }

        Invoke("Event2", Random.Range(120, 600));
    }


    private void Event3()
    {
        if (GameManager.gameState == GameState.OnWaittingRoom)
        {
            DistrictName _districtName = (DistrictName)Random.Range(1, System.Enum.GetNames(typeof(DistrictName)).Length);
            broadcastSystem.AddNewBroadcastMessage(GameBroadcastEventType.ACertainAreaIsFierceFighting, "第" + _districtName + "区");
        }

        //人死亡
        int _numberOfDeaths = Random.Range(1, 4);
        // The death count of 1 to 3 is drawn and scheduled even outside the waiting room;
        // SurvivorDie2 checks the state itself when it fires.
        for (int i = 0; i < _numberOfDeaths; i++)
        {
            // Delays widen with the index: i = 0 fires after 5 to 9 seconds, i = 1 after 10 to 19,
            // and i = 2 after 15 to 29, so deaths trickle in after the fighting broadcast.
            Invoke("SurvivorDie2", Random.Range(5 * (i + 1), 10 * (i + 1)));
        }

        // Once 20 or fewer survivors remain this chain ends, and only Active can restart it.
        if (GameManager.leftSurvivorCount > 20)
        {
            Invoke("Event3", Random.Range(120, 600));
        }
    }


    private void SurvivorDie()
    {
        if (GameManager.gameState == GameState.OnWaittingRoom)
        {
            // Random.Range(0, 4) returns 0 to 3, so each of the four cases is equally likely and
            // no default branch is reached.
            switch (Random.Range(0, 4))
            {
                case 0:  
                    broadcastSystem.AddNewBroadcastMessage(GameBroadcastEventType.SurvivorBeKilledWithGunDown, string.Empty);
                    break;
                case 1:
                    broadcastSystem.AddNewBroadcastMessage(GameBroadcastEventType.SurvivorBeKilledWithExplosion, string.Empty);
                    break;
                case 2:
                    broadcastSystem.AddNewBroadcastMessage(GameBroadcastEventType.SurvivorDrowned, string.Empty);
                    break;
                case 3:
                    broadcastSystem.AddNewBroadcastMessage(GameBroadcastEventType.SurvivorDrowningBeKilledWithPoison, string.Empty);
                    break;
            }                 
        }


        // After the first delay set by Active, repeats come every 15 to 29 seconds and stop for
        // good once 20 or fewer survivors remain.
        if (GameManager.leftSurvivorCount > 20)
        {
            Invoke("SurvivorDie", Random.Range(15, 30));
        }
    }


    /// <summary>
    /// Holds the same four messages as SurvivorDie but never reschedules, so each call queued by
    /// Event3 produces at most one message.
    /// </summary>
    private void SurvivorDie2()
    {
        if (GameManager.gameState == GameState.OnWaittingRoom)
        {
            switch (Random.Range(0, 4))
            {
                case 0:
                    broadcastSystem.AddNewBroadcastMessage(GameBroadcastEventType.SurvivorBeKilledWithGunDown, string.Empty);
                    break;
                case 1:
                    broadcastSystem.AddNewBroadcastMessage(GameBroadcastEventType.SurvivorBeKilledWithExplosion, string.Empty);
                    break;
                case 2:
                    broadcastSystem.AddNewBroadcastMessage(GameBroadcastEventType.SurvivorDrowned, string.Empty);
                    break;
                case 3:
                    broadcastSystem.AddNewBroadcastMessage(GameBroadcastEventType.SurvivorDrowningBeKilledWithPoison, string.Empty);
                    break;
            }
        }
    }
}
