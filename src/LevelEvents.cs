/*
 * Runs the per-level flow of a flight level. LevelEnter resets timers and hint progress, puts the
 * controls back to their starting positions, starts the engine and sets each level's weather and
 * free-fuel distance. Each frame, Update counts down timers and drives three things in order: a
 * reverse-taxi hint sequence, a wrong-landing-area warning, and a tutorial hint script picked by
 * the level ID. Each script is a state machine over HintState or ReverseHintState. The Display
 * helpers show a step's message once and set a flag. The Remove helpers clear it, advance the step
 * and restart that step's timer. Update does nothing until LevelEnter has run, and LevelExit stops
 * it again.
 */
using UnityEngine;

public class LevelEvents : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so other components reach the most recently awakened LevelEvents through
    /// this static field.
    /// </summary>
    public static LevelEvents Instance;

    /// <summary>
    /// Copied from the level-select menu in LevelEnter. It picks both the weather and fuel case
    /// there and the hint script in Update.
    /// </summary>
    private int CurLevelID;

    /// <summary>
    /// Gates Update: it is set by LevelEnter and cleared by LevelExit, so no timers or hints run
    /// outside a level.
    /// </summary>
    private bool IsInLevel = false;
    /// <summary>
    /// Seconds since LevelEnter. It is read only by the level-2 twenty-second analytics check.
    /// </summary>
    private float TimeSinceLS = 0f;

    /// <summary>
    /// These totals run for the whole level and are reset only in LevelEnter, so TimeOffGround
    /// counts every airborne second, not only the current flight.
    /// </summary>
    private float TimeOffGround = 0f;
    private float TimeOnGround = 0f;
    private float TimeDoorLocked = 0f;

    /// <summary>
    /// Index of the current step in the level's tutorial script. Only the RemoveMsgAndAnim
    /// overloads advance it, and LevelEnter resets it to 0. A value past the last case of a script
    /// matches nothing, so the script goes quiet.
    /// </summary>
    private int _HintState = 0;
    public int HintState
    {
        get { return _HintState; }
        private set { _HintState = value; }
    }
    /// <summary>
    /// Seconds since the last tutorial step change. RemoveMsgAndAnim and ReloadMsgAndAnim reset it,
    /// and each step compares it against a minimum delay before showing and against a timeout
    /// before advancing.
    /// </summary>
    private float TimeSinceLHC = 0f;
    /// <summary>
    /// Set when the current step's message has been shown, so the per-frame Display call happens
    /// once per step rather than every frame.
    /// </summary>
    private bool HintDisplayed = false;
    /// <summary>
    /// True while the wrong-landing-area warning is on screen, so it is shown once per entry into
    /// that condition and stopped once on leaving it.
    /// </summary>
    private bool SecondaryHintDisplay = false;

    /// <summary>
    /// Keeps the reverse sequence running after NeedToReverse clears. It is set to 10 when
    /// NeedToReverse first appears and counts down only while NeedToReverse is false.
    /// </summary>
    private float ReverseHintTimeout = 0f;

    /// <summary>
    /// Step index of the reverse-taxi sequence (cases 0 to 4). It is reset to 0 in the else branch
    /// of Update only if a reverse message is still showing; otherwise it keeps its value until
    /// LevelEnter.
    /// </summary>
    private int _ReverseHintState = 0;
    public int ReverseHintState
    {
        get { return _ReverseHintState; }
        private set { _ReverseHintState = value; }
    }
    /// <summary>
    /// Seconds since the last reverse step change. It grows every in-level frame and is reset only
    /// by RemoveMsgAndAnimR.
    /// </summary>
    private float TimeSinceLHC_Reverse = 0f;
    private bool ReverseHintDisplayed = false;

    /// <summary>
    /// Publicly readable but set only in LevelEnter. It keeps its previous value when
    /// WeatherManager is missing or the level ID has no case.
    /// </summary>
    private float _CurLevelFreeFuelDistance;
    public float CurLevelFreeFuelDistance
    {
        get { return _CurLevelFreeFuelDistance; }
        private set { _CurLevelFreeFuelDistance = value; }
    }

    /// <summary>
    /// Makes the level-2 twenty-second takeoff check fire at most once per level entry.
    /// </summary>
    private bool HasLv2Recorded20 = false;

    // Use this for initialization
    void Awake()
    {
        // Registers this object as the shared instance before any Start or Update runs.
        Instance = this;
    }

    /// <summary>
    /// Resets all per-level state for the level chosen in the level-select menu. It must run before
    /// Update does anything, because it is the only place IsInLevel becomes true.
    /// </summary>
    public void LevelEnter()
    {
        CurLevelID = Menu_LevelSelect_NGUI.Instance.currentLevelID;

        IsInLevel = true;

        // Cleared here so that re-entering level 2 can log the twenty-second takeoff event again.
        HasLv2Recorded20 = false;

        TimeSinceLS = 0f;
        TimeSinceLHC = 0f;

        // Seatbelts start off on every level, which the level-2 seatbelt step later asks the
        // player to turn on.
        SwitchManager.Instance.SetSwitch("seatbelts", false, false);

        TimeOffGround = 0f;
        TimeOnGround = 0f;
        TimeDoorLocked = 0f;

        // Hint progress restarts from step 0 on each entry, so replaying a level replays its
        // tutorial from the beginning.
        HintState = 0;
        HintDisplayed = false;
        SecondaryHintDisplay = false;

        ReverseHintDisplayed = false;
        ReverseHintState = 0;
        ReverseHintTimeout = 0f;

        // The throttle lever and both gear sticks are put back to their starting positions.
        // Several hint steps read their PercentMovement to decide when to advance.
        Lever_3DNGUI.Instance.SetControlLock(true);
        Lever_3DNGUI.Instance.ResetPosition();

        //Not the best place, but start the plane engine
        Motorcycle_Controller.Instance.ToggleEngine(true);

        GearStick_LandingGear3D.Instance.ResetPosition();
        GearStick_DrivingGear3D.Instance.ResetPosition();

        // Without a WeatherManager the whole switch is skipped, so neither the weather nor the
        // free-fuel distance changes. For example, level 7 sets SetWeather(1f, true, 0.3f) and a
        // free-fuel distance of 2000.
        if (WeatherManager.Instance != null)
        {
            switch (CurLevelID)
            {
                case 1:
                    WeatherManager.Instance.SetWeather(1f, false, 0f);
                    CurLevelFreeFuelDistance = 6000;

                    // Only level 1 restarts the intro. Level 1's first hint step waits until
                    // IntroTopDarken is no longer active.
                    IntroTopDarken.Instance.ResetIntro();
                    break;
                case 2:
                    WeatherManager.Instance.SetWeather(0.7f, true, 0.2f);
                    CurLevelFreeFuelDistance = 5000;
                    break;
                case 3:
                    WeatherManager.Instance.SetWeather(0.5f, true, 0.5f);
                    CurLevelFreeFuelDistance = 4000;
                    break;
                case 4:
                    WeatherManager.Instance.SetWeather(0.5f, true, 0.8f);
                    CurLevelFreeFuelDistance = 5000;
                    break;
                case 5:
                    WeatherManager.Instance.SetWeather(0.4f, false, 0f);
                    CurLevelFreeFuelDistance = 6000;
                    break;
                case 6:
                    WeatherManager.Instance.SetWeather(0.8f, false, 0f);
                    CurLevelFreeFuelDistance = 4000;
                    break;
                case 7:
                    WeatherManager.Instance.SetWeather(1f, true, 0.3f);
                    CurLevelFreeFuelDistance = 2000;
                    break;
                case 8:
                    WeatherManager.Instance.SetWeather(0.7f, true, 0.8f);
                    CurLevelFreeFuelDistance = 4000;
                    break;
                case 9:
                    WeatherManager.Instance.SetWeather(0.5f, false, 0f);
                    CurLevelFreeFuelDistance = 5000;
                    break;
                case 10:
                    WeatherManager.Instance.SetWeather(0.2f, false, 0f);
                    CurLevelFreeFuelDistance = 4000;
                    break;
                case 11:
                    WeatherManager.Instance.SetWeather(0.7f, false, 0f);
                    CurLevelFreeFuelDistance = 6000;
                    break;
                case 12:
                    WeatherManager.Instance.SetWeather(1f, true, 0.2f);
                    CurLevelFreeFuelDistance = 3000;
                    break;
                case 13:
                    WeatherManager.Instance.SetWeather(0.6f, true, 0.6f);
                    CurLevelFreeFuelDistance = 1000;
                    break;
                case 14:
                    WeatherManager.Instance.SetWeather(1f, false, 0f);
                    CurLevelFreeFuelDistance = 4000;
                    break;
                case 15:
                    WeatherManager.Instance.SetWeather(1f, false, 0f);
                    CurLevelFreeFuelDistance = 5000;
                    break;
                case 16:
                    WeatherManager.Instance.SetWeather(0.2f, false, 0f);
                    CurLevelFreeFuelDistance = 3000;
                    break;
                case 17:
                    WeatherManager.Instance.SetWeather(0.7f, true, 0.1f);
                    CurLevelFreeFuelDistance = 5000;
                    break;
                case 18:
                    WeatherManager.Instance.SetWeather(0.4f, true, 0.4f);
                    CurLevelFreeFuelDistance = 3000;
                    break;
                case 19:
                    WeatherManager.Instance.SetWeather(1f, false, 0f);
                    CurLevelFreeFuelDistance = 5000;
                    break;
                case 20:
                    WeatherManager.Instance.SetWeather(0.2f, true, 1f);
                    CurLevelFreeFuelDistance = 4000;
                    break;
            }
        }

        // The control selection appears only when neither accelerometer nor analogue control is
        // set. It is given 3 when totalChainCrashes is at least 8 and 0 otherwise.
        if (!Persistent.self.accelerometer && !Persistent.self.analogue)
        {
            if (Persistent.self.totalChainCrashes >= 8)
            {
                ControlSelection_Manager.Instance.ShowControlSelection(true, 3);
                return;
            }
            ControlSelection_Manager.Instance.ShowControlSelection(true, 0);
        }

    }

    /// <summary>
    /// Unpauses, stops Update's work, clears NearLevelEnd and stops all indicator messages,
    /// animations and sounds. Hint state is left as it is, because LevelEnter resets it on the next
    /// entry.
    /// </summary>
    public void LevelExit()
    {
        // Unpausing first means the next LevelEnter does not start in a paused state left from the
        // pause menu.
        Persistent.self.TogglePause(false);
        IsInLevel = false;
        DistanceFromDest.Instance.NearLevelEnd = false;

        IntroTopDarken.Instance.EndOfTween();
        BatteryIndicator.Instance.StopAll();
        BatteryIndicator.Instance.ForceStopAllAnim();
        SoundHandler.StopAllSounds();
    }

    /// <summary>
    /// Reverse-sequence counterpart of DisplayMsgAndAnim. It marks ReverseHintDisplayed instead of
    /// HintDisplayed, so both sequences can track their own message. An animID below 0 shows the
    /// text without an animation.
    /// </summary>
    private void DisplayMsgAndAnimR(string msg, int animID)
    {
        BatteryIndicator.Instance.DisplayMsg(msg, true);
        if (animID >= 0) BatteryIndicator.Instance.MultiStepAnim(animID, true, true);
        ReverseHintDisplayed = true;
    }
    /// <summary>
    /// Clears the reverse message and its animation, then advances ReverseHintState and restarts
    /// TimeSinceLHC_Reverse. The next step's minimum delay is therefore measured from this call.
    /// </summary>
    private void RemoveMsgAndAnimR(int animID)
    {
        BatteryIndicator.Instance.StopTop(true);
        if (animID >= 0) BatteryIndicator.Instance.MultiStepAnim(animID, false);
        ReverseHintState++;
        TimeSinceLHC_Reverse = 0f;
        ReverseHintDisplayed = false;
    }

    /// <summary>
    /// Shows a tutorial step's message and optional animation, and sets HintDisplayed so the step's
    /// per-frame code does not show it again.
    /// </summary>
    private void DisplayMsgAndAnim(string msg, int animID)
    {
        BatteryIndicator.Instance.DisplayMsg(msg, true);
        if (animID >= 0) BatteryIndicator.Instance.MultiStepAnim(animID, true, true);
        HintDisplayed = true;
    }
    /// <summary>
    /// Array form for steps that use more than one animation, such as the GPS step of level 2.
    /// Negative entries are skipped.
    /// </summary>
    private void DisplayMsgAndAnim(string msg, int[] animID)
    {
        BatteryIndicator.Instance.DisplayMsg(msg, true);
        foreach (int i in animID) { if (i >= 0) BatteryIndicator.Instance.MultiStepAnim(i, true, true); }
        HintDisplayed = true;
    }
    /// <summary>
    /// Public: clears the current tutorial message and all animations without advancing HintState.
    /// The same step is shown again once its minimum delay passes, since TimeSinceLHC restarts at
    /// 0.
    /// </summary>
    public void ReloadMsgAndAnim()
    {
        BatteryIndicator.Instance.StopTop(true);
        BatteryIndicator.Instance.ForceStopAllAnim();
        TimeSinceLHC = 0f;
        HintDisplayed = false;
    }
    /// <summary>
    /// Ends the current tutorial step: it stops the top message and the step's animation, moves to
    /// the next step and restarts the step timer.
    /// </summary>
    private void RemoveMsgAndAnim(int animID)
    {
        BatteryIndicator.Instance.StopTop(true);
        if (animID >= 0) BatteryIndicator.Instance.MultiStepAnim(animID, false);
        HintState++;
        TimeSinceLHC = 0f;
        HintDisplayed = false;
    }
    /// <summary>
    /// Array form. Level 1's takeoff step passes {3, 21} because which of the two animations was
    /// started depends on the control mode, and stopping both covers either case.
    /// </summary>
    private void RemoveMsgAndAnim(int[] animID)
    {
        BatteryIndicator.Instance.StopTop(true);
        foreach (int i in animID) { if (i >= 0) BatteryIndicator.Instance.MultiStepAnim(i, false); }
        HintState++;
        TimeSinceLHC = 0f;
        HintDisplayed = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Nothing runs before LevelEnter or after LevelExit.
        if (!IsInLevel) return;

        float delta = Time.deltaTime;

        TimeSinceLS += delta;
        TimeSinceLHC += delta;
        TimeSinceLHC_Reverse += delta;

        // Ground and air times are mutually exclusive each frame, so their sum equals TimeSinceLS.
        TimeOffGround += Motorcycle_Controller.Instance.onGround ? 0f : delta;
        TimeOnGround += Motorcycle_Controller.Instance.onGround ? delta : 0f;
        TimeDoorLocked += Motorcycle_Controller.Instance.isDoorLocked ? delta : 0f;

        // The reverse sequence runs while the plane needs to reverse, or while the timeout is
        // still counting down, and never inside the landing area.
        if ((BodyTrigger.self.NeedToReverse == true || ReverseHintTimeout > 0f) && !BodyTrigger.inLandingArea)
        {
            //Reverse Indicator
            if (BodyTrigger.self.NeedToReverse == true && ReverseHintTimeout <= 0)
            {
                ReverseHintTimeout = 10f;
                SecondaryHintDisplay = false;
                BatteryIndicator.Instance.StopBot(10, true);
            }

            // For example, when NeedToReverse goes false with the timeout at 10, it drops by the
            // frame time each frame. After about 10 seconds it reaches 0 or less and the else
            // branch takes over. If NeedToReverse comes back earlier, the countdown pauses and is
            // not restarted at 10.
            if (ReverseHintTimeout > 0f && BodyTrigger.self.NeedToReverse == false) ReverseHintTimeout -= delta;

            // Each step waits a minimum time since the last step, shows its message once and
            // advances when its condition holds. A return exits Update entirely, so the warning
            // and tutorial code below are skipped for that frame.
            switch (ReverseHintState)
            {
                case 0:
                    if (TimeSinceLHC_Reverse < 0.5f) return;
                    if (!ReverseHintDisplayed) DisplayMsgAndAnimR("[000000]The plane is not facing the runway, you'll need to taxi the plane into position!\n\n[FF0000]Put the driving gear into reverse![-][-]", 2);
                    // Display and removal can both happen in the same frame if the driving gear is
                    // already out of forward.
                    if (ControlHandler.isForward == false) RemoveMsgAndAnimR(2);
                    break;
                case 1:
                    if (TimeSinceLHC_Reverse < 0.5f) return;
                    if (!ReverseHintDisplayed) DisplayMsgAndAnimR("[000000][FF0000]Switch to camera 3[-] to switch to the back of plane viewpoint![-]", 17);
                    // Advances only on time, 5 seconds after the previous step ended.
                    if (TimeSinceLHC_Reverse > 5f)
                        RemoveMsgAndAnimR(17);
                    break;
                case 2:
                    if (TimeSinceLHC_Reverse < 0.25f) return;
                    if (!ReverseHintDisplayed) DisplayMsgAndAnimR("[FF0000]Start the plane engines![-]", 0);
                    if (Persistent.self.engineStarted) RemoveMsgAndAnimR(0);
                    break;
                case 3:
                    if (TimeSinceLHC_Reverse < 0.25f) return;
                    if (!ReverseHintDisplayed) DisplayMsgAndAnimR("[000000][FF0000]Slowly increase the throttle[-] to taxi the plane in the direction which the driving gear is set to![-]", -1);
                    if (Lever_3DNGUI.Instance.PercentMovement.y >= 0.2f) RemoveMsgAndAnimR(-1);
                    break;
                case 4:
                    // Waits 4 seconds after the throttle step before suggesting the switch back to
                    // forward. It advances after a further second or as soon as the gear is
                    // forward.
                    if (TimeSinceLHC_Reverse < 4f) return;
                    if (!ReverseHintDisplayed) DisplayMsgAndAnimR("[000000]Slide the driving gear back into forward gear [228822]when ready[-] to go forward again![-]", 14);
                    if (TimeSinceLHC_Reverse > 5f || ControlHandler.isForward) RemoveMsgAndAnimR(14);
                    break;
            }
        }
        else
        {
            // Resets the sequence only if it ends while a message is on screen, clearing every
            // indicator message and animation.
            if (ReverseHintDisplayed == true)
            {
                ReverseHintTimeout = 0f;
                ReverseHintState = 0;
                ReverseHintDisplayed = false;
                BatteryIndicator.Instance.StopAll();
                BatteryIndicator.Instance.ForceStopAllAnim();
            }
        }

        // The warning needs all four conditions: near the destination, on the ground, outside the
        // landing area and forwardSpeed at most 100.
        if (DistanceFromDest.Instance.NearLevelEnd && Motorcycle_Controller.Instance.onGround && !BodyTrigger.inLandingArea && Motorcycle_Controller.Instance.forwardSpeed <= 100f)
        {
            if (SecondaryHintDisplay == false)
            {
                // Shown in slot 10, the same value that StopBot uses below and in the reverse
                // sequence to hide it.
                BatteryIndicator.Instance.DisplayMsg("[FF0000]You are not in the landing area! Taxi the plane to the runway marked with lights![-]", false, false, 0f, 10);
                SecondaryHintDisplay = true;
            }
        }
        else
        {
            if (SecondaryHintDisplay == true)
            {
                SecondaryHintDisplay = false;
                BatteryIndicator.Instance.StopBot(10, true);
            }
        }

        // Levels 1 to 4 run their scripts only with the tutorial enabled. Every other ID uses the
        // default joystick hint, which ignores tutorialEnabled.
        switch (CurLevelID)
        {
            case 1:
                if (Persistent.self.tutorialEnabled == true)
                {
                    switch (HintState)
                    {
                        case 0:
                            // For step 0 the timer counts from LevelEnter, so the message appears
                            // at 0.2 seconds or once the intro finishes, whichever is later.
                            if (TimeSinceLHC < 0.2f || IntroTopDarken.Instance.IsActive) return;
                            if (!HintDisplayed) DisplayMsgAndAnim("[000000]We're flying to the nearby island, it's just a [FF0000]short flight straight ahead[-] to get you started![-]", -1);
                            // Advances on time alone, 4 seconds after the timer last restarted.
                            if (TimeSinceLHC >= 4f) RemoveMsgAndAnim(-1);
                            break;
                        case 1:
                            if (TimeSinceLHC < 0.3f) return;
                            if (!HintDisplayed) DisplayMsgAndAnim("[000000]When you're ready to begin!\n\n[FF0000]Tap the ignition to start the plane engines.[-][-]", 0);
                            if (Persistent.self.engineStarted) RemoveMsgAndAnim(0);
                            break;
                        case 2:
                            if (TimeSinceLHC < 0.3f) return;
                            if (!HintDisplayed) DisplayMsgAndAnim("[000000]Next [FF0000]activate the cabin door lock.[-][-]", 7);
                            if (Motorcycle_Controller.Instance.isDoorLocked) RemoveMsgAndAnim(7);
                            break;
                        case 3:
                            if (TimeSinceLHC < 0.3f) return;
                            if (!HintDisplayed) DisplayMsgAndAnim("[000000]Now we can start moving the plane!\n\n[FF0000]Slide the engine throttle upwards.[-][-]", 1);
                            if (Lever_3DNGUI.Instance.PercentMovement.y > 0.2f) RemoveMsgAndAnim(1);
                            break;
                        case 4:
                            if (TimeSinceLHC < 0.3f) return;
                            if (!HintDisplayed) DisplayMsgAndAnim("[000000]This is the [3F9F22]accelerometer[-]!\n\nIt shows the [FF0000]current speed of the plane.[-][-]", 15);
                            if (TimeSinceLHC >= 3.6f) RemoveMsgAndAnim(15);
                            break;
                        case 5:
                            if (TimeSinceLHC < 0.3f) return;
                            if (!HintDisplayed) DisplayMsgAndAnim("[000000]This is the [3F9F22]Altimeter[-]!\n\nIt shows the [FF0000]plane altitude[-][-]", 16);
                            if (TimeSinceLHC >= 3.6f) RemoveMsgAndAnim(16);
                            break;
                        case 6:
                            if (TimeSinceLHC < 0.3f) return;
                            // The wording and animation follow the control mode, but the advance
                            // condition is the same: airborne with altitude at least 25.
                            if (Persistent.self.accelerometer == true)
                            {
                                if (!HintDisplayed) DisplayMsgAndAnim("[000000][FF0000]Tilt your device back[-] when the [3F9F22]speedometer[-] reaches [FF0000]200 knots![-][-]", 3);
                            }
                            else
                            {
                                if (!HintDisplayed) DisplayMsgAndAnim("[000000][FF0000]Pull the joystick down[-] when the [3F9F22]speedometer[-] reaches [FF0000]200 knots![-][-]", 21);
                            }
                            if (!Motorcycle_Controller.Instance.onGround && Motorcycle_Controller.Instance.altitude >= 25f) RemoveMsgAndAnim(new int[] { 3, 21 });
                            break;
                        case 7:
                            if (TimeSinceLHC < 0.3f) return;
                            if (Persistent.self.accelerometer == true)
                            {
                                if (!HintDisplayed) DisplayMsgAndAnim("[000000]Great job!\n\nKeep tilting back until you reach a safe altitude of atleast [FF0000]1000 feet[-]![-]", -1);
                            }
                            else
                            {
                                if (!HintDisplayed) DisplayMsgAndAnim("[000000]Great job!\n\nKeep pulling down until you reach a safe altitude of atleast [FF0000]1000 feet[-]![-]", -1);
                            }
                            // Advances at altitude above 250, or immediately once the plane is
                            // near the destination.
                            if (Motorcycle_Controller.Instance.altitude > 250f || DistanceFromDest.Instance.NearLevelEnd) RemoveMsgAndAnim(-1);
                            break;
                        case 8:
                            // Once NearLevelEnd is true the delay no longer applies and the
                            // removal condition holds at once. Steps 8 and 9 are then each shown
                            // and removed within a frame, and step 10 advances straight away, so
                            // the script reaches the landing step 11.
                            if (TimeSinceLHC < 0.5f && DistanceFromDest.Instance.NearLevelEnd == false) return;
                            if (!HintDisplayed) DisplayMsgAndAnim("[000000][FF0000]Raise the landing gear![-]\n\nLeaving it lowered during flight will slow the plane!", 4);
                            if ((GearStick_LandingGear3D.Instance.PercentMovement.y >= 1f && TimeSinceLHC > 4.6f) || DistanceFromDest.Instance.NearLevelEnd) RemoveMsgAndAnim(4);
                            break;
                        case 9:
                            if (TimeSinceLHC < 2f && DistanceFromDest.Instance.NearLevelEnd == false) return;
                            if (!HintDisplayed) DisplayMsgAndAnim("[000000]For this flight we're [FF0000]flying to the island up ahead[-].[-]", -1);
                            if (TimeSinceLHC > 10f || DistanceFromDest.Instance.NearLevelEnd) RemoveMsgAndAnim(-1);
                            break;
                        case 10:
                            // Shows nothing; it only holds the script until the plane is near the
                            // destination.
                            if (DistanceFromDest.Instance.NearLevelEnd == false) return;
                            RemoveMsgAndAnim(-1);
                            break;
                        case 11:
                            if (TimeSinceLHC < 1f) return;
                            if (!HintDisplayed) DisplayMsgAndAnim("[000000][FF0000]Approaching landing zone![-]\n\nSlow the plane to the [289A4A]green[-] zone on the speedometer![-]", 5);
                            // Advances when the throttle is below 0.4, or early if the plane is
                            // already on the ground in the landing area.
                            if (Lever_3DNGUI.Instance.PercentMovement.y < 0.4f || (BodyTrigger.inLandingArea && Motorcycle_Controller.Instance.onGround)) RemoveMsgAndAnim(5);
                            break;
                        case 12:
                            if (TimeSinceLHC < 0.5f) return;
                            if (!HintDisplayed) DisplayMsgAndAnim("[000000][FF0000]Lower the landing gear[-] in preperation for landing![-]", 6);
                            if (Motorcycle_Controller.Instance.isLandingGearDown || (BodyTrigger.inLandingArea && Motorcycle_Controller.Instance.onGround)) RemoveMsgAndAnim(6);
                            break;
                        case 13:
                            // Waits for the closer SuperNearLevelEnd flag rather than
                            // NearLevelEnd.
                            if (DistanceFromDest.Instance.SuperNearLevelEnd == false) return;
                            if (!HintDisplayed) DisplayMsgAndAnim("[000000]Your altitude is too high for landing! [FF0000]Lower your altitude to atleast 1000 feet![-][-]", -1);
                            if (Motorcycle_Controller.Instance.altitude <= 250f || (BodyTrigger.inLandingArea && Motorcycle_Controller.Instance.onGround)) RemoveMsgAndAnim(-1);
                            break;
                        case 14:
                            // The final step appears only when on the ground inside the landing
                            // area, and it advances when the engine is off. Step 15 has no case,
                            // so the script ends there.
                            if (TimeSinceLHC < 1f || Motorcycle_Controller.Instance.onGround == false || BodyTrigger.inLandingArea == false) return;
                            if (!HintDisplayed) DisplayMsgAndAnim("[000000]When the plane has [FF0000]stopped on the runway[-] stop the engines to end the level![-]", 0);
                            if (!Persistent.self.engineStarted) RemoveMsgAndAnim(0);
                            break;
                    }
                }
                break;
            case 2:
                // Runs on the first frame at or after 20 seconds. For example, with TimeSinceLS
                // 20.01 and TimeOnGround 18.5, 18.5 is at least 18.01, so the event is logged
                // because the plane was airborne for under about 2 seconds.
                if (TimeSinceLS >= 20f && !HasLv2Recorded20)
                {
                    HasLv2Recorded20 = true;
                    if (TimeOnGround >= TimeSinceLS - 2f)
                        GoogleAnalytics.Instance.LogEvent("20s takeoff level 2", "Player took longer than 20 seconds to take off!", "", 0);
                }

                if (Persistent.self.tutorialEnabled == true)
                {
                    switch (HintState)
                    {
                        case 0:
                            if (TimeSinceLHC < 0.3f) return;
                            if (!HintDisplayed) DisplayMsgAndAnim("[000000]Use what you've learned from your first flight to [FF0000]start the plane and take off[-]![-]", -1);
                            if (Lever_3DNGUI.Instance.PercentMovement.y >= 0.1f) RemoveMsgAndAnim(-1);
                            break;
                        case 1:
                            // The delay applies only to a first-time joystick player. Otherwise
                            // the step passes the return and its removal condition is already
                            // true, so it advances in the same frame.
                            if (TimeSinceLHC < 0.3f && Persistent.self.accelerometer == false && Persistent.self.neverCompletedLevelWithJoystick) return;
                            if (!HintDisplayed) DisplayMsgAndAnim("[000000]You're now using [FF0000]Joystick[-] controls!\n\nPull the Joystick down to takeoff![-]", 21);
                            if (TimeSinceLHC >= 6f || Persistent.self.accelerometer == true || Persistent.self.neverCompletedLevelWithJoystick == false) RemoveMsgAndAnim(21);
                            break;
                        case 2:
                            if (TimeSinceLHC < 1f) return;
                            if (!HintDisplayed) DisplayMsgAndAnim("[000000]Using the seatbelt indicator is important for a high pilot rating!\n\n[228822]Tap the seatbelt light now![-][-]", 12);
                            // Advances when the seatbelt is on, when near the destination, or when
                            // the plane is airborne with more than 8 seconds of total time off the
                            // ground.
                            if (Motorcycle_Controller.Instance.isSeatbeltOn || DistanceFromDest.Instance.NearLevelEnd || (TimeOffGround > 8f && Motorcycle_Controller.Instance.onGround == false)) RemoveMsgAndAnim(12);
                            break;
                        case 3:
                            if (TimeSinceLHC < 5f && DistanceFromDest.Instance.NearLevelEnd == false) return;
                            if (!HintDisplayed) DisplayMsgAndAnim("[000000]Turn the seatbelt light on when making any large maneuvers!\n\n[FF0000]Your passengers don't want to be thrown around![-][-]", -1);
                            if (TimeSinceLHC > 15f || DistanceFromDest.Instance.NearLevelEnd) RemoveMsgAndAnim(-1);
                            break;
                        case 4:
                            if (TimeSinceLHC < 3f && DistanceFromDest.Instance.NearLevelEnd == false) return;
                            if (!HintDisplayed) DisplayMsgAndAnim("[000000]Keeping seatbelts on [FF0000]too long while the plane is idle[-] will also make your passengers angry!\n\n[228822]Only keep the seatbelt light on when necessary![-][-]", -1);
                            if (TimeSinceLHC > 15f || DistanceFromDest.Instance.NearLevelEnd) RemoveMsgAndAnim(-1);
                            break;
                        case 5:
                            // Returns only while airborne, within 2 seconds and not near the end,
                            // so on the ground the GPS hint shows with no delay.
                            if (TimeSinceLHC < 2f && Motorcycle_Controller.Instance.onGround == false && DistanceFromDest.Instance.NearLevelEnd == false) return;
                            if (!HintDisplayed) DisplayMsgAndAnim("[000000][FF0000]Follow the GPS arrow[-] to reach your destination.\n\n\n\n[-]", new int[] { 9, 18 });
                            if (TimeSinceLHC > 8f || DistanceFromDest.Instance.NearLevelEnd) RemoveMsgAndAnim(new int[] { 9, 18 });
                            break;
                        case 6:
                            if (TimeSinceLHC < 2f && DistanceFromDest.Instance.NearLevelEnd == false) return;
                            if (!HintDisplayed) DisplayMsgAndAnim("[000000]This is the [FF0000]distance[-] from the destination airport.[-]", 19);
                            if (TimeSinceLHC > 8f || DistanceFromDest.Instance.NearLevelEnd) RemoveMsgAndAnim(19);
                            break;
                        case 7:
                            if (TimeSinceLHC < 2f && DistanceFromDest.Instance.NearLevelEnd == false) return;
                            if (!HintDisplayed) DisplayMsgAndAnim("[000000]This is the [FF0000]altitude[-] of the plane.[-]", 20);
                            if (TimeSinceLHC > 8f || DistanceFromDest.Instance.NearLevelEnd) RemoveMsgAndAnim(20);
                            break;
                    }
                }
                break;
            case 3:
                if (Persistent.self.tutorialEnabled == true)
                {
                    switch (HintState)
                    {
                        case 0:
                            if (TimeSinceLHC < 0.3f && Persistent.self.accelerometer == false && Persistent.self.neverCompletedLevelWithJoystick) return;
                            if (!HintDisplayed) DisplayMsgAndAnim("[000000]You're now using [FF0000]Joystick[-] controls!\n\nPull the Joystick down to takeoff![-]", 21);
                            if (TimeSinceLHC >= 6f || Persistent.self.accelerometer == true || Persistent.self.neverCompletedLevelWithJoystick == false) RemoveMsgAndAnim(21);
                            break;
                        case 1:
                            if (TimeSinceLHC < 0.5f && DistanceFromDest.Instance.NearLevelEnd == false) return;
                            if (!HintDisplayed) DisplayMsgAndAnim("[000000]The plane is equiped with cameras to give extra vision around the plane.\n\n[228822]These buttons switch between camera viewpoints![-][-]", 13);
                            if (TimeSinceLHC > 11f || DistanceFromDest.Instance.NearLevelEnd) RemoveMsgAndAnim(13);
                            break;
                        case 2:
                            if (TimeSinceLHC < 0.5f && DistanceFromDest.Instance.NearLevelEnd == false) return;
                            if (!HintDisplayed) DisplayMsgAndAnim("[000000]Additional viewpoints can be helpful with [FF0000]landing[-], [FF0000]turning[-] or [FF0000]reversing[-] on the ground (taxiing)[-]", -1);
                            if (TimeSinceLHC > 9f || DistanceFromDest.Instance.NearLevelEnd) RemoveMsgAndAnim(-1);
                            break;
                    }
                }
                break;
            case 4:
                if (Persistent.self.tutorialEnabled == true)
                {
                    switch (HintState)
                    {
                        case 0:
                            // In level 4 the delay returns only while on the ground and not near
                            // the end. Most steps also advance once the plane is airborne with at
                            // least 3 seconds of total air time, which skips the ground taxiing
                            // steps after takeoff.
                            if (TimeSinceLHC < 0.5f && DistanceFromDest.Instance.NearLevelEnd == false && Motorcycle_Controller.Instance.onGround == true) return;
                            if (!HintDisplayed) DisplayMsgAndAnim("[000000]The plane is not facing the runway, you'll need to taxi the plane into position!\n\n[FF0000]Put the driving gear into reverse![-][-]", 2);
                            if (ControlHandler.isForward == false || DistanceFromDest.Instance.NearLevelEnd || (TimeOffGround >= 3f && Motorcycle_Controller.Instance.onGround == false)) RemoveMsgAndAnim(2);
                            break;
                        case 1:
                            if (TimeSinceLHC < 0.5f && DistanceFromDest.Instance.NearLevelEnd == false && Motorcycle_Controller.Instance.onGround == true) return;
                            if (!HintDisplayed) DisplayMsgAndAnim("[000000][FF0000]Switch to camera 3[-] to switch to the back of plane viewpoint![-]", 17);
                            // Advances when camera 3 is active; near the end alone does not
                            // advance this step.
                            if (DockToCameraPoint.Instance.CurActiveCam == 3 || (TimeOffGround >= 3f && Motorcycle_Controller.Instance.onGround == false)) RemoveMsgAndAnim(17);
                            break;
                        case 2:
                            if (TimeSinceLHC < 1f && DistanceFromDest.Instance.NearLevelEnd == false && Motorcycle_Controller.Instance.onGround == true) return;
                            if (!HintDisplayed) DisplayMsgAndAnim("[FF0000]Start the plane engines![-]", 0);
                            if (Persistent.self.engineStarted == true || DistanceFromDest.Instance.NearLevelEnd || (TimeOffGround >= 3f && Motorcycle_Controller.Instance.onGround == false)) RemoveMsgAndAnim(0);
                            break;
                        case 3:
                            if (TimeSinceLHC < 1f && DistanceFromDest.Instance.NearLevelEnd == false && Motorcycle_Controller.Instance.onGround == true) return;
                            if (!HintDisplayed) DisplayMsgAndAnim("[000000][FF0000]Slowly increase the throttle[-] to taxi the plane in the direction which the driving gear is set to![-]", 1);
                            if (Lever_3DNGUI.Instance.PercentMovement.y >= 0.2f || DistanceFromDest.Instance.NearLevelEnd || (TimeOffGround >= 3f && Motorcycle_Controller.Instance.onGround == false)) RemoveMsgAndAnim(1);
                            break;
                        case 4:
                            if (TimeSinceLHC < 0.3f) return;
                            // With analogue control the joystick alignment hint is shown and
                            // removed after 5 seconds. Otherwise the step advances on the first
                            // frame past 0.3 seconds without showing anything.
                            if (Persistent.self.analogue)
                            {
                                if (!HintDisplayed) DisplayMsgAndAnim("[000000]Pull the [FF0000]joystick[-] to align the plane with the runway[-]", 22);
                            }
                            else
                            {
                                RemoveMsgAndAnim(-1);
                            }
                            if (TimeSinceLHC >= 5f) RemoveMsgAndAnim(22);
                            break;
                        case 5:
                            if (TimeSinceLHC < 4f && DistanceFromDest.Instance.NearLevelEnd == false && Motorcycle_Controller.Instance.onGround == true) return;
                            if (!HintDisplayed) DisplayMsgAndAnim("[000000]Slide the driving gear back into forward gear [228822]when ready[-] to go forward again![-]", 14);
                            if (TimeSinceLHC > 14f || DistanceFromDest.Instance.NearLevelEnd || (TimeOffGround >= 3f && Motorcycle_Controller.Instance.onGround == false)) RemoveMsgAndAnim(14);
                            break;
                        case 6:
                            // Holds until the plane leaves the ground, then advances to the fuel
                            // warning.
                            if (Motorcycle_Controller.Instance.onGround == true) return;
                            RemoveMsgAndAnim(-1);
                            break;
                        case 7:
                            // The fuel warning comes 15 seconds after takeoff, or at once when
                            // near the end, and is removed at 23 seconds or when near the end.
                            if (TimeSinceLHC < 15f && DistanceFromDest.Instance.NearLevelEnd == false) return;
                            if (!HintDisplayed) DisplayMsgAndAnim("[000000][FF0000]Watch your fuel![-]\n\nCheck out the [0096EF]help menu[-] for tips on keeping your fuel consumption low![-]", -1);
                            if (TimeSinceLHC > 23f || DistanceFromDest.Instance.NearLevelEnd) RemoveMsgAndAnim(-1);
                            break;
                    }
                }
                break;
            default:
                // Applies to every level ID other than 1 to 4, but only for analogue players who
                // have never completed a level with the joystick. It advances once airborne with
                // altitude at least 25, leaving HintState at 1, where no case matches.
                if (Persistent.self.analogue && Persistent.self.neverCompletedLevelWithJoystick)
                {
                    switch (HintState)
                    {
                        case 0:
                            if (TimeSinceLHC < 0.3f) return;
                            if (!HintDisplayed) DisplayMsgAndAnim("[000000]You're now using [FF0000]Joystick[-] controls!\n\nPull the Joystick down to takeoff![-]", 21);
                            if (Motorcycle_Controller.Instance.onGround == false && Motorcycle_Controller.Instance.altitude >= 25f) RemoveMsgAndAnim(21);
                            break;
                    }
                }
                break;
        }
    }
}
