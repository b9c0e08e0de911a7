using UnityEngine;

public class LightHandler : MonoBehaviour {
    private Material LightMaterial;             //Material which will be swapped

    private bool FlashIsActive = false;
    private float FlashSpeed = 1.0f;            //Rate at which lights will flash
    private float FlashCounter = 0.0f;          //Timer which measures time since lights last flashed

	private Renderer SelfRenderer;				//Renderer component of this GameObject

	void Awake() {
		SelfRenderer = renderer;								//Find the renderer connected to this GameObject
	
    	if (!SelfRenderer) {									//Inform us when we're missing some important bits
            Debug.LogWarning("Failed to find renderer for LightHandler!", gameObject);
        }

	}

	void Update() {//Create the flashing effect for instance for when the autopilot has engaged
		if (!FlashIsActive) {//Bail out if there's no flashing effect.
			return;
		}
		
		FlashCounter += Time.deltaTime;							//Increment the counter with the amount of time passed
		
        if (FlashCounter >= FlashSpeed) {//If time passed is the same or higher than designated flash speed...
            SelfRenderer.enabled = !SelfRenderer.enabled;		//Toggle on/off the renderer to flash the light
            FlashCounter = 0f;									//Reset the counter
        }
	}
	
	public void SetFlashing(float FlashInterval)	//Begins the flashing effect with the given interval
	{
			FlashIsActive = true;							//Triggers flashing effect
		FlashSpeed = FlashInterval;						//How long it takes to toggle on and off
	}

	public void SetLight(bool State) {    
	    FlashIsActive = false;							//Disable the flashing effect
	    FlashCounter = 0f;								//Reset the counter

        if (SelfRenderer != null) {
            SelfRenderer.enabled = !State;			//Enable the GameObject's render if State is false; Makes the light brighter
        }
	}
}
