// The game scene's world, as the scene file would hold it: the cockpit under CockpitManager (seen
// through its own 3D UI camera, placed out of the way below the ground), the joystick, the
// control handler, the main camera, sound, weather and level events. Art and sound are blanks.
using System.Reflection;
using UnityEngine;
using S = Scene;

static class World
{
	static GameObject joystick;

	public static void Build()
	{
		// ---- the cockpit: managers and singletons wake with the scene; CockpitManager hides
		// "Cockpit" until a plane shows it ----
		GameObject root = S.Obj("CockpitManager");
		root.transform.position = new Vector3(0, -2000, 0);
		Camera ui3d = S.New<Camera>("UI3DCamera", root, c => c.transform.localPosition = new Vector3(0, 0, -1));
		GameObject cockpit = S.Obj("Cockpit", root);
		GameObject panel = S.Obj("CockpitCamera", cockpit);	// the panel sways with the plane
		S.Add<Rigidbody>(panel, r => { r.useGravity = false; r.constraints = RigidbodyConstraints.FreezePosition; });
		S.Add<ConfigurableJoint>(panel, j => j.slerpDrive.positionSpring = 500);	// holds the sway to a few degrees
		S.Add<CockpitCamera>(panel);
		S.Add<ControlHandler>(cockpit);	// reads the level select every frame: runs while in a level

		S.Add<CockpitManager>(root, m =>
		{
			m.Cockpit = cockpit;
			m.Altimeter_long = S.Obj("Altimeter_long", panel);
			m.Altimeter_short = S.Obj("Altimeter_short", panel);
			m.PFDInnerCircle = S.Obj("PFDInnerCircle", panel);
			S.Renderer(m.PFDInnerCircle, "pfd_horizon");
			m.TurnCoordinatorBall = S.Obj("TurnCoordinatorBall", panel);
			m.TurnCoordinatorPlane = S.Obj("TurnCoordinatorPlane", panel);
			m.FrontLiftNeedle = S.Obj("FrontLiftNeedle", panel);
			m.SpeedometerNeedle = S.Obj("SpeedometerNeedle", panel);
			m.FuelNeedle = S.Obj("FuelNeedle", panel);
			m.Compass = S.Obj("Compass", panel);
			m.LowFuelIndicator = S.Obj("LowFuelIndicator", panel);
			S.Renderer(m.LowFuelIndicator, "lowfuel").sharedMaterial.SetColor("_Color", new Color(0.2f, 0.2f, 0.2f));
			m.InteriorLights = S.New<Light>("InteriorLights", panel);
			m.ExteriorLights = S.New<Light>("ExteriorLights", panel);
		});
		S.Add<DistanceFromDest>(S.Obj("DistanceFromDest", panel), d => d.SelfTextMesh = S.Add<TextMesh>(d.gameObject));
		S.Add<DisplayAlt>(S.Obj("DisplayAlt", panel), d => d.SelfTextMesh = S.Add<TextMesh>(d.gameObject));
		S.Add<ArrowPointer>(S.Obj("GPSArrow", panel));

		S.Add<CockpitLightManager>(S.Obj("Lights", panel), m =>
		{
			foreach (string n in new[] { "door", "seatbelts", "coms", "lowalt", "highalt", "engfire", "firewarn", "batttemp" })
			{
				GameObject l = S.Obj(n + "Light", m.gameObject);
				S.Renderer(l, "light_" + n);
				m.LightRefID.Add(S.Add<LightHandler>(l));
				m.LightRefString.Add(n);
			}
		});
		S.Add<SwitchManager>(S.Obj("Switches", panel), m =>
		{
			foreach (string n in new[] { "door", "seatbelts", "coms", "chatterToggle" })
			{
				m.SwitchRefID.Add(S.Add<SwitchHandler>(S.Button(n, m.gameObject), s => s.SwitchName = n));
				m.SwitchRefString.Add(n);
			}
		});
		S.Add<ButtonManager>(S.Obj("Buttons", panel), m =>
		{
			foreach (string n in new[] { "EngineToggle", "Pause", "Help", "SwitchCam1", "SwitchCam2", "SwitchCam3", "coms" })
			{
				m.ButtonRefID.Add(S.Add<ButtonHandler>(S.Button(n == "coms" ? "Coms" : n, m.gameObject), b => b.ButtonName = n));
				m.ButtonRefString.Add(n);
			}
		});

		// Levers: drags are scaled by the collider's height (width for the driving gear) as the
		// 3D UI camera sees it, 0.1 high here: about 90 pixels of drag for full travel.
		GameObject throttle = S.Button("Throttle", panel);
		throttle.GetComponent<BoxCollider>().size = new Vector3(0.1f, 0.1f, 0.1f);
		S.Add<Lever_3DNGUI>(throttle, l => { l.UI3DCamera = ui3d; l.LeverObject = S.Obj("ThrottleHandle", throttle); });
		GameObject landing = S.Button("LandingGearLever", panel);
		landing.GetComponent<BoxCollider>().size = new Vector3(0.1f, 0.1f, 0.1f);
		S.Add<GearStick_LandingGear3D>(landing, l => { l.UI3DCamera = ui3d; l.LeverObject = S.Obj("LandingGearHandle", landing); });
		GameObject driving = S.Button("DrivingGearLever", panel);
		driving.GetComponent<BoxCollider>().size = new Vector3(0.1f, 0.1f, 0.1f);
		S.Add<GearStick_DrivingGear3D>(driving, l => { l.UI3DCamera = ui3d; l.LeverObject = S.Obj("DrivingGearHandle", driving); });

		GameObject knob = S.Button("WiperKnob", panel);
		S.Add<SetWindscreenWipers>(knob, w => w.WiperDial = knob);
		GameObject wipers = S.Obj("Wipers", panel);
		S.Add<WindscreenWiperManager>(wipers, w => { w.WindScreenWipers.Add(S.Obj("WiperLeft", wipers)); w.WindScreenWipers.Add(S.Obj("WiperRight", wipers)); });

		// ---- joystick (put under the controls overlay's "JoystickOverlay" in Wire) ----
		joystick = S.Button("Joystick", null);
		UISprite thumb = S.New<UISprite>("JoystickThumb", joystick, s => { s.spriteName = "joystick"; s.width = 180; s.height = 113; });
		S.Add<Joystick_NGUI>(joystick, j => j.JoystickObject = thumb.gameObject);
		S.Add<JoystickButtonAlpha>(joystick, j => j.JoystickWidget = thumb);

		// ---- main camera in its menu pose ----
		GameObject cam = S.Obj("Main Camera");
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 30, -60);
		cam.transform.rotation = Quaternion.Euler(15, 0, 0);
		S.Add<Camera>(cam);
		S.Add<CameraFollow>(cam, f => f.PositionLerp = false);	// first person sits on its point, as modes 1 and 2 do

