/*
 * Runs poison and slow-down effects on the owning client, each lasting about five seconds from its
 * latest trigger. A new trigger keeps the stronger of the old and new value and restarts the
 * window. Update then ticks once per second until the window ends.
 */
using UnityEngine;

public class HumanStatus : Photon.PunBehaviour
{
    Human human;

    // 中毒
    bool isPoison;
    int poisonDamage;
    float startPoisonTime;
    float lastPoisonTime;

    //减速
    bool isSlowDown;
    public int slowDownPercent;
    float startSlowDownTime;
    float lastSlowDownTime;
    void Awake()
    {
        human = GetComponent<Human>();
    }
    //中毒
    public void Poison(int _poisonDamage)
    {
        isPoison = true;

        // A weaker poison only refreshes the timer; the damage stays as it was.
        if (_poisonDamage > poisonDamage)
            poisonDamage = _poisonDamage;

        startPoisonTime = (float)PhotonNetwork.time;
    }

    public void Ice(int _slowDownPercent)
    {
        isSlowDown = true;
       
        if (_slowDownPercent > slowDownPercent)
            slowDownPercent = _slowDownPercent;
           
        startSlowDownTime = (float)PhotonNetwork.time;
    }


    void Update()
    {
        if (photonView.isMine)
        {
                // 中毒
            if (isPoison && PhotonNetwork.time - lastPoisonTime >= 1)
            {
                lastPoisonTime = (float)PhotonNetwork.time;
                human.Poison(poisonDamage);
                // The end check runs after the damage is dealt, so the tick that crosses five
                // seconds still deals damage.
                if (PhotonNetwork.time - startPoisonTime >= 5)
                {
                    isPoison = false;
                    poisonDamage = 0;
                }
            }

            // 减速
            if (isSlowDown && PhotonNetwork.time - lastSlowDownTime >= 1)
            {
                lastSlowDownTime = (float)PhotonNetwork.time;
                // Slow-down is only timed out here, and slowDownPercent is cleared to 0 at expiry.
                // Because the check runs on one-second steps, the clearing can land up to about a
                // second late.
                if (PhotonNetwork.time - startSlowDownTime >= 5)
                {
                    isSlowDown = false;
                    slowDownPercent = 0;
                }
            }
        }
    }
}
