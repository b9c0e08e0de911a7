/*
 * Polls keyboard, accelerometer, on-screen joystick and throttle lever input each frame into
 * static flags and 0 to 1 amounts that other code reads. Each Update first zeroes the amounts.
 * While a level is playing, it also clears the direction flags, sets them from keys or axes, then
 * from accelerometer tilt or the joystick depending on Persistent settings, and last from the
 * lever. Readers get whatever the most recent Update wrote.
 */
using UnityEngine;

public class ControlHandler : MonoBehaviour
{
	public static ControlHandler self;

	public static bool upDown = false;
	public static bool downDown = false;
	public static bool leftDown = false;
	public static bool rightDown = false;
	public static bool throttleDown = false;
	public static bool brakeDown = false;

	public static float vertAmount = 0f;
	public static float horzAmount = 0f;
	public static float throttleAmount = 0f;
	
	public static int frameCount = 0;
	public static bool isForward = true;

	public UISprite btnExit;
	public UISprite btnRestart;

	void Start()
	{
		self = this;
	}

	/// <summary>
	/// Stops the battery indicator, and only once Start has registered an instance.
	/// </summary>
	static public void hideControls()
	{
		if(self != null)
		{
			BatteryIndicator.Instance.StopAll();
		}
	}
	public void showControls()
	{
	}