		// ---- sound: a blank clip named after each clip field, and three chatter clips ----
		S.New<SoundHandler>("SoundHandler", null, h =>
		{
			foreach (FieldInfo f in typeof(SoundHandler).GetFields())
				if (f.FieldType == typeof(AudioClip)) f.SetValue(h, S.Blank<AudioClip>(f.Name));
			h.chatterClips = new[] { S.Blank<AudioClip>("chatter_1"), S.Blank<AudioClip>("chatter_2"), S.Blank<AudioClip>("chatter_3") };
		});

		// ---- weather, light levels, level events ----
		GameObject weather = S.Obj("Weather");
		S.Add<UnlitManager>(weather, u => { u.Materials.Add(S.Blank<Material>("unlit_terrain")); u.Materials.Add(S.Blank<Material>("unlit_buildings")); });
		S.Add<WeatherManager>(weather, w =>
		{
			w.RainWorld = S.New<ParticleSystem>("RainWorld", weather, p => p.enableEmission = false);
			w.RainSplashController = S.New<ParticleSystem>("RainSplash", weather, p => p.enableEmission = false);
			w.Lightning = S.New<ParticleSystem>("Lightning", weather, p => { p.enableEmission = false; p.playOnAwake = false; });
			w.SunFlare = S.New<LensFlare>("SunFlare", weather, f => f.flare = S.Blank<Flare>("sun"));
			w.SkyBox = S.Renderer(S.Obj("Sky", weather), "sky_day");
			w.MorningMaterial = S.Blank<Material>("sky_morning");
			w.DayMaterial = S.Blank<Material>("sky_day");
			w.AlmostNightMaterial = S.Blank<Material>("sky_almostnight");
			w.NightMaterial = S.Blank<Material>("sky_night");
		});
		S.Add<weatherConditions>(weather, w => w.SnowEffect = S.New<ParticleSystem>("Snow", weather));
		S.New<LevelEvents>("LevelEvents", null);
	}

	public static void Wire()
	{
		joystick.transform.parent = S.Named("JoystickOverlay").transform;
	}
}
