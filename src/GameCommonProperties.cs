/*
 * Copies two inspector-set values into static fields in Awake so other code can read them without
 * a reference to this component. Until that Awake runs, both read as 0.
 */
using UnityEngine;

public class GameCommonProperties : MonoBehaviour
{
    [SerializeField]
    private int _maxPlayersOfTeam;
    public static int MaxPlayersOfTeam;
    [SerializeField]
    private int _startGamePlayerCount;
    public static int StartGamePlayerCount;

    private void Awake()
    {
        MaxPlayersOfTeam = _maxPlayersOfTeam;
        StartGamePlayerCount = _startGamePlayerCount;
    }
}
