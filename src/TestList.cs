/*
 * Lets the inspector push text into a UITextList: ticking send adds message once on the next
 * frame.
 */
using UnityEngine;

public class TestList : MonoBehaviour
{
    public bool send;
    public string message;

    void Send()
    {
        GetComponent<UITextList>().Add(message);
    }


    void Update()
    {
        if (send)
        {
            send = false;
            Send();
        }
    }
}
