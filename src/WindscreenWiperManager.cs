/*
 * Sweeps a set of windscreen wipers out to 90 degrees and back, then repeats after a pause set by
 * SetWiperSpeed. RotationPercentage is the shared sweep position from 0 to 1. TargetPercentage
 * shows whether the wipers are heading out (1) or back (0). While both are 0 the wipers rest and a
 * timer counts toward the next sweep, and a speed of zero or less freezes everything.
 */
using UnityEngine;
using System.Collections.Generic;

public class WindscreenWiperManager : MonoBehaviour
{
    public List<GameObject> WindScreenWipers = new List<GameObject>();
    public static WindscreenWiperManager Instance;

    private float _RotationSpeed;
    public float RotationSpeed
    {
        get { return _RotationSpeed; }
        set { _RotationSpeed = value; }
    }

    private float _RotationInterval;
    public float RotationInterval
    {
        get { return _RotationInterval; }
        set { _RotationInterval = value; }
    }

    private float RotationPercentage, TargetPercentage;

    private float TimeSinceLastClean;

    void Awake()
    {
        Instance = this;

        // With fewer than two wipers the component removes itself and no sweeping happens.
        if (WindScreenWipers.Count < 2)
        {
            Debug.LogWarning("Not enough Windscreen wipers defined for WindScreenWipers!", gameObject);
            Destroy(this);
        }
    }

    public void SetWiperSpeed(float Speed, float Interval)
    {
        RotationSpeed = Speed;
        RotationInterval = Interval;
        // Setting the timer to the full interval makes the first sweep start on the next idle
        // frame instead of after a wait.
        TimeSinceLastClean = RotationInterval;
    }

    void Update()
    {
        if (RotationSpeed <= 0)
        {
            return;
        }
        
        // A sweep is in progress when either value is above 0; otherwise the idle branch below
        // runs.
        if (RotationPercentage > 0 || TargetPercentage > 0)
        {
            // Both ends are clamped, so exactly 0 or 1 only occurs on the first frame of a sweep
            // out or back, and the wiper sound plays once per direction.
            if (RotationPercentage == 0 || RotationPercentage == 1)
            {
                SoundHandler.playClip( SoundHandler.self.clip_windscreen, true );
            }

            if (TargetPercentage >= 1)
            {
                // Speed is in sweeps per second, so at speed 2 each leg takes 0.5 seconds.
                // Reaching 1 clamps the value and flips the target so the next frames sweep back.
                RotationPercentage += RotationSpeed * Time.deltaTime;

                if (RotationPercentage >= 1)
                {
                    RotationPercentage = 1;
                    TargetPercentage = 0;
                }
            }
            else
            {
                RotationPercentage -= RotationSpeed * Time.deltaTime;

                if (RotationPercentage <= 0)
                {
                    RotationPercentage = 0;
                    // Resetting the timer here starts the rest interval from the moment the wipers
                    // return home.
                    TimeSinceLastClean = 0;
                }
            }

            foreach (GameObject Wiper in WindScreenWipers)
            {
                Vector3 CurRotation = Wiper.transform.localRotation.eulerAngles;
                // Only the local z angle changes: 0.5 gives -45 degrees and 1 gives -90, while x
                // and y keep their current values.
                Wiper.transform.localRotation = Quaternion.Euler(new Vector3(CurRotation.x, CurRotation.y, -RotationPercentage * 90f));
            }
        }
        else if (RotationInterval > 0)
        {
            TimeSinceLastClean += Time.deltaTime;
            
            // For example, with an interval of 4 the wipers rest about 4 seconds after each return
            // before sweeping again.
            if (TimeSinceLastClean >= RotationInterval)
            {
                TargetPercentage = 1;
            }
        }
    }
}
