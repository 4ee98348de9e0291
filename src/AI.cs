/*
 * Drives a vehicle along a path through whichever SWS mover is attached, using splineMove when
 * present and otherwise navMove. Entering a trigger pauses the mover and leaves it set to a slow
 * speed. Leaving a trigger resumes it, and a collider whose name contains "AI" also starts the
 * last part of a stepped speed-up. The public Stop, Resume and SetNormalSpeed calls drive the same
 * mover. CanMove mirrors whether the mover was last paused or resumed, and the speed steps are
 * chained by name-based Invoke calls 0.5 seconds apart.
 */
using UnityEngine;

public class AI : MonoBehaviour
{

    /// <summary>
    /// Declared in the class, so it hides the inherited Object.name; it holds the name of the
    /// collider most recently entered or exited.
    /// </summary>
    public string name;
    public static AI instance;
    public bool CanMove;

    #region MonoBehaviour CallBacks

    void Awake()
    {
        // The call changes the global physics matrix for every object on layers 10 and 11, not
        // only this one, and each AI instance repeats it.
        Physics.IgnoreLayerCollision(10, 11);
       
        CanMove = true;
    }

    void OnTriggerEnter(Collider col)
    {
        name = col.name;
        // GetComponentInChildren also searches this object itself, so the Sensor may sit on the
        // root or on a child.
        GetComponentInChildren<Sensor>().targetName = name;
        // When splineMove is absent, navMove is assumed to exist; with neither component present
        // the else branch throws.
        if (GetComponent<SWS.splineMove>())
        {
            GetComponent<SWS.splineMove>().Pause(-1);
        }
        else
        {
            GetComponent<SWS.navMove>().Pause(-1);
        }
        CanMove = false;
        if (GetComponent<SWS.splineMove>())
        {
            // The mover stays paused but now carries 0.3 as its speed, so a later Resume or
            // trigger exit restarts it slowly unless another speed is set first.
            GetComponent<SWS.splineMove>().ChangeSpeed(0.3f);
        }
        else
        {
            GetComponent<SWS.navMove>().ChangeSpeed(0.3f);
        }
        GetComponent<WheelRotation>().Speed = 1f;


    }

    public void Stop()
    {
        if (GetComponent<SWS.splineMove>())
        {
            GetComponent<SWS.splineMove>().Pause(-1);
        }
        else
        {
            GetComponent<SWS.navMove>().Pause(-1);
        }
        CanMove = false;
    }

    /// <summary>
    /// Jumps straight to full speed 4 (wheel speed 3) instead of using the 0.5-second ramp that
    /// SetNormalSpeed starts.
    /// </summary>
    public void Resume()
    {
        if (GetComponent<SWS.splineMove>())
        {
            GetComponent<SWS.splineMove>().Resume();
        }
        else
        {
            GetComponent<SWS.navMove>().Resume();
        }
        CanMove = true;
        GetComponent<WheelRotation>().enabled = true;
        if (GetComponent<SWS.splineMove>())
        {
            GetComponent<SWS.splineMove>().ChangeSpeed(4);
        }
        else
        {
            GetComponent<SWS.navMove>().ChangeSpeed(4);
        }
        GetComponent<WheelRotation>().Speed = 3f;

    }
    void OnTriggerExit(Collider col)
    {
        // Resuming keeps whatever speed was last set, which is 0.3 after OnTriggerEnter, until a
        // speed method runs.
        name = col.name;
        if (GetComponent<SWS.splineMove>())
        {
            GetComponent<SWS.splineMove>().Resume();
        }
        else
        {
            GetComponent<SWS.navMove>().Resume();
        }
        CanMove = true;
        GetComponent<WheelRotation>().enabled = true;

        // For an "AI" collider the speed goes 2, then 4 after 0.5 seconds, skipping the 1 and 1.5
        // steps.
        if (col.name.Contains("AI"))
        {
            SetMid2Speed();
        }
    }

    /// <summary>
    /// Starts the ramp: 1 now, 1.5 at 0.5 s, 2 at 1.0 s and 4 at 1.5 s, with wheel speeds 1, 1.5, 2
    /// and 3. Invoke looks the methods up by their string names, so renaming them breaks the chain
    /// silently.
    /// </summary>
    public void SetNormalSpeed()
    {
        if (GetComponent<SWS.splineMove>())
        {
            GetComponent<SWS.splineMove>().ChangeSpeed(1f);
        }
        else
        {
            GetComponent<SWS.navMove>().ChangeSpeed(1f);
        }
        GetComponent<WheelRotation>().Speed = 1f;
        Invoke("SetMid1Speed", 0.5f);
    }

    void SetMid1Speed()
    {
        if (GetComponent<SWS.splineMove>())
        {
            GetComponent<SWS.splineMove>().ChangeSpeed(1.5f);
        }
        else
        {
            GetComponent<SWS.navMove>().ChangeSpeed(1.5f);
        }
        GetComponent<WheelRotation>().Speed = 1.5f;
        Invoke("SetMid2Speed", 0.5f);
    }

    void SetMid2Speed()
    {
        if (GetComponent<SWS.splineMove>())
        {
            GetComponent<SWS.splineMove>().ChangeSpeed(2f);
        }
        else
        {
            GetComponent<SWS.navMove>().ChangeSpeed(2f);
        }
        GetComponent<WheelRotation>().Speed = 2f;
        Invoke("SetForwardSpeed", 0.5f);
    }

    void SetForwardSpeed()
    {
        if (GetComponent<SWS.splineMove>())
        {
            GetComponent<SWS.splineMove>().ChangeSpeed(4f);
        }
        else
        {
            GetComponent<SWS.navMove>().ChangeSpeed(4f);
        }
        // Wheel speed stays at 3 here while the mover runs at 4, matching Resume.
        GetComponent<WheelRotation>().Speed = 3f;
    }

    #endregion





	
}
