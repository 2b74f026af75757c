using UnityEngine;

/// <summary>
/// The car store's carousel: a horizontal drag of dragDistance pixels moves nowIndex to the next
/// (drag left) or previous (drag right) of carCount cars; CarsStoreMenu reads nowIndex each frame.
/// </summary>
public class LDrag : MonoBehaviour
{
    public int nowIndex;
    [SerializeField]
    private int carCount;
    [SerializeField]
    private float dragDistance = 100;
    private float dragged;

    public void SetNowIndex(int index)
    {
        nowIndex = Mathf.Clamp(index, 0, carCount - 1);
        dragged = 0;
    }

    private void OnDrag(Vector2 delta)
    {
        if (Mathf.Abs(delta.x) < Mathf.Abs(delta.y))
            return;
        dragged += delta.x;
        if (Mathf.Abs(dragged) >= dragDistance)
        {
            SetNowIndex(dragged < 0 ? nowIndex + 1 : nowIndex - 1);
        }
    }
}
