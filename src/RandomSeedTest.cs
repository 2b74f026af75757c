/*
 * Seeds Unity's Random with 255, logs two draws, then reseeds with 255 so later draws repeat the
 * same sequence.
 */
using UnityEngine;

public class RandomSeedTest : MonoBehaviour {

    // Use this for initialization
    void Start () {
        Random.InitState(255);
        PrintRandom("Step 1");
        PrintRandom("Step 2");

        Random.InitState(255);
    }

    void PrintRandom(string label)
    {
        // The int overload excludes the maximum, so logged values lie in 1..99.
        Debug.Log(string.Format("{0} - RandomValue {1}", label, Random.Range(1, 100)));
    }
}
