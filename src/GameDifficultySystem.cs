/*
 * Keeps one static difficulty value for the whole game. DifficultyIncrease and DifficultyReduce
 * step it by one within -100 to 100. Reset and SetDifficulty write a value directly, with no
 * clamping.
 */
using UnityEngine;

//整個遊戲的難度系統
public class GameDifficultySystem : MonoBehaviour
{
    public static int difficulty;

    public static void Reset()
    {
        difficulty = 0;
    }
    /// <summary>
    /// 難度正走，撿一物，死一次，射到一人..etc
    /// </summary>
    public static void DifficultyIncrease()
    {
        difficulty = (difficulty + 1) > 100 ? 100 : difficulty + 1;
    }
    /// <summary>
    /// 難度逆走，被殺
    /// </summary>
    public static void DifficultyReduce()
    {
        difficulty = (difficulty - 1) < -100 ? -100 : difficulty - 1;
    }

    public static void SetDifficulty(int _difficulty)
    {
        difficulty = _difficulty;
    }
}
