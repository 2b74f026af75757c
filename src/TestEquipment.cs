using UnityEngine;

public class TestEquipment : MonoBehaviour
{
    public Equipment equipment;
    public Test test;
    public Renderer go;

    /// <summary>
    /// Runs once before the first frame, replacing any Inspector-assigned test.
    /// </summary>
    private void Start()
    {
        test = new Test();
        go = new Renderer();
    }
}
