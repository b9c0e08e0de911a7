using UnityEngine;

/// <summary>
/// Gathers flight stats each frame during a level, then GeneratePilotReport turns them into
/// passenger feedback and a rating and resets for the next flight.
/// </summary>
public class ScoreJudgement : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so if there are several instances the last one to wake wins.
    /// </summary>
    public static ScoreJudgement Instance;

    private float _TurnWithoutSeatbelt;
    /// <summary>
    /// Setters are private, so only this class adds to or resets the stats and other classes only
    /// read them.
    /// </summary>
    public float TurnWithoutSeatbelt
    {
        get { return _TurnWithoutSeatbelt; }
        private set { _TurnWithoutSeatbelt = value; }
    }

    private float _NoTurnWithSeatbelt;
    public float NoTurnWithSeatbelt
    {
        get { return _NoTurnWithSeatbelt; }
        private set { _NoTurnWithSeatbelt = value; }
    }

    private float _TimeComUsed;
    public float TimeComUsed
    {
        get { return _TimeComUsed; }
        private set { _TimeComUsed = value; }
    }

    private bool _DidHitGroundNoWheels;
    public bool DidHitGroundNoWheels
    {
        get { return _DidHitGroundNoWheels; }
        private set { _DidHitGroundNoWheels = value; }
    }

    private float _TotalGroundScrapeTime;
    public float TotalGroundScrapeTime
    {
        get { return _TotalGroundScrapeTime; }
        private set { _TotalGroundScrapeTime = value; }
    }

    private float _TotalLowFlightTime;
    public float TotalLowFlightTime
    {
        get { return _TotalLowFlightTime; }
        private set { _TotalLowFlightTime = value;  }
    }

    private float _TotalDangerousNearTerrain;
    public float TotalDangerousNearTerrain
    {
        get { return _TotalDangerousNearTerrain; }
        private set { _TotalDangerousNearTerrain = value; }
    }

    private float _HardestLandingPressure;
    public float HardestLandingPressure
    {
        get { return _HardestLandingPressure; }
        private set { _HardestLandingPressure = value; }
    }

    /// <summary>
    /// 1 means undamaged. Damage only subtracts and nothing here clamps it, so it can fall below 0.
    /// </summary>
    private float _PlaneDamage = 1f;
    public float PlaneDamage
    {
        get { return _PlaneDamage; }
        private set { _PlaneDamage = value; }
    }

    /// <summary>
    /// Reset clears this list in place rather than replacing it.
    /// </summary>
    private BetterList<string> _PassengerFeedback = new BetterList<string>();
    public BetterList<string> PassengerFeedback
    {
        get { return _PassengerFeedback; }
        private set { _PassengerFeedback = value; }
    }

    /// <summary>
    /// Counts only unpaused time, and keeps fall damage off for the first 5 seconds.
    /// </summary>
    private float TimeInLevel = 0f;

	void Awake () {
        Instance = this;
	}

    /// <summary>
    /// Puts back the start-of-flight state: damage to 1, counters to 0, feedback emptied.
    /// GeneratePilotReport calls it only after handing the results to FlightReview, because it
    /// wipes everything the report reads.
    /// </summary>
    private void ResetAllValues()
    {
        TurnWithoutSeatbelt = 0f;
        NoTurnWithSeatbelt = 0f;
        TimeComUsed = 0f;
        DidHitGroundNoWheels = false;
        TotalGroundScrapeTime = 0f;
        TotalLowFlightTime = 0f;
        TotalDangerousNearTerrain = 0f;
        HardestLandingPressure = 0f;
        PlaneDamage = 1f;
        TimeInLevel = 0f;
        PassengerFeedback.Clear();
    }

	/// <summary>
	/// Controller state is read once per frame. Every timer grows by Time.deltaTime, so all of them
	/// are in seconds.
	/// </summary>
	void Update ()
    {
        float speedDownward = Motorcycle_Controller.Instance.fallingSpeed;
        float fallingSpeedMax = Motorcycle_Controller.Instance.maxFallingSpeed;
        float forwardSpeed = Motorcycle_Controller.Instance.forwardSpeed;
        float forwardSpeedMax = Motorcycle_Controller.Instance.maxSpeed;
        float pitch = Motorcycle_Controller.Instance.getPitchDegrees();
        float roll = Motorcycle_Controller.Instance.getRollDegrees();
        bool lowAltitude = Motorcycle_Controller.Instance.lowAltitudeActive;
        bool terrainHitActive = Motorcycle_Controller.Instance.terrainHitActive;

        // this is incase the pilot pauses the game during the level, so the time isn't counted
        if (!Persistent.self.paused)
            TimeInLevel += Time.deltaTime;

        // At the very beginning of the level it drops the pilot down from the current level to the next level, drops by 25 units|meters and the
        // falling speed can be high, this makes sure not to count this as damage
        if (speedDownward >= 25f && TimeInLevel >= 5f)
        {
            // Applied per second while falling at 25 or more, 0.03 a frame at 30 frames a second.
            // Falling at 50 with a max of 100 removes 0.5 * 0.9 = 0.45 each second.
            PlaneDamage -= (speedDownward / fallingSpeedMax) * 0.9f * Time.deltaTime;
        }

        // If the pilot is hitting the ground with the landing gear up anytime during the flight, 
        // the plane is going to be damaged
        if (!Motorcycle_Controller.Instance.isLandingGearDown && Motorcycle_Controller.Instance.onGround)
        {
            // Faster the plane is moving the faster the damage will occur
            PlaneDamage -= (forwardSpeed / forwardSpeedMax)* 0.15f * Time.deltaTime;

            // A gear-up touch counts as landing without wheels only inside the landing area.
            // Anywhere else it only costs damage, e.g. speed 40 of max 80 removes 0.075 per
            // second.
            if (BodyTrigger.inLandingArea)
                DidHitGroundNoWheels = true;
        }

        // If the pilot doesn't use the seatbelt indicator when the plane is tilted beyond these values,
        // the passengers will get angry over being thrown around the cabin
        if (!Motorcycle_Controller.Instance.isSeatbeltOn)
        {
            // Roll beyond ±20 or pitch beyond ±10 counts as turning. The else-if keeps one frame
            // from being counted twice.
            if (roll >= 20f || roll <= -20f)
            {
                TurnWithoutSeatbelt += Time.deltaTime;
            }
            else if (pitch >= 10f || pitch <= -10f)
            {
                TurnWithoutSeatbelt += Time.deltaTime;
            }
        }
        // But if its turned on when the plane is steady, the passengers will get angry that they can't
        // use the toilets
        else
        {
            // With the belt on, a frame counts as steady only if roll is within ±5 and pitch is
            // within ±2, so a banked turn is not steady.
            if (roll <= 5f && roll >= -5f)
            {
                if (pitch <= 2f && pitch >= -2f)
                    NoTurnWithSeatbelt += Time.deltaTime;
            }
        }

        // The passengers don't like being flown low, its very scary
        if (lowAltitude)
        {
            TotalLowFlightTime += Time.deltaTime;
        }

        // A dangerous pilot might think of doing a flyby of cool terrain, but the passengers wont find it funny..
        if (terrainHitActive)
        {
            TotalDangerousNearTerrain += Time.deltaTime;
        }

        // Good pilot practice is to keep the passengers updated with weather and arrival time at the airport,
        // so the more they use comms the happier they will be
        if (Motorcycle_Controller.Instance.isComsOn)
        {
            TimeComUsed += Time.deltaTime;
        }
	}

    /// <summary>
    /// Feedback lines are added in a fixed order: gear, seatbelt, low flight, terrain, comms,
    /// damage. With these penalties the rating runs from 1 down to 1 - 0.25 - 0.15 - 0.35 - 0.07 -
    /// 0.1 = 0.08.
    /// </summary>
    public void GeneratePilotReport()
    {
        // Initial passenger opinion of the pilot, 1 is great, the lower towards 0.01 is less liked by the passengers
        float passengerLikesPilot = 1f;
        int randomNum = 0;

        // If the pilot lands the plane without putting the wheels down, its really dangerous..
        // So to make it clear that its not a good thing, add a bit of drama to it with a random statement..
        if (DidHitGroundNoWheels)
        {
            // The int overload of Random.Range excludes the max, so this gives 1 to 5, one for
            // each case.
            randomNum = Random.Range(1, 6);

            switch(randomNum)
            {
                case 1:
                    // [RRGGBB] and [-] are NGUI colour tags. The percentage shown in each line
                    // should match the penalty subtracted for that band.
                    PassengerFeedback.Add("[FF0000]What was the pilot thinking?!? Landed without lowering the landing gear![-]"); break;
                case 2:
                    PassengerFeedback.Add("[FF0000]Extremely dangerous! The pilot landed the plane without lowering the landing gear![-]"); break;
                case 3:
                    PassengerFeedback.Add("[FF0000]The pilot didn't lower the landing gear when landing![-]"); break;
                case 4:
                    PassengerFeedback.Add("[FF0000]Insane pilot! They landed the plane without lowering the landing gear!![-]"); break;
                case 5:
                    PassengerFeedback.Add("[FF0000]Why did the pilot land the plane without lowering the landing gear?!?[-]"); break;
            }
        }

        // Seatbelt light feedback, like code above this is to make its clear that its not good to be
        // throwing passengers around a plane, also this time the feedback changes depending on how 
        // frequent it was and also use the remainder of the feedback to see if using the seatbelt when the plane
        // is steady is affecting the pilot happiness
        randomNum = Random.Range(1, 4);

        // More turns happened without seatbelt than steady flying with the seatbelt
        if (TurnWithoutSeatbelt > NoTurnWithSeatbelt)
        {
            // Only the larger of the two seatbelt counters is judged, and a tie goes to the steady
            // branch. Band limits are inclusive, so 15 s of unbelted turning falls in the 10–20
            // band for -5%.
            if(TurnWithoutSeatbelt <= 10f)
            {
                // Here randomNum is 1 to 3, one for each of the three cases in every band.
                switch (randomNum)
                {
                    case 1:
                        PassengerFeedback.Add("[000000]Very comfortable flight, excellent piloting![-]");
                        passengerLikesPilot = passengerLikesPilot; break;
                    case 2:
                        PassengerFeedback.Add("[000000]Calm gentle flight, very good piloting![-]");
                        passengerLikesPilot = passengerLikesPilot; break;
                    case 3:
                        PassengerFeedback.Add("[000000]Perfect flight![-]");
                        passengerLikesPilot = passengerLikesPilot;  break;
                }
            }
            else if (TurnWithoutSeatbelt <= 20f)
            {
                switch (randomNum)
                {
                    case 1:
                        PassengerFeedback.Add("[000000]Seatbelt indicator should have been used more, it got a little bumpy but wasn't too bad. [AD0000](-5%)[-][-]");
                        break;
                    case 2:
                        PassengerFeedback.Add("[000000]Seatbelt light wasn't used enough, didn't expect some bumps. [AD0000](-5%)[-][-]");
                        break;
                    case 3:
                        PassengerFeedback.Add("[000000]Pilot needs to use the seatbelt light more, had some unexpected bumps. [AD0000](-5%)[-][-]");
                        break;
                }
                passengerLikesPilot -= 0.05f;
            }
            else if (TurnWithoutSeatbelt <= 30f)
            {
                switch (randomNum)
                {
                    case 1:
                        PassengerFeedback.Add("[000000]I wasn't given a chance to fasten my seatbelt at all before the pilot constantly pulled the plane around! [AD0000](-15%)[-][-]");
                        break;
                    case 2:
                        PassengerFeedback.Add("[000000]Very bumpy flight and the seatbelt light wasn't used much at all! [AD0000](-15%)[-][-]");
                        break;
                    case 3:
                        PassengerFeedback.Add("[000000]Passengers being thrown around the cabin, the pilot needs to use the seatbelt light when making sharp turns! [AD0000](-15%)[-][-]");
                        break;
                }
                passengerLikesPilot -= 0.15f;
            }
            else
            {
                switch (randomNum)
                {
                    case 1:
                        PassengerFeedback.Add("[000000]This flight was terrible! The pilot could barely fly the plane and didn't turn on the seatbelt light before deciding to almost roll the plane over!! [AD0000](-25%)[-][-]");
                        break;
                    case 2:
                        PassengerFeedback.Add("[000000]Extremely bumpy flight, terrible experience. The seatbelt light wasn't used at all to warn us of the constant turns [AD0000](-25%)[-][-]");
                        break;
                    case 3:
                        PassengerFeedback.Add("[000000]Very unpleasant flight! No seatbelt light warning before sharp turns throwing passengers around the plane. [AD0000](-25%)[-][-]");
                        break;
                }
                passengerLikesPilot -= 0.25f;
            }
        }
        // The steady flight with seatbelt light is more frequest than turning without it
        else
        {
            // Up to 30 s of belted steady flight costs nothing, 30–40 s costs 3%, and anything
            // beyond costs 10%.
            if (NoTurnWithSeatbelt <= 30f)
            {
                switch (randomNum)
                {
                    case 1:
                        PassengerFeedback.Add("[000000]Amazingly smooth flight with a brilliant pilot![-]");
                        passengerLikesPilot = passengerLikesPilot; break;
                    case 2:
                        PassengerFeedback.Add("[000000]Smooth flight with amazing piloting![-]");
                        passengerLikesPilot = passengerLikesPilot; break;
                    case 3:
                        PassengerFeedback.Add("[000000]Relaxing gentle flight![-]");
                        passengerLikesPilot = passengerLikesPilot; break;
                }
            }
            else if (NoTurnWithSeatbelt <= 40f)
            {
                switch (randomNum)
                {
                    case 1:
                        PassengerFeedback.Add("[000000]Pilot decided to keep the seatbelt light on for too long! [AD0000](-3%)[-][-]");
                        break;
                    case 2:
                        PassengerFeedback.Add("[000000]My feet fell asleep from sitting too long! The seatbelt light shouldn't be on if the plane is steady! [AD0000](-3%)[-][-]");
                        break;
                    case 3:
                        PassengerFeedback.Add("[000000]Would have liked the seatbelt light to be off more when the plane was stable. [AD0000](-3%)[-][-]");
                        break;
                }
                passengerLikesPilot -= 0.03f;
            }
            else 
            {
                switch (randomNum)
                {
                    case 1:
                        PassengerFeedback.Add("[000000]What was the pilot doing? The seatbelt light was kept on for way too long! [AD0000](-10%)[-][-]");
                        break;
                    case 2:
                        PassengerFeedback.Add("[000000]The seatbelt light was on for most the flight! [AD0000](-10%)[-][-]");
                        break;
                    case 3:
                        PassengerFeedback.Add("[000000]Couldn't use the toilets because the seatbelt light was on for most the flight for no reason.. [AD0000](-10%)[-][-]");
                        break;
                }
                passengerLikesPilot -= 0.1f;
            }
        }

        // Low Altitude, not safe
        randomNum = Random.Range(1, 4);

        // Low-flight bands: up to 5 s is free, then -2% up to 10 s, -7% up to 20 s, and -15%
        // beyond that.
        if (TotalLowFlightTime <= 5f)
        {
            switch (randomNum)
            {
                case 1:
                    PassengerFeedback.Add("[000000]Great flight![-]");
                    passengerLikesPilot = passengerLikesPilot; break;
                case 2:
                    PassengerFeedback.Add("[000000]Nice flight[-]");
                    passengerLikesPilot = passengerLikesPilot; break;
                case 3:
                    PassengerFeedback.Add("[000000]Good piloting.[-]");
                    passengerLikesPilot = passengerLikesPilot; break;
            }
        }
        else if(TotalLowFlightTime <= 10f)
        {
            switch (randomNum)
            {
                case 1:
                    PassengerFeedback.Add("[000000]The pilot needs to be careful of flying too low in future! [AD0000](-2%)[-][-]");
                    break;
                case 2:
                    PassengerFeedback.Add("[000000]The plane dipped a little low, it got pretty scary. [AD0000](-2%)[-][-]");
                    break;
                case 3:
                    PassengerFeedback.Add("[000000]Pilot needs to be careful of their altitude, dipped a little too low. [AD0000](-2%)[-][-]");
                    break;
            }
            passengerLikesPilot -= 0.02f;
        }
        else if(TotalLowFlightTime <= 20f)
        {
            switch (randomNum)
            {
                case 1:
                    PassengerFeedback.Add("[000000]The pilot flew way too low! [AD0000](-7%)[-][-]");
                    break;
                case 2:
                    PassengerFeedback.Add("[000000]Pilot was flying too low for a lot of the flight! [AD0000](-7%)[-][-]");
                    break;
                case 3:
                    PassengerFeedback.Add("[000000]Pilot was pretty dangerous flying at extremely low altitude. [AD0000](-7%)[-][-]");
                    break;
            }
            passengerLikesPilot -= 0.07f;
        }
        else
        {
            switch (randomNum)
            {
                case 1:
                    PassengerFeedback.Add("[000000]Constant low flying.. This pilot is not safe to fly a plane! [AD0000](-15%)[-][-]");
                    break;
                case 2:
                    PassengerFeedback.Add("[000000]Very dangerous piloting! The plane was at a low altitude constantly! [AD0000](-15%)[-][-]");
                    break;
                case 3:
                    PassengerFeedback.Add("[000000]Constant low altitude, the pilot should fly the plane a lot higher! [AD0000](-15%)[-][-]");
                    break;
            }
            passengerLikesPilot -= 0.15f;
        }

        // Flying dangerously near terrain
        randomNum = Random.Range(1, 4);

        // If the pilot has dangerous near terrain counter equal to 10 seconds or less, award the passengers for being good pilot
        if (TotalDangerousNearTerrain <= 10f)
        {
            switch (randomNum)
            {
                case 1:
                    PassengerFeedback.Add("[000000]Enjoyable flight![-]");
                    passengerLikesPilot = passengerLikesPilot; break;
                case 2:
                    PassengerFeedback.Add("[000000]Took good care of keeping clear of terrain.[-]");
                    passengerLikesPilot = passengerLikesPilot; break;
                case 3:
                    PassengerFeedback.Add("[000000]Great piloting.[-]");
                    passengerLikesPilot = passengerLikesPilot; break;
            }
        }
        // otherwise the passengers will give feedback about how dangerous they felt
        else if (TotalDangerousNearTerrain <= 20f)
        {
            switch (randomNum)
            {
                case 1:
                    PassengerFeedback.Add("[000000]Pilot flew a little too close to the terrain a few times.. [AD0000](-10%)[-][-]");
                    break;
                case 2:
                    PassengerFeedback.Add("[000000]Pilot flew the plane pretty close to the terrain. [AD0000](-10%)[-][-]");
                    break;
                case 3:
                    PassengerFeedback.Add("[000000]Pilot needs to keep the plane clear of terrain. [AD0000](-10%)[-][-]");
                    break;
            }
            passengerLikesPilot -= 0.1f;
        }
        else if (TotalDangerousNearTerrain <= 40f)
        {
            switch (randomNum)
            {
                case 1:
                    PassengerFeedback.Add("[000000]The pilot is not fit to fly! Almost crashed the plane several times during the flight! [AD0000](-20%)[-][-]");
                    break;
                case 2:
                    PassengerFeedback.Add("[000000]Dangerous pilot! Flew way too close to terrain risking a crash! [AD0000](-20%)[-][-]");
                    break;
                case 3:
                    PassengerFeedback.Add("[000000]Flew extremely close to the ground! [AD0000](-20%)[-][-]");
                    break;
            }
            passengerLikesPilot -= 0.2f;
        }
        else
        {
            switch (randomNum)
            {
                case 1:
                    PassengerFeedback.Add("[000000]Extremely unsafe piloting! Constantly flying us near or toward terrain throughout the flight! [AD0000](-35%)[-][-]");
                    break;
                case 2:
                    PassengerFeedback.Add("[000000]Very dangerous piloting! Flew extremely close to terrain and almost crashed several times! [AD0000](-35%)[-][-]");
                    break;
                case 3:
                    PassengerFeedback.Add("[000000]Not fit to pilot this plane, almost crashed several times! [AD0000](-35%)[-][-]");
                    break;
            }
            passengerLikesPilot -= 0.35f;
        }

        // the more comms used makes the passengers happy, the more information about arrivals
        // and weather, the better
        if (TimeComUsed >= 6f)
        {
            // Checked from the top, so 6 s or more earns praise. Exactly 0 gets the harshest line,
            // while any positive time under 1 s gets -5%.
            PassengerFeedback.Add("[000000]Extremely friendly pilot, gave frequent communication about the flight![-]");
            passengerLikesPilot = passengerLikesPilot;
        }
        else if (TimeComUsed >= 3f)
        {
            PassengerFeedback.Add("[000000]Would have liked to know about the plane arrival time via comms. [AD0000](-1%)[-][-]");
            passengerLikesPilot -= 0.01f;
        }
        else if (TimeComUsed >= 1f)
        {
            PassengerFeedback.Add("[000000]Wanted more feedback from the pilot about arrival time and weather. [AD0000](-3%)[-][-]");
            passengerLikesPilot -= 0.03f;
        }
        else if (TimeComUsed > 0f)
        {
            PassengerFeedback.Add("[000000]Very little pilot interaction! Would have liked to know the arrival time. [AD0000](-5%)[-][-]");
            passengerLikesPilot -= 0.05f;
        }
        else
        {
            PassengerFeedback.Add("[000000]No pilot interaction! No information of arrival time or weather! (Use the Comms to talk with your passengers!) [AD0000](-7%)[-][-]");
            passengerLikesPilot -= 0.07f;
        }

        // Landing, importatnt as well, the passengers don't like being thrown around during the landing
        if (PlaneDamage >= 0.9f)
        {
            // PlaneDamage is the fraction of the plane left intact. 0.9 or more counts as smooth,
            // and anything under 0.25, negative values included, gets the wreck line.
            PassengerFeedback.Add("[000000]The pilot did a great job of landing the plane smoothly![-]");
            passengerLikesPilot = passengerLikesPilot;
        }
        else if (PlaneDamage >= 0.7f)
        {
            PassengerFeedback.Add("[000000]The landing was a little bumpy, the pilot should be more careful not to damage the plane! [AD0000](-3%)[-][-]");
            passengerLikesPilot -= 0.03f;
        }
        else if (PlaneDamage >= 0.5f)
        {
            PassengerFeedback.Add("[000000]The plane is pretty damaged, the pilot needs to land the plane more gentle and remember to lower the landing gear.. [AD0000](-5%)[-][-]");
            passengerLikesPilot -= 0.05f;
        }
        else if (PlaneDamage >= 0.25f)
        {
            PassengerFeedback.Add("[000000]The plane is in need of serious repair, the pilot was very dangerous scraping and bumped the ground a lot.. [AD0000](-8%)[-][-]");
            passengerLikesPilot -= 0.08f;
        }
        else
        {
            PassengerFeedback.Add("[000000]The pilot was insane! The plane is wrecked from their constant crashing and scraping of the plane! [AD0000](-10%)[-][-]");
            passengerLikesPilot -= 0.1f;
        }

        // Pass everything down to the FlightReview Entity to be shown on a nice formatted page
        FlightReview.Instance.UpdateValues(PassengerFeedback, passengerLikesPilot);

        // Makes sure when the pilot returns to flight mode, it is reset and stats can be added again
        ResetAllValues();
	}
}
