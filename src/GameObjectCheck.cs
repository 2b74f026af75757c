/*
 * Deactivates its object when it is more than 300 units from the camera's player, or from the
 * camera itself when there is no player, and reactivates it once back in range. It rechecks at
 * randomized intervals that grow with distance.
 */
using UnityEngine;

public class GameObjectCheck : MonoBehaviour {
    [SerializeField]
    private GameCamera gameCamera;
    private bool isShow = true;
    private Transform player;

    private void Start() {
        if (gameCamera == null) {
            gameCamera = GameObject.FindWithTag("GameCamera").GetComponent<GameCamera>();
        }
        Invoke("CheckDistance", Random.Range(1f, 2.1f));
    }

    public void CheckDistance() {
        float preDelay = 1f;
        float nextDelay = 2.1f;
        int distanceSteps = 1;

        float magnitude = 0f;
        if (gameCamera.player != null) {
            magnitude = (gameCamera.player.position - transform.position).magnitude;
        } else {
            magnitude = (gameCamera.transform.position - transform.position).magnitude;
        }

        if (magnitude < 300) {
            if (!isShow) {
                Show();
            }
        } else {
            if (isShow) {
                Hide();
            }
        }

        // Each further 300 units adds 1.5 seconds. At 750 units, steps is 3, so the next check
        // comes 2.51 to 4.01 seconds later; at 200 units, steps is 1 and the check comes 1 to 1.01
        // seconds later.
        distanceSteps = Mathf.CeilToInt(magnitude / 300);
        nextDelay = ((distanceSteps - 1) * 1.5f) + 1.01f;
        preDelay = nextDelay - 1.5f;
        preDelay = preDelay < 1 ? 1 : preDelay;

        Invoke("CheckDistance", Random.Range(preDelay, nextDelay));
    }

    public void Show() {
        isShow = true;
        gameObject.SetActive(true);
    }

    public void Hide() {
        isShow = false;
        gameObject.SetActive(false);
    }
}
