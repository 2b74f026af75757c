/*
 * Moves a camera after a target transform and scales its orthographic size. SetTarget must be
 * called first: it caches the target's HumanProperty and starting position, and FixedUpdate does
 * nothing while player is null. On foot, the size comes only from the target's viewPercent. While
 * getOnCar is true, CalculateSpeed measures speed from the position change since the last step and
 * widens the view as speed rises. oldEffect switches from a smoothed, speed-led follow to snapping
 * straight onto the target.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour
{
    [HideInInspector]
    public Transform player;
    private HumanProperty humanProperty;
    private Transform myTransform;
    private Vector3 oldPosition;
    [SerializeField]
    private Camera myCamera;
    private Rigidbody playerRig;
    public bool oldEffect;
    public bool getOnCar;
    public float size = 18f;
    [SerializeField]
    private int minSize = 18;
    [SerializeField]
    private int maxSize = 36;
    private int kmh;
    [SerializeField]
    private float followSpeed = 1f;
    private Vector3 targetPosition;
    private bool blurStart;
    private void Awake()
    {
        myTransform = transform;
    }
    public void Reset()
    {
        myCamera.orthographicSize = 18f;
    }
    public void SetTarget(Transform target)
    {
        player = target;
        humanProperty = player.GetComponent<Human>().humanProperty;
        oldPosition = player.position;
    }
    private void FollowPlayer()
    {
        if (!oldEffect)
        {
            // Leads ahead of the player by 0.31 units per km/h, for example 10 units at 32 km/h.
            // kmh only updates while getOnCar is true and is 0 on foot.
            targetPosition = player.position + player.forward * kmh * 0.31f;
            // The camera target never goes below height 0.
            targetPosition.y = (targetPosition.y < 0f ? 0f : targetPosition.y);
            // Lerp by deltaTime * followSpeed closes part of the gap each step instead of jumping.
            myTransform.position = Vector3.Lerp(myTransform.position, targetPosition, Time.deltaTime * followSpeed);
        }
        else
        {
            targetPosition = player.position;
            targetPosition.y = (targetPosition.y < 0f ? 0f : targetPosition.y);
            myTransform.position = targetPosition;
        }

        if (getOnCar)
        {
            CalculateSpeed();
        }
        else
        {
            oldPosition = player.position;
            kmh = 0;
            // viewPercent 150 gives 18 * 1.5 = 27. The result is clamped to [minSize, maxSize], so
            // 80 gives 18 and 250 gives 36.
            float tmpSize = minSize * (humanProperty.viewPercent * 0.01f);
            size = tmpSize < minSize ? minSize : (tmpSize > maxSize ? maxSize : tmpSize);
            myCamera.orthographicSize = size;
        }

    }
    private void FixedUpdate()
    {
        if (player != null)
        {
            FollowPlayer();
        }
    }
    private void LateUpdate()
    {
        if (blurStart)
        {
        }
    }
    private void CalculateSpeed()
    {
        //調整視角
        float tmpSize = minSize * (humanProperty.viewPercent * 0.01f);
        size = tmpSize < minSize ? minSize : (tmpSize > maxSize ? maxSize : tmpSize);
        // This runs from FixedUpdate, where deltaTime is the fixed step, so distance * (1 / step)
        // is speed in units per second, and * 3.6 turns it into km/h.
        float _timeSpeed = 1 / Time.deltaTime;
        float _speed = (oldPosition - player.position).magnitude * _timeSpeed;
        kmh = (int)(_speed * 3.6f);
        oldPosition = player.position;
        // Adds minSize / 120 per km/h, which is 0.15 with the default 18: at 60 km/h that is 9
        // more, clamped to [minSize, maxSize].
        float speedUp = minSize / 120f * kmh;
        tmpSize = (size + speedUp) > maxSize ? maxSize : (size + speedUp < minSize ? minSize : size + speedUp);
        // Eases the size toward the target instead of setting it.
        myCamera.orthographicSize = Mathf.Lerp(myCamera.orthographicSize, tmpSize, Time.deltaTime);
    }

    public void OpenBlur()
    {

    }
    public void CloseBlur()
    {

    }
    public void SetPosition(Vector3 position)
    {
        myTransform.position = position;
    }
}
