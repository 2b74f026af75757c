/*
 * Shows a tutorial panel on behalf of a GameTutorial and reveals its end button one second of real
 * time later. ShowTutorial must run before CloseTutorial, since closing calls back into the stored
 * GameTutorial.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour
{
    public GameObject endButton;


    private GameTutorial gameTutorial;
    private float time;
    private bool once;


    public void ShowTutorial(GameTutorial _gameTutorial)
    {
        gameTutorial = _gameTutorial;
        this.gameObject.SetActive(true);
        once = false;
        // realtimeSinceStartup ignores Time.timeScale, so the one-second delay still passes while
        // the game is paused.
        time = Time.realtimeSinceStartup;
    }


    public void CloseTutorial()
    {
        UnactiveEndButton();
        this.gameObject.SetActive(false);
        gameTutorial.CloseTutorial();
    }


    void ActiveEndButton()
    {
        endButton.SetActive(true);
    }


    void UnactiveEndButton()
    {
    }


    void Update()
    {
        if (!once)
        {
            //开始经过1秒后
            if (Time.realtimeSinceStartup - time > 1)
            {
                once = true;
                ActiveEndButton();
            }
        }
    }
}
