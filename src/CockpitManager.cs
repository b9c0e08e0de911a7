/*
 * Drives the cockpit instruments from the vehicle controller each frame while the cockpit is
 * shown. It reads pitch, roll, altitude and engine percent, clamps and scales them into needle
 * angles, drains fuel according to the lever position and updates the low-fuel light, then eases
 * each gauge toward its target. Fire warnings go through the cockpit light manager and the sound
 * handler. ShowCockpit both toggles the cockpit object and gates Update.
 */
using UnityEngine;

public class CockpitManager : MonoBehaviour
{
	public static CockpitManager Instance;
	public GameObject Cockpit;
	public GameObject Altimeter_long;
	public GameObject Altimeter_short;
	public GameObject PFDInnerCircle;
	public GameObject TurnCoordinatorBall;
	public GameObject TurnCoordinatorPlane;
	public GameObject FrontLiftNeedle;
	public GameObject SpeedometerNeedle;
	public GameObject FuelNeedle;
	public GameObject Compass;
	public GameObject LowFuelIndicator;
	public Light InteriorLights;
	public Light ExteriorLights;
	
	public float Altitude;
	public float Speed;
	
	public float FuelLevel = 1;

	public float PlaneXRotation;
	public float PlaneZRotation;
	
	Material PFDICMaterial;
	Vector3 JoystickInitialPosition;
	
	Color LowFuelInitialColor;
	int LowFuelState;
	
	bool isActive;
	bool SpeedJumpState;
	
	float LastDistance = -1;

	float DebugFuelLastedTime;
	
	void Awake()
	{
		Instance = this;
		
		// Reading .material gives this renderer its own material, so the texture offset set in
		// Update scrolls only this display.
		PFDICMaterial = PFDInnerCircle.GetComponent<Renderer>().material;
		// The starting colour is kept so fuel state 0 can restore it.
		LowFuelInitialColor = LowFuelIndicator.renderer.material.GetColor("_Color");
	}
	
	// Everything under the cockpit wakes with the scene; it stays hidden until a plane shows it.
	void Start() { ShowCockpit(false); }
	
	/// <summary>
	/// Fire flashes the warning light, and for an engine fire the engine light too, at speed 0.2,
	/// and plays the alarm clip with both flags set; clearing switches both lights off and calls it
	/// with both flags false.
	/// </summary>
	public void SetFireState(bool isFire, bool isEngine)
	{
		if (isFire)
		{
			CockpitLightManager.Instance.SetLightFlash("firewarn", 0.2f);
			if (isEngine)
				CockpitLightManager.Instance.SetLightFlash("engfire", 0.2f);
	
			SoundHandler.playClip(SoundHandler.self.clip_firealarm, true, true, 1);
		}
		else
		{
			CockpitLightManager.Instance.SetLight("firewarn", false);
			CockpitLightManager.Instance.SetLight("engfire", false);
			SoundHandler.playClip(SoundHandler.self.clip_firealarm, false, false, 1);
		}
	}
	/// <summary>
	/// Stores the state so Update recolours the indicator only when the state changes.
	/// </summary>
	void SetFuelState(int StateID)
	{
		LowFuelState = StateID;
		switch (StateID)
		{
			//Normal state, indicator keeps its initial colour.
			case 0: 
			default:
				LowFuelIndicator.renderer.material.SetColor("_Color", LowFuelInitialColor);
				break;
			
			//Low fuel state, 20 percent or less left! Orange light.
			case 1: 
				LowFuelIndicator.renderer.material.SetColor("_Color", new Color(1, 0.27f, 0));
				break;
			
			//Critical fuel state, no fuel left! Red light.
			case 2: 
				LowFuelIndicator.renderer.material.SetColor("_Color", new Color(1, 0, 0));
				break;
		}
	}
	
