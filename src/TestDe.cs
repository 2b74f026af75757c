/*
 * Builds a delegate from Test1 and invokes it, logging 1; Test2 is combined in afterwards, and
 * that combined delegate is not invoked here.
 */
using UnityEngine;

public class TestDe : MonoBehaviour {

    private delegate void DelegateTest();
    
	private void Start ()
    {
        DelegateTest d = new DelegateTest(Test1);
        d();
        d += Test2;
	}

    private void Test1()
    {
        Debug.Log("1");
    }

    private void Test2()
    {
        Debug.Log("2");
    }
}
