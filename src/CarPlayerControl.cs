/*
 * Feeds on-screen input into SimpleCarController for a car whose driver is online;
 * Car.DriverOnLine adds it and calls Initialized. Only for a local driver does it find the
 * MobileController, reset it and pass its motor and steer input to Drive every frame; otherwise
 * Update does nothing.
 */
using CnControls;
using UnityEngine;
using UnityEngine.UI;

public class CarPlayerControl : MonoBehaviour 
{
    // ============================================================================PublicData
    private SimpleCarController simpleCarController;

    // ============================================================================PrivateData
    private MobileController mobileController;
    private bool isMine;

    // ============================================================================LifeCycle

    private void Awake()
    {
        simpleCarController = GetComponent<SimpleCarController>();
    }

    public void Initialized(bool _isMine)
    {
        isMine = _isMine;
        if (isMine)
        {
            mobileController = GameObject.FindWithTag("MobileController").GetComponent<MobileController>();
            mobileController.Reset();
        }
    }

    private void Update()
    {
        if (isMine)
        {
            if (mobileController)
            {
                simpleCarController.Drive(mobileController.motorInput, mobileController.steerInput);
            }
        } 
    }
}