	void Update()
	{
		// Amounts and the throttle and brake flags are cleared every frame; the direction flags
		// are cleared only while playing, through resetJoystickValues.
		throttleDown = false;
		brakeDown = false;
		vertAmount = 0f;
		horzAmount = 0f;
		throttleAmount = 0f;
		if(Menu_LevelSelect_NGUI.Instance.playing && Motorcycle_Controller.Instance != null)
		{
			resetJoystickValues();
			// Keys count only on the frame they go down, while the axes count on every frame they
			// are held past zero.
			if(Input.GetKeyDown(KeyCode.UpArrow) || Input.GetAxisRaw("Vertical") > 0f)
			{
				upDown = true;
			}
			if(Input.GetKeyDown(KeyCode.DownArrow) || Input.GetAxisRaw("Vertical") < 0f)
			{
				downDown = true;
			}
			if(Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetAxisRaw("Horizontal") < 0f)
			{
				leftDown = true;
			}
			if(Input.GetKeyDown(KeyCode.RightArrow) || Input.GetAxisRaw("Horizontal") > 0f)
			{
				rightDown = true;
			}
			if(Input.GetButton("Jump"))
			{
				throttleDown = true;
			}
			if(!Persistent.self.isMobile() && Input.GetButton("Fire2"))
			{
				brakeDown = true;
			}

			// Digital input gives full amounts; the tilt or joystick branch below can replace them
			// with analogue values.
			if(upDown || downDown)
			{
				vertAmount = 1f;
			}
			if(leftDown || rightDown)
			{
				horzAmount = 1f;
			}
			if(throttleDown)
			{
				throttleAmount = 1f;
			}
			// The brake also sets throttleAmount to 1.
			if(brakeDown)
			{
				throttleAmount = 1f;
			}

			if(Persistent.self.accelerometer)
			{
				// Tilt comes from the normalized acceleration, is mapped into vert and horz in the
				// range -1 to 1, then goes through a 0.2 threshold like the joystick.
				Vector3 acc = Input.acceleration.normalized;
				
				float vert = 0f;
				float horz = 0f;
				
				float tiltPivot = 0.7f;
				float sensDeadzone = 0.05f;
				
				float horzFullTilt = 0.6f;
				float mult = 2f;
				// With y and z both negative, vert falls linearly from 2 at y 0 to 0 at y -0.7, so
				// y -0.35 gives 1. Between -0.7 and -0.75 it stays 0, and beyond that it goes
				// negative, so y -0.9 gives -0.3.
				if(acc.y < 0f && acc.z < 0f)
				{
					if(Mathf.Abs(acc.y) <= tiltPivot)
					{
						
						vert =  Mathf.Abs( (Mathf.Abs(acc.y) / (tiltPivot)) - 1) * mult;
					}
					else if(Mathf.Abs(acc.y) >= tiltPivot + sensDeadzone)
					{
						vert = (tiltPivot + sensDeadzone + acc.y) * mult;
					}
				}
				else if(acc.y < 0f && acc.z > 0f)
				{
					vert = -(1f - (tiltPivot + sensDeadzone) + Mathf.Abs((Mathf.Abs(acc.y) / 1f) - 1)) * mult;
				}
				else if(acc.y > 0f && acc.z > 0f)
				{
					vert = -1;
				}
				else
				{
					vert = (1f - (tiltPivot + sensDeadzone) + Mathf.Abs((Mathf.Abs(acc.y) / 1f) - 1)) * mult;
				}
				vert = Mathf.Clamp(vert, -1, 1);
				
				// With y negative, horizontal tilt reaches full at x 0.6 either way, so x -0.3
				// gives -0.5; with y positive it snaps to -1 or 1.
				if(acc.y < 0f && acc.x < 0f)
				{
					horz = Mathf.Clamp((acc.x) / horzFullTilt, -1f, 0f);
				}
				else if(acc.y > 0f && acc.x < 0f)
				{
					horz = -1;
				}
				else if(acc.y > 0f && acc.x > 0f)
				{
					horz = 1;
				}
				else if(acc.y < 0f && acc.x > 0f)
				{
					horz = Mathf.Clamp((acc.x) / horzFullTilt, 0f, 1f);
				}
				
				acc = new Vector3(horz, vert, 0);
				
				// Tilt within 0.2 either way sets no direction; past it, the amount is the tilt's
				// magnitude.
				float tiltThreshold = 0.20f;
				
				if(acc.x < -tiltThreshold)
				{
					leftDown = true;
				}
				if(acc.x > tiltThreshold)
				{
					rightDown = true;
				}
				
				if(acc.y < -tiltThreshold)
				{
					downDown = true;
				}
				if(acc.y > tiltThreshold)
				{
					upDown = true;
				}
				if(leftDown || rightDown)
				{
					horzAmount = Mathf.Abs(acc.x);
				}
				
				if(upDown || downDown)
				{
					vertAmount = Mathf.Abs(acc.y);
				}
				
			}
			else if(Persistent.self.analogue)
			{
				// Joystick movement within 0.2 either way is ignored; past it the amount is the
				// magnitude, so x 0.5 sets rightDown and horzAmount 0.5.
				float deadzone = 0.2f;
				if(Joystick_NGUI.Instance)
				{
					if(Joystick_NGUI.Instance.PercentMovement.x < -deadzone)
					{
						leftDown = true;
					}
					if(Joystick_NGUI.Instance.PercentMovement.x > deadzone)
					{
						rightDown = true;
					}
					if(Joystick_NGUI.Instance.PercentMovement.y < -deadzone)
					{
						downDown = true;
					}
					if(Joystick_NGUI.Instance.PercentMovement.y > deadzone)
					{
						upDown = true;
					}
					
					if(Joystick_NGUI.Instance.PercentMovement.x < -deadzone)
					{
						horzAmount = Mathf.Abs(Joystick_NGUI.Instance.PercentMovement.x);
					}
					if(Joystick_NGUI.Instance.PercentMovement.x > deadzone)
					{
						horzAmount = Mathf.Abs(Joystick_NGUI.Instance.PercentMovement.x);
					}
					if(Joystick_NGUI.Instance.PercentMovement.y < -deadzone)
					{
						vertAmount = Mathf.Abs(Joystick_NGUI.Instance.PercentMovement.y);
					}
					if(Joystick_NGUI.Instance.PercentMovement.y > deadzone)
					{
						vertAmount = Mathf.Abs(Joystick_NGUI.Instance.PercentMovement.y);
					}
				}
			}


			// A raised lever overrides whatever throttleAmount the earlier steps set.
			if(Lever_3DNGUI.Instance.PercentMovement.y > 0f)
			{
				throttleDown = true;
				throttleAmount = getThrottleAmount();
			}
		}
		// Counts every frame, playing or not.
		frameCount++;
	}
	
	/// <summary>
	/// Direction changes only while the vehicle is on the ground.
	/// </summary>
	public static void SetGear(bool state)
	{
		if (Motorcycle_Controller.Instance.onGround)
			isForward = state;
	}

	static public void resetJoystickValues()
	{
		throttleAmount = 0f;
		horzAmount = 0f;
		vertAmount = 0f;
		throttleDown = false;
		brakeDown = false;
		upDown = false;
		downDown = false;
		leftDown = false;
		rightDown =false;
	}

	/// <summary>
	/// Maps the lever's -1 to 1 range onto 0 to 1: 0.5 gives 0.75 and -1 gives 0.
	/// </summary>
	static public float getThrottleAmount()
	{
		float amount = Lever_3DNGUI.Instance.PercentMovement.y;
		amount ++;
		amount *= 0.5f;
		amount = Mathf.Abs(amount);
		return amount;
	}

	static public void clearMe()
	{
		if(self != null)
		{
			hideControls();
		}
	}
	
}
