using UnityEngine;

public class TestEquipment : MonoBehaviour
{
    public Equipment equipment;
    public Test test;
    public Renderer go;

    /// <summary>
    /// Runs once before the first frame, taking the Test and the Renderer on this object.
    /// </summary>
    private void Start()
    {
        test = GetComponent<Test>();
        go = GetComponent<Renderer>();
    }
}