	void Update()
	{
		if (!isActive)
			return;
	
		PlaneXRotation = Motorcycle_Controller.Instance.getPitchDegrees();
		PlaneZRotation = Motorcycle_Controller.Instance.getRollDegrees();
		Altitude = Motorcycle_Controller.Instance.altitude;

		Speed = Mathf.Clamp(0, Motorcycle_Controller.Instance.enginePercent, 1);
		
		// Flips every frame; at full engine the speed wobbles by 0.03 either way, and altitude at
		// its cap by 20, so pegged needles jitter.
		SpeedJumpState = !SpeedJumpState;
		if (Speed >= 0.99f)
			Speed += SpeedJumpState ? -0.03f : 0.03f;
		
		// Maps the 0 to 1 range onto a needle angle of 0 to 290 degrees.
		Speed *= 290;
		
		PlaneZRotation = Mathf.Clamp(PlaneZRotation, -25, 25);
		PlaneXRotation = Mathf.Clamp(PlaneXRotation, -40, 40);
		Altitude = Mathf.Clamp(Altitude, 0, 2500);
		
		if (Altitude >= 2500)
			Altitude += SpeedJumpState ? -20 : 20;
			
		// Converts altitude to long-hand degrees: 1250 gives 1800 degrees, five full turns, and
		// the short hand, at a tenth, 180 degrees.
		Altitude /= 0.6944444f;
		
		if (Persistent.self.engineStarted)
		{
			// Fuel drops by 0.005 per second times the lever's vertical percent, so a full tank
			// lasts 200 seconds at a lever value of 1.
			FuelLevel = Mathf.Clamp(FuelLevel -= Lever_3DNGUI.Instance.PercentMovement.y * 0.005f * Time.deltaTime, 0, 1);
			
			if (FuelLevel <= 0)
			{
				Motorcycle_Controller.Instance.ToggleEngine(false);
				
				BatteryIndicator.Instance.DisplayMsg("[FFFFFF]You're out of fuel! The engines have been shut down.[-]", false, false, 5, 15);
				BatteryIndicator.Instance.MultiStepAnim(11, true, false);
			}
			
			// Above 0.2 is normal (0), above zero up to 0.2 is low (1), and empty is critical (2).
			int StateID = FuelLevel > 0.2f ? 0 : FuelLevel > 0 ? 1 : 2;
			
			if (LowFuelState != StateID)
				SetFuelState(StateID);
		}
		
		// Each gauge closes a deltaTime-scaled fraction of its gap per frame, so a factor of 10
		// settles much sooner than 1.
		Altimeter_long.transform.localRotation = Quaternion.Lerp(Altimeter_long.transform.localRotation, Quaternion.Euler(new Vector3(0, 0, Altitude)), 10 * Time.deltaTime);
		Altimeter_short.transform.localRotation = Quaternion.Lerp(Altimeter_short.transform.localRotation, Quaternion.Euler(new Vector3(0, 0, Altitude/10)), 10 * Time.deltaTime);
		
		PFDICMaterial.SetTextureOffset("_MainTex", Vector2.Lerp(PFDICMaterial.GetTextureOffset("_MainTex"), new Vector2(0, -(PlaneXRotation / 230)), Time.deltaTime));
		PFDInnerCircle.transform.localRotation = Quaternion.Lerp(PFDInnerCircle.transform.localRotation, Quaternion.Euler(new Vector3(0, 0, -PlaneZRotation)), Time.deltaTime);
		
		SpeedometerNeedle.transform.localRotation = Quaternion.Lerp(SpeedometerNeedle.transform.localRotation, Quaternion.Euler(new Vector3(0, 0, Mathf.Abs(Speed))), 6 * Time.deltaTime);
		
		// A full tank gives +50 degrees, half 0, empty -50.
		FuelNeedle.transform.localRotation = Quaternion.Lerp(FuelNeedle.transform.localRotation, Quaternion.Euler(new Vector3(0, 0, (FuelLevel - 0.5f) * 100)), 1 * Time.deltaTime);
		
		// The ball and the plane symbol turn in opposite directions by the roll divided by 1.6.
		TurnCoordinatorBall.transform.localRotation = Quaternion.Lerp(TurnCoordinatorBall.transform.localRotation, Quaternion.Euler(new Vector3(0,0, PlaneZRotation/1.6f)), 1 * Time.deltaTime);
		TurnCoordinatorPlane.transform.localRotation = Quaternion.Lerp(TurnCoordinatorPlane.transform.localRotation, Quaternion.Euler(new Vector3(0,0, -(PlaneZRotation/1.6f))), 1 * Time.deltaTime);
		
		FrontLiftNeedle.transform.localRotation = Quaternion.Lerp(FrontLiftNeedle.transform.localRotation, Quaternion.Euler(new Vector3(0, 0, -PlaneXRotation * 4.2f)), Time.deltaTime);
		
		// The compass follows the body's yaw directly, without easing.
		Compass.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, Motorcycle_Controller.Instance.body.transform.eulerAngles.y));
	}
	
	/// <summary>
	/// Also gates Update, so hidden instruments are not updated.
	/// </summary>
	public void ShowCockpit(bool State)
	{
		Cockpit.SetActive(State);
		isActive = State;
	}
}
