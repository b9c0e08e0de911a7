// The components that levels and screens carry, the helpers and the debug scripts: each built as a
// scene holds it, run by the player loop, its result read from the objects.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Small scenes are built inside Player.Build, stepped with Player.RunFrame and read back; most
/// tests call Clean at the start and the end, so objects and time settings do not carry over
/// between tests.
/// </summary>
public class ComponentTests
{
	/// <summary>
	/// Destroys each object that has no parent, then sets timeScale back to 1 and fixedDeltaTime to
	/// 0.02; frame arithmetic in the tests, such as 40 * 0.02 in Movers, assumes that step.
	/// </summary>
	static void Clean()
	{
		foreach (GameObject go in Player.AllObjects()) if (go.transform.parent == null) Object.DestroyImmediate(go);
		Time.timeScale = 1;
		Time.fixedDeltaTime = 0.02f;
	}

	// What the action printed; a script exception (printed as an error) fails the test.
	static string Log(Action a)
	{
		// Console output is redirected for the call and restored in finally, so an action that
		// throws still puts it back.
		TextWriter was = Console.Out;
		StringWriter w = new StringWriter();
		Console.SetOut(w);
		try { a(); } finally { Console.SetOut(was); }
		// A line containing Error: fails the test, with the whole captured text as the message.
		Assert.False(w.ToString().Contains("Error:"), w.ToString());
		return w.ToString();
	}

	/// <summary>
	/// Runs n frames and returns what they printed, under the same error check as Log.
	/// </summary>
	static string Frames(int n) { return Log(() => { for (int i = 0; i < n; i++) Player.RunFrame(); }); }

	/// <summary>
	/// Parents the new object before the component is added, then lets set configure the component;
	/// the component is returned, and callers reach its object through it.
	/// </summary>
	static T Add<T>(string name, Action<T> set = null, Transform parent = null) where T : Component
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		T c = go.AddComponent<T>();
		if (set != null) set(c);
		return c;
	}

	/// <summary>
	/// Compares by distance, with a default tolerance of 0.001, and shows both vectors on failure.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-3f)
	{
		Assert.True((expected - actual).magnitude < tolerance, "expected " + expected + ", got " + actual);
	}

	/// <summary>
	/// Compares rotations by angle, under 0.05 degrees, so different Euler triples for the same
	/// rotation still pass.
	/// </summary>
	static void Turned(Vector3 euler, Quaternion actual)
	{
		Assert.True(Quaternion.Angle(Quaternion.Euler(euler), actual) < 0.05f, "expected " + euler + ", got " + actual.eulerAngles);
	}

	/// <summary>
	/// Adds up the absolute differences of x, y, width and height and needs the total under 0.01.
	/// </summary>
	static void Inset(float x, float y, float w, float h, Rect r)
	{
		Assert.True(Math.Abs(x - r.x) + Math.Abs(y - r.y) + Math.Abs(w - r.width) + Math.Abs(h - r.height) < 0.01f, "got " + r);
	}

	/// <summary>
	/// Sends OnClick as the UI would, running the handler at once without a frame.
	/// </summary>
	static void Click(Component c) { c.SendMessage("OnClick"); }

	[Fact]
	public void Water()
	{
		Clean();
		MovingWater water = null; WaterTile tile = null; PlanarReflection reflection = null; WaterBase waterBase = null; Camera cam = null; Transform sun = null;
		Player.Build(() =>
		{
			cam = Add<Camera>("Camera");
			water = Add<MovingWater>("Water");
			water.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material();
			reflection = Add<PlanarReflection>("Water4");
			waterBase = reflection.gameObject.AddComponent<WaterBase>();
			waterBase.sharedMaterial = new Material();
			(sun = new GameObject("Sun").transform).rotation = Quaternion.Euler(40, 30, 0);
			reflection.gameObject.AddComponent<SpecularLighting>().specularLight = sun;
			tile = Add<WaterTile>("Tile", null, reflection.transform);
			tile.gameObject.AddComponent<MeshRenderer>();
		});
		// Three frames run before Time.time is read, and the expected values below are computed
		// from that same time t.
		Frames(3);
		float t = Time.time;
		Material m = water.renderer.material;
		// The instance material must carry an x offset of -0.1 sin(0.22 t), a y offset that sums
		// two cosines, and an alpha of 0.6 plus 0.074 sin t.
		Assert.Equal(Mathf.Sin(t * 0.22f) * -0.1f, m.mainTextureOffset.x, 4);
		Assert.Equal(Mathf.Cos(t * 0.28f) * 0.06f + Mathf.Cos(t * 0.24f) * -0.07f, m.mainTextureOffset.y, 4);
		Assert.Equal(Mathf.Sin(t) * 0.074f + 0.6f, m.color.a, 4);
		// Both reflection components must record the one scene camera as the camera that rendered
		// them.
		Assert.Same(cam, reflection.renderedBy);
		Assert.Same(cam, waterBase.renderedBy);
		Vector4 dir = waterBase.sharedMaterial.GetVector("_WorldLightDir");
		// The light direction written into the shared material must match the sun's forward, to
		// within 0.001.
		Near(sun.forward, new Vector3(dir.x, dir.y, dir.z));
		Clean();
	}

	[Fact]
	public void Grass()
	{
		Clean();
		FastGrass[] grass = new FastGrass[2];
		Player.Build(() =>
		{
			for (int i = 0; i < 2; i++)
			{
				FastGrass g = grass[i] = Add<FastGrass>("Grass");
				// Emitter and renderer are built disabled, and the asserts expect the grass to
				// have turned both on after a frame.
				g.gameObject.AddComponent<ParticleEmitter>().enabled = false;
				g.gameObject.AddComponent<ParticleRenderer>().enabled = false;
				g.transform.position = new Vector3(100, 0, 0);
				g.m_UseLocalPosition = true;
				g.packedGrassCount = 4;
				g.xPositions = new List<float> { 1, 2, 3, 4 };
				g.yPositions = new List<float> { 10, 20, 30, 40 };
				g.zPositions = new List<float> { 5, 6, 7, 8 };
			}
			// halfMe is private, so no scene sets it; the second one has it set as the code would.
			typeof(FastGrass).GetField("halfMe", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(grass[1], true);
		});
		Frames(1);
		Particle[] placed = grass[0].particleEmitter.particles, half = grass[1].particleEmitter.particles;
		Assert.True(grass[0].particleEmitter.enabled && grass[0].renderer.enabled);
		Assert.Equal(4, placed.Length);
		for (int i = 0; i < 4; i++)
		{
			Assert.InRange(placed[i].size, 0.5f, 0.75f);
			// Each particle sits at the object's position plus its packed offset and is raised by
			// half its size, so the first is at (101, 10 + size / 2, 5).
			Near(new Vector3(101 + i, 10 * (i + 1) + placed[i].size / 2, 5 + i), placed[i].position);
		}
		// With halfMe set only two of the four are placed, and the second is the third packed
		// entry, at (103, 30 + size / 2, 7).
		Assert.Equal(2, half.Length);
		Near(new Vector3(103, 30 + half[1].size / 2, 7), half[1].position);
		Frames(1);
		// A second frame must leave the sizes unchanged, so they are not drawn again each frame.
		Assert.Equal(placed.Select(p => p.size), grass[0].particleEmitter.particles.Select(p => p.size));
		Clean();
	}

	[Fact]
	public void Ground()
	{
		Clean();
		Transform tile = null, edge = null, trees = null, over = null, beyond = null;
		Player.Build(() =>
		{
			// Two steps of ground: top at y 0 up to x 0.25, top at y 0.5 beyond.
			Add<BoxCollider>("Low", b => { b.center = new Vector3(-1.375f, -0.5f, 0); b.size = new Vector3(3.25f, 1, 6); });
			Add<BoxCollider>("High", b => { b.center = new Vector3(1.625f, -0.25f, 0); b.size = new Vector3(2.75f, 1.5f, 6); });
			tile = Add<AlignToGroundNormal>("Tile").transform;
			tile.position = new Vector3(0, 2, 0);
			Add<BoxCollider>("TileCollider", null, tile).transform.localPosition = Vector3.zero;
			// A ledge with its top at y 5 ending at z 3, and a tile whose forward corners stand past its end.
			Add<BoxCollider>("Ledge", b => { b.center = new Vector3(20, 4.5f, 0); b.size = new Vector3(4, 1, 6); });
			(edge = Add<AlignToGroundNormal>("EdgeTile").transform).position = new Vector3(20, 7, 3);
			Add<BoxCollider>("EdgeTileCollider", null, edge).transform.localPosition = Vector3.zero;
			trees = Add<snapChildrenToGround>("Trees").transform;
			(over = new GameObject("Tree").transform).parent = trees;
			(beyond = new GameObject("FarTree").transform).parent = trees;
			over.position = new Vector3(-1, 5, 1); beyond.position = new Vector3(10, 5, 1);
		});
		Frames(1);
		// The unit tile straddles the step at x 0.25: its corners at x -0.5 and 0.5 meet tops at 0
		// and 0.5, so a rise of 0.5 over 1 gives an up of (-0.5, 1, 0) normalized, and the tile
		// ends at y 0.5.
		Near(new Vector3(-0.5f, 1, 0).normalized, tile.up);
		Assert.Equal(0.5f, tile.position.y, 3);
		Near(new Vector3(0, 1, -1.5f).normalized, edge.up);	// the corners with no ground below count at their own height
		// The tree above Low drops to its top at y 0, while the one at x 10 has no collider below
		// it and stays where it was.
		Near(new Vector3(-1, 0, 1), over.position);
		Near(new Vector3(10, 5, 1), beyond.position);
		Clean();
	}

	[Fact]
	public void Movers()
	{
		Clean();
		skySpin sky = null; SwarmCenter swarm = null; hintArrowAnimate arrow = null; CopyCat cat = null;
		ProFlares.CopyRotationValue copy = null, noTarget = null; Rigidbody pushed = null; StopOnCollision stop = null; FixedJoint joint = null;
		GUITexture[] wings = new GUITexture[5];
		Transform target = null;
		// Winimation's static flags are set before the scene is built: left wing on, right wing
		// off, and shouldReset set.
		Winimation.shouldReset = true; Winimation.leftWing = true; Winimation.rightWing = false;
		Player.Build(() =>
		{
			(target = new GameObject("Target").transform).position = new Vector3(10, 0, 0);
			target.rotation = Quaternion.Euler(10, 20, 30);
			sky = Add<skySpin>("Sky", s => s.spinSpeed = 10);
			swarm = Add<SwarmCenter>("Swarm", s => s.speed = 90);
			arrow = Add<hintArrowAnimate>("Arrow");
			cat = Add<CopyCat>("Cat", c => c.target = target);
			Transform turned = new GameObject("Turned").transform;
			turned.rotation = Quaternion.Euler(0, 90, 0);
			copy = Add<ProFlares.CopyRotationValue>("Flare", c => c.target = target, turned);
			noTarget = Add<ProFlares.CopyRotationValue>("NoTarget");
			pushed = Add<Rigidbody>("Pushed", r => r.useGravity = false);
			ProFlares.AddForceToTarget push = pushed.gameObject.AddComponent<ProFlares.AddForceToTarget>();
			push.target = target; push.force = 5; push.mode = ForceMode.VelocityChange;
			joint = new GameObject("Jointed").AddComponent<FixedJoint>();
			stop = Add<StopOnCollision>("Stopper", s => s.ConnectedParts = new[] { joint.gameObject, new GameObject("Loose") });
			stop.gameObject.AddComponent<ConstantForce>().force = new Vector3(7, 0, 0);
			// left on, left off, right on, right off, middle
			for (int i = 0; i < 5; i++) (wings[i] = Add<GUITexture>("Wing")).transform.position = new Vector3(i == 4 ? 0.5f : i < 2 ? 0.2f : 0.8f, 0.5f, 1);
			wings[4].enabled = false;
			Add<Winimation>("Win", w =>
			{
				w.win_wing_left_enabled = wings[0]; w.win_wing_left_disabled = wings[1];
				w.win_wing_right_enabled = wings[2]; w.win_wing_right_disabled = wings[3]; w.win_wing_middle = wings[4];
			});
		});
		Frames(1);
		float skyY = sky.transform.eulerAngles.y, swarmY = swarm.transform.eulerAngles.y;
		// Winimation parks the wings at -3 and 3, then closes a tenth of the gap each frame.
		Assert.Equal(new[] { true, false, false, true, true }, wings.Select(w => w.enabled));
		// The right wing starts at 3 with its target at 0.8, so after one frame it is at 3 - 2.2 /
		// 10 = 2.78.
		Assert.Equal(3 - 2.2f / 10, wings[2].transform.position.x, 4);
		// A CopyRotationValue without a target disables itself.
		Assert.False(noTarget.enabled);
		// The copy under the parent turned 90 degrees must take the target's own (10, 20, 30) as
		// its local rotation.
		Turned(new Vector3(10, 20, 30), copy.transform.localRotation);
		Turned(new Vector3(10, 20, 30), cat.transform.rotation);
		// Distance 10 times 0.01 times force 5, along the unnormalized (10, 0, 0).
		Near(new Vector3(5, 0, 0), pushed.velocity);
		// After one frame the stopper's constant force is (7, 19.4, 0); after the collision and
		// the loss of its joint it is (0, 9.7, 0), as checked further on.
		Assert.Equal(new Vector3(7, 19.4f, 0), stop.GetComponent<ConstantForce>().force);
		// The collision is sent as a message and the joint is destroyed before the 40 frames run.
		stop.SendMessage("OnCollisionEnter", new Collision());
		Object.DestroyImmediate(joint);
		List<float> arrowX = new List<float>();
		for (int i = 0; i < 40; i++) { Frames(1); arrowX.Add(arrow.transform.localPosition.x); }
		// Over 40 frames of 0.02 s, the sky must turn between 8 and 8.16 degrees and the swarm 72
		// degrees, give or take one.
		Assert.InRange(Mathf.DeltaAngle(skyY, sky.transform.eulerAngles.y), 40 * 0.02f * 10, 40 * 0.02f * 10.2f);
		Assert.Equal(40 * 0.02f * 90, Mathf.DeltaAngle(swarmY, swarm.transform.eulerAngles.y), 1);
		// The arrow starts at -0.012, reaches about -0.2 at its lowest, and comes back towards 0
		// without passing it.
		Assert.Equal(-0.012f, arrowX[0], 4);
		Assert.InRange(arrowX.Min(), -0.21f, -0.19f);
		Assert.True(arrowX.Max() <= 1e-4f && arrowX.Last() > arrowX.Min());
		Assert.Equal(new Vector3(0, 9.7f, 0), stop.GetComponent<ConstantForce>().force);
		Frames(60);
		// Sixty more frames bring the right wing to its target at x 0.8.
		Near(new Vector3(0.8f, 0.5f, 1), wings[2].transform.position);
		Clean();
	}

	[Fact]
	public void InputMovers()
	{
		Clean();
		MouseLook look = null, lookX = null; Rigidbody body = null;
		Player.Build(() =>
		{
			look = Add<MouseLook>("Look");
			(body = look.gameObject.AddComponent<Rigidbody>()).useGravity = false;
			lookX = Add<MouseLook>("LookX", m => m.axes = MouseLook.RotationAxes.MouseX);
			Add<TiltQuat>("Tilt", t => t.CalibrationPointY = 0);
			Add<BrinolorTiltTest>("Brinolor");
		});
		try
		{
			Player.SetAxis("Mouse X", 1);
			Player.SetAxis("Mouse Y", 3);
			Player.SetAcceleration(new Vector3(0.31f, -0.45f, 0.8375f));
			string log = Frames(1);
			// With a Rigidbody on the same object, MouseLook must have frozen its rotation.
			Assert.True(body.freezeRotation);
			// Mouse X 1 and Mouse Y 3 give (-45, 15, 0) after one frame: each axis times 15, with
			// y going into a negative pitch.
			Turned(new Vector3(-45, 15, 0), look.transform.localRotation);
			// In MouseX mode only the turn about y is applied.
			Turned(new Vector3(0, 15, 0), lookX.transform.localRotation);
			// Outside the dead zones x and y scale to (|v| - dead) / (max - dead): 0.5 each.
			Assert.Contains("(0.5, -0.5, 0.8)", log);
			Assert.Contains("(0.4, 0.8, 0.3)", log);
			Frames(1);
			// A second frame adds 15 more yaw, but the pitch stops at -60 rather than reaching
			// -90.
			Turned(new Vector3(-60, 30, 0), look.transform.localRotation);
			// Space is held for one frame to calibrate, and the pose printed on the frame after
			// that is checked.
			Player.SetKey(KeyCode.Space);
			Frames(1);
			Assert.Contains("(0.0, 0.8, 0.0)", Frames(1));	// the pose at calibration is level
		}
		finally { Player.SetAxis("Mouse X", 0); Player.SetAxis("Mouse Y", 0); Player.SetAcceleration(Vector3.zero); Clean(); }
	}

	[Fact]
	public void FlyCamera()
	{
		Clean();
		debugFlyCamera fly = null; Transform a = null, b = null;
		Player.Build(() =>
		{
			(a = new GameObject("A").transform).position = new Vector3(10, 0, 0);
			(b = new GameObject("B").transform).position = new Vector3(10, 0, 10);
			b.rotation = Quaternion.Euler(0, 90, 0);
			fly = Add<debugFlyCamera>("FlyCam", f => f.CameraPoints = new List<Transform> { a, b });
		});
		// Each leg eases up to its point (within a step of it), then the next starts; the last wraps to the first.
		foreach (Transform point in new[] { a, b, a })
		{
			int frames = 0;
			while (Vector3.Distance(fly.transform.position, point.position) > 0.2f && frames++ < 50) Frames(1);
			Assert.True(frames < 50, "never reached " + point.name);
			// At B the camera must also take B's 90-degree yaw, to within 5 degrees.
			if (point == b) Assert.True(Quaternion.Angle(b.rotation, fly.transform.rotation) < 5);
			Frames(2);
		}
		Clean();
	}

	[Fact]
	public void ScreenFitting()
	{
		Clean();
		// The screen size and dpi are saved and restored in finally, because SetScreen changes
		// them for everything that runs later.
		int width = Screen.width, height = Screen.height; float dpi = Screen.dpi;
		try
		{
			Player.SetScreen(2048, 1152, 320);
			CockpitScaling cockpit = null; Camera cam = null; GUIText text = null;
			Dictionary<string, GUITexture> pads = new Dictionary<string, GUITexture>();
			Player.Build(() =>
			{
				cockpit = Add<CockpitScaling>("Cockpit");
				cam = Add<Camera>("Camera");
				Add<SetCullRanges>("Cull", c => { c.SelfCamera = cam; c.MinorObjectViewDistance = 1500; });
				foreach (string n in new[] { "brake", "throttle", "left", "right", "undo", "jump", "esc" }) pads[n] = Add<GUITexture>(n);
				Add<mobileControlsCS>("Controls");
				(text = Add<GUIText>("Text")).gameObject.AddComponent<guiTextScaling>();
			});
			Frames(1);
			Assert.Equal(0.6f + 0.7778f * 0.55f, cockpit.transform.localScale.x, 3);	// 16:9
			Assert.Equal(1500, cam.layerCullDistances[0]);
			Assert.Equal(1500, cam.layerCullDistances[LayerMask.NameToLayer("Buildings")]);
			// Layer 0 and Buildings each get MinorObjectViewDistance, 1500, and no other layer
			// adds anything, so the sum is 3000.
			Assert.Equal(3000, cam.layerCullDistances.Sum());
			// Laid out for 1024x768: x scales by width / 1024 (2 here), y by height / 768 (1.5).
			Inset(1757.2f, 30, 220, 180, pads["throttle"].pixelInset);
			Inset(1757.2f, 225, 220, 180, pads["brake"].pixelInset);
			Inset(30, 33, 240, 240, pads["left"].pixelInset);
			Inset(1817.2f, 1006.35f, 142.5f, 142.5f, pads["undo"].pixelInset);
			Inset(20, 1006.35f, 142.5f, 142.5f, pads["esc"].pixelInset);
			Assert.Equal(36, text.fontSize);
		}
		finally { Player.SetScreen(width, height, dpi); Clean(); }
	}

	[Fact]
	public void Text()
	{
		Clean();
		// The font material is registered only when Resources.Load cannot find it, so a second run
		// in the same process reuses the first.
		if (Resources.Load("mat_magistral_black") == null) Player.RegisterAsset("mat_magistral_black", new Material { name = "mat_magistral_black" });
		int width = Screen.width;
		GUIText[] fonts = new GUIText[4];
		Transform ui = null;
		Player.Build(() =>
		{
			ui = new GameObject("UI").transform;
			Add<GUIText>("Main", g => { g.text = "Hello"; g.fontSize = 20; g.color = Color.red; g.anchor = TextAnchor.MiddleCenter; }, ui).gameObject.AddComponent<SubText>();
			ui.Find("Main").localPosition = new Vector3(0.5f, 0.4f, 0);
			Add<SoundHandler>("Sound", h => { h.chatterClips = new AudioClip[0]; h.clip_typewriter = new AudioClip(); });
			for (int i = 0; i < 4; i++) fonts[i] = Add<GUIText>("Font", g => g.fontSize = 20);
			Add<BriefReader>("Brief", b =>
			{
				b.titleFont = fonts[0]; b.titleFontb = fonts[1]; b.contentFont = fonts[2]; b.contentFontb = fonts[3];
				b.t_src = new[] { "zero", "One" }; b.d_src = new[] { "", "aaaa bbbb cccc dddd eeee" };
			});
		});
		try
		{
			// SubText adds a GUIText named sub beside Main under UI, with the same text and colour
			// and the registered material.
			GUIText sub = ui.Find("sub").GetComponent<GUIText>();
			Assert.Equal("Hello", sub.text);
			Assert.Equal(Color.red, sub.color);
			Assert.Same(Resources.Load("mat_magistral_black"), sub.material);
			// The copy is shifted 0.002 right, down and nearer, so (0.5, 0.4, 0) becomes (0.502,
			// 0.398, -0.002).
			Near(new Vector3(0.502f, 0.398f, -0.002f), sub.transform.localPosition, 1e-5f);
			// A line may be 80% of the screen: 160 pixels, 16 characters of this font here.
			Player.SetScreen(200, Screen.height, Screen.dpi);
			// Level 1 takes entry 1 of t_src and d_src, so the title is One, with Mission: added
			// in front.
			BriefReader.setValuesForLevel(1);
			Frames(5);
			// After five frames each pair shows only its first three characters, so the text types
			// in over frames.
			Assert.Equal(new[] { "Mis", "Mis", "aaa", "aaa" }, fonts.Select(f => f.text));
			Frames(60);
			// Sixty frames later the content wraps after "aaaa bbbb cccc ", 15 characters, because
			// adding dddd would pass 16; the space stays on the first line.
			Assert.Equal(new[] { "Mission: One", "Mission: One", "aaaa bbbb cccc \ndddd eeee", "aaaa bbbb cccc \ndddd eeee" }, fonts.Select(f => f.text));
		}
		finally { Player.SetScreen(width, Screen.height, Screen.dpi); Clean(); }
	}

	[Fact]
	public void ObjectPool()
	{
		Clean();
		// The prefab factory is registered only if none is loaded under that name yet.
		if (Resources.Load("PoolTestThing") == null) Player.RegisterPrefab("PoolTestThing", () => new GameObject());
		PoolManager.init();
		// init must create the holder object, which is found here by name.
		Assert.NotNull(GameObject.Find("OUTILS_1POOL_HOLDER"));
		// Without pooled names, make instantiates a Clone, and killGameObject destroys it, so the
		// reference then compares equal to null.
		GameObject made = PoolManager.make("PoolTestThing");
		Assert.Equal("PoolTestThing(Clone)", made.name);
		Assert.True(made.activeInHierarchy);
		PoolManager.killGameObject(made);
		Assert.True(made == null);
		// A named pool is made ahead, hands out an object and takes it back.
		PoolManager.pooledNames = new List<string> { "PoolTestThing" };
		// makePools makes three inactive copies with a _POOL suffix for the one pooled name.
		PoolManager.makePools();
		Assert.Equal(3, Player.AllObjects().Count(g => g.name == "PoolTestThing(Clone)_POOL" && !g.activeSelf));
		made = PoolManager.make("PoolTestThing");
		Assert.True(made.activeInHierarchy);
		// An object from a pool is deactivated by killGameObject instead of being destroyed.
		PoolManager.killGameObject(made);
		Assert.False(made.activeSelf);
		// pooledNames is static, so it is set back to null before the next test.
		PoolManager.pooledNames = null;
		Clean();
	}

	[Fact]
	public void LevelTriggersAndMarkers()
	{
		Clean();
		ForceAnalytics analytics = null; sendToast toast = null; MeshRenderer hidden = null; GameObject debugOnly = null;
		Collider plane = null, other = null;
		Player.Build(() =>
		{
			Add<GoogleAnalytics>("GoogleAnalytics");
			analytics = Add<ForceAnalytics>("Checkpoint", f => f.LogString = "Passed the bridge");
			// The toast text holds a backslash followed by n, and it must reach Java as a real
			// line break.
			toast = Add<sendToast>("Toast", t => t.toastMessage = "Gear\\ndown");
			(hidden = Add<MeshRenderer>("Hidden")).gameObject.AddComponent<HideMesh>();
			(debugOnly = new GameObject("DebugOnly")).AddComponent<debugHide>();
			plane = Add<BoxCollider>("Body");
			// Only a collider on the Motorcycle layer counts as the plane for these triggers.
			plane.gameObject.layer = LayerMask.NameToLayer("Motorcycle");
			other = Add<BoxCollider>("Bird");
		});
		Frames(1);
		// After one frame, debugHide has deactivated its object and HideMesh has turned the
		// renderer off.
		Assert.False(debugOnly.activeSelf || hidden.enabled);
		// The physics engine tells a trigger of what enters it.
		string log = Log(() => { analytics.SendMessage("OnTriggerEnter", other); toast.SendMessage("OnTriggerEnter", other); Player.RunFrame(); });
		// A collider on another layer must trigger neither the event nor the toast.
		Assert.DoesNotContain("Level Triggers", log);
		Assert.DoesNotContain("Toast", log);
		log = Log(() =>
		{
			analytics.SendMessage("OnTriggerEnter", plane);
			analytics.SendMessage("OnTriggerEnter", plane);
			toast.SendMessage("OnTriggerEnter", plane);
			Player.RunFrame();
		});
		// The plane enters twice, but the analytics event is logged only once.
		Assert.Single(log.Split('\n').Where(l => l.Contains("GoogleAnalytics event: Level Triggers / Passed the bridge")));
		Assert.Contains("new java.lang.String(\"Gear\ndown\")", log);
		Assert.Contains("android.widget.Toast.makeText(com.unity3d.player.UnityPlayer.currentActivity, java.lang.String, 0)\nandroid.widget.Toast.makeText().show()", log);
		// After showing, the toast component has destroyed itself.
		Assert.True(toast == null);
		Clean();
	}

	[Fact]
	public void AndroidTools()
	{
		string log = Log(() => { NativeTools.getPackages(); NativeTools.runGarbageCollector(); NativeTools.setWakeLock(); NativeTools.clearWakeLock(); NativeTools.simClick(); });
		// Each but simClick hands the activity to the plug-in first.
		Assert.Equal(4, log.Split('\n').Count(l => l == "com.sickle.lockpack.Locky.setContext(com.unity3d.player.UnityPlayer.currentActivity)"));
		// Each plug-in call must directly follow an AttachCurrentThread line, and simClick passes
		// 0.
		foreach (string call in new[] { "getPackages()", "runGarbageCollector()", "setWakeLock()", "clearWakeLock()", "simClick(0)" })
			Assert.Contains("AndroidJNI.AttachCurrentThread()\ncom.sickle.lockpack.Locky." + call, log);
		// onDateSet is invoked on the latest proxy between two getDate calls, and the dialog must
		// then open with the year, month and day passed to it.
		log = Log(() => { NativeTools.getDate(); AndroidJavaProxy.latest.Invoke("onDateSet", new object[] { null, 2020, 1, 29 }); NativeTools.getDate(); });
		Assert.Contains("currentActivity.runOnUiThread(", log);
		Assert.Contains("new android.app.DatePickerDialog(com.unity3d.player.UnityPlayer.currentActivity, android.app.DatePickerDialog$OnDateSetListener, 2020, 1, 29)", log);
		Assert.Contains("android.app.DatePickerDialog.show()", log);
	}

	[Fact]
	public void DebugCockpitScripts()
	{
		Clean();
		UILabel fps = null, lod = null; debugSetLodQuality lodButton = null; debugFlashLight flash = null; debugFlickSwitch flick = null;
		DebugFrontLift lift = null; DebugMovePrimaryFlightDisplay pfd = null; debugSetBallRotation ball = null;
		Transform coordPlane = null, coordBall = null;
		Player.Build(() =>
		{
			fps = Add<UILabel>("FPS");
			Add<debugFPS>("FPSCounter", f => f.FPSLabel = fps);
			flash = Add<MeshRenderer>("Light", r => r.sharedMaterials = new[] { new Material(), new Material() }).gameObject.AddComponent<debugFlashLight>();
			flick = Add<debugFlickSwitch>("Switch");
			lift = Add<DebugFrontLift>("Lift", l => l.PlaneZRotation = 30);
			pfd = Add<DebugMovePrimaryFlightDisplay>("PFD", p => { p.PlaneXRotation = 6; p.PlaneZRotation = -20; });
			pfd.transform.localPosition = new Vector3(1, 2, 3);
			ball = Add<debugSetBallRotation>("Ball", b => b.BallPosition = 20);
			coordPlane = new GameObject("CoordPlane").transform; coordBall = new GameObject("CoordBall").transform;
			Add<debugSetTurnCoordinator>("Coordinator", t => { t.PlaneRotation = -20; t.Plane = coordPlane.gameObject; t.Ball = coordBall.gameObject; });
			lod = Add<UILabel>("Lod");
			lodButton = Add<debugSetLodQuality>("LodButton", l => l.LodLevelLabel = lod);
		});
		Material glass = flash.renderer.sharedMaterials[1];
		Frames(30);
		// Thirty frames must read as FPS: 50, which matches a frame time of 0.02 s.
		Assert.Equal("FPS: 50", fps.text);
		Turned(new Vector3(0, 0, 16), lift.transform.localRotation);
		Near(new Vector3(1, 2.05f, 3), pfd.transform.localPosition);
		Turned(new Vector3(0, 0, -16), pfd.transform.localRotation);
		Turned(new Vector3(0, 180, 16), ball.transform.rotation);
		Turned(new Vector3(0, 180, -16), coordPlane.rotation);
		Turned(new Vector3(0, 180, 16), coordBall.rotation);
		// The LOD button flips its label from NO to YES on a click.
		Assert.Equal("NO", lod.text);
		Click(lodButton);
		Assert.Equal("YES", lod.text);
		// Each click sets the flick switch to the other of two fixed rotations.
		Click(flick);
		Turned(new Vector3(130, 0, 210), flick.transform.rotation);
		Click(flick);
		Turned(new Vector3(-130, 0, 0), flick.transform.rotation);
		Assert.Contains("I got your click!", Log(() => Click(Add<debugGotClick>("Clicky"))));
		// While flashing the glass fades up over a second at speed 1, then down; a click stops it.
		Click(flash);
		// At 1 per second, 75 frames (1.5 s) take the glass up for a second and half-way down, to
		// alpha 0.5.
		Frames(75);
		float down = glass.color.a;
		Assert.Equal(0.5f, down, 1);
		Frames(1);
		// One more frame shows it still falling.
		Assert.True(glass.color.a < down);
		Click(flash);
		Frames(5);
		// The alpha is 0.02 below the earlier reading: one frame of fading at 1 per second, and
		// nothing in the five frames after the click.
		Assert.Equal(down - 0.02f, glass.color.a, 4);
		Clean();
	}

	[Fact]
	public void LeverAndGuiTexture()
	{
		Clean();
		Lever_NGUI lever = null; Transform handle = null; Joystick_NGUI stick = null; Lever_BG bg = null;
		Player.Build(() =>
		{
			Add<Backscreen_Manager>("Backscreen");
			stick = Add<Joystick_NGUI>("Joystick", j => j.JoystickObject = Add<UISprite>("Knob").gameObject);
			UISprite back = Add<UISprite>("LeverBG", s => { s.width = 116; s.height = 256; });
			handle = Add<UISprite>("Lever", null, back.transform).transform;
			lever = back.gameObject.AddComponent<Lever_NGUI>();
			lever.LeverObject = handle.gameObject;
			bg = Add<GUITexture>("Throttle BG", g => g.pixelInset = new Rect(10, 20, 30, 40)).gameObject.AddComponent<Lever_BG>();
			bg.transform.position = new Vector3(0.5f, 0.25f, 0);
		});
		Frames(1);
		// The lever starts at the bottom of its range, -1.
		Assert.Equal(-1, lever.PercentMovement.y);
		// Each drag is one OnDrag of dy followed by OnDragEnd.
		Action<float> drag = dy => { lever.SendMessage("OnDrag", new Vector2(0, dy)); lever.SendMessage("OnDragEnd"); };
		drag(55);
		// At 110 units per unit of travel, 55 raises the lever from -1 to -0.5, and the handle's
		// local y is 110 times the value, -55.
		Assert.Equal(-0.5f, lever.PercentMovement.y, 4);
		Assert.Equal(-55, handle.localPosition.y, 3);
		drag(1000);
		// A 1000-unit drag stops at the top, 1.
		Assert.Equal(1, lever.PercentMovement.y);
		drag(-110);
		Assert.Equal(0, lever.PercentMovement.y, 4);
		// Three blocks are tried in turn, the back screen's window open, the joystick stalled and
		// autopilot on, and the lever must stay at 0 through each.
		Backscreen_Manager.Instance.windowState = true;
		drag(-50);
		Backscreen_Manager.Instance.windowState = false;
		stick.isStalled = true;
		drag(-50);
		stick.isStalled = false;
		lever.ToggleAutoPilot(true);
		drag(-50);
		Assert.Equal(0, lever.PercentMovement.y, 4);
		// Autopilot also hides both the background and the handle sprites.
		Assert.False(lever.GetComponent<UISprite>().enabled || handle.GetComponent<UISprite>().enabled);
		lever.ToggleAutoPilot(false);
		drag(-50);
		// With autopilot off the drag goes through: -50 / 110.
		Assert.Equal(-50 / 110f, lever.PercentMovement.y, 4);
		// The inset is moved by the object's viewport position times the screen size, and the
		// object itself is moved to (0, 0, -1).
		Inset(10 + 0.5f * Screen.width, 20 + 0.25f * Screen.height, 30, 40, bg.guiTexture.pixelInset);
		Near(new Vector3(0, 0, -1), bg.transform.position);
		bg.Disable();
		Assert.False(bg.guiTexture.enabled);
		bg.Enable();
		Assert.True(bg.guiTexture.enabled);
		Clean();
	}

	// Plays to level 1 (the plane waits at the start); inLevelSelect runs in the level select.
	static Motorcycle_Controller Fly(Action inLevelSelect = null)
	{
		Play.Start();
		Play.Run("click PlayButton");
		if (inLevelSelect != null) inLevelSelect();
		Play.Run("click Level1", "click BriefFlyButton", "wait 5");
		return Motorcycle_Controller.Instance;
	}

	[Fact]
	public void CameraFollow2DInTheGame()
	{
		Motorcycle_Controller plane = Fly();
		Transform look = plane.transform, at = plane.camTargPosForward;
		CameraFollow2D follow = null;
		Player.Build(() =>
		{
			follow = Add<CameraFollow2D>("Cam2D", c => { c.camLookTarget = look; c.camPosTarget = at.gameObject; });
			follow.gameObject.AddComponent<Camera>();
			follow.transform.position = look.position + new Vector3(30, 20, -40);
		});
		// One frame runs before setCamPos, and the start position is taken after it.
		Frames(1);
		CameraFollow2D.setCamPos();
		Vector3 from = follow.transform.position;
		Frames(1);
		// Old mode closes 3.6 * deltaTime of the gap to the position target, looking at the plane.
		Near(from + (at.position - from) * 0.072f, follow.transform.position);
		Near((look.position - follow.transform.position).normalized, follow.transform.forward);
		// Holding Y prints the switch message and leaves old mode.
		Player.SetKey(KeyCode.Y);
		Assert.Contains("switching cam modes", Frames(1));
		Assert.False(follow.oldMode);
		Frames(150);
		// The chase eases round to face the plane.
		Vector3 toPlane = look.position - follow.transform.position, ahead = follow.transform.forward;
		// After 150 frames, only the horizontal parts of the two directions are compared, to
		// within 0.01.
		Near(new Vector3(toPlane.x, 0, toPlane.z).normalized, new Vector3(ahead.x, 0, ahead.z).normalized, 0.01f);
		CameraFollow2D.instantUpdate();
		// instantUpdate jumps straight to 10 units behind the target along its forward.
		Near(at.position - at.forward * 10, follow.transform.position);
		CameraFollow2D.cleanup();
		Clean();
	}

	[Fact]
	public void LevelTextAndMarkersInTheGame()
	{
		DeleteTestStuff[] stuff = new DeleteTestStuff[2];
		// A DeleteTestStuff made in the level select is gone once the level has loaded, while one
		// built in the level remains.
		Motorcycle_Controller plane = Fly(() => { Player.Build(() => stuff[0] = Add<DeleteTestStuff>("TestStuff")); Frames(1); });
		Player.Build(() => stuff[1] = Add<DeleteTestStuff>("TestStuff"));
		Frames(1);
		Assert.True(stuff[0] == null && stuff[1] != null);
		// The start marker's mesh is hidden, and the plane stands on the marker to within 0.05.
		Assert.False(StartPoint.self.GetComponent<MeshRenderer>().enabled);
		Near(StartPoint.self.transform.position, plane.transform.position, 0.05f);

		GUIText level = null, shadow = null;
		Player.Build(() => { shadow = Add<GUIText>("Shadow"); level = Add<GUIText>("LevelText"); level.gameObject.AddComponent<iPhoneTextCS>().subFont = shadow; });
		// With no argument, setText writes Level 1 to both the label and its shadow; with an
		// argument the shadow gets that text.
		iPhoneTextCS.setText();
		Assert.Equal(new[] { "Level 1", "Level 1" }, new[] { level.text, shadow.text });
		iPhoneTextCS.setText("Go");
		Assert.Equal("Go", shadow.text);
		// clearMe deactivates the label's object.
		iPhoneTextCS.clearMe();
		Assert.False(level.gameObject.activeSelf);

		// sendMsg puts its message on the board's top line once, starts its arrow and fades time towards a pause.
		sendMsg msg = null; Collider body = null;
		Player.Build(() =>
		{
			msg = Add<sendMsg>("Hint", m => { m.Message = "Turn\\nleft"; m.arrowID = 20; m.doPause = true; });
			(body = Add<BoxCollider>("PlaneCollider")).gameObject.layer = LayerMask.NameToLayer("Motorcycle");
		});
		Frames(1);
		BatteryIndicator board = BatteryIndicator.Instance;
		// The arrow counts as shown if the sprite of any of its tweeners is enabled.
		Func<bool> arrowShown = () => board.MSTList[20].AnimUITweeners.Any(t => t.GetComponent<UISprite>().enabled);
		Assert.False(arrowShown());
		msg.SendMessage("OnTriggerEnter", body);
		Assert.Equal("Turn\nleft", board.topLabel.text);
		Assert.True(arrowShown());
		board.topLabel.text = "";
		// The label is cleared and the plane enters again, and the label must stay empty, so the
		// message is sent only once.
		msg.SendMessage("OnTriggerEnter", body);
		Assert.Equal("", board.topLabel.text);
		// Fifty frames of 0.02 s make one second of the fade.
		Frames(50);
		Assert.Equal(0.9f, Time.timeScale, 2);	// 0.1 a second, one fade at a time
		Clean();
	}

	[Fact]
	public void FireWarning()
	{
		Fly();
		CockpitLightManager lights = CockpitLightManager.Instance;
		// Counts how often the light's renderer changes over 50 frames, so 4 or 5 changes means
		// about two blinks.
		Func<string, int> toggles = name =>
		{
			Renderer r = lights.LightReference[name].renderer;
			int n = 0;
			for (int i = 0; i < 50; i++) { bool was = r.enabled; Frames(1); if (r.enabled != was) n++; }
			return n;
		};
		// The alarm is found among the sound handler's sources by its clip.
		AudioSource alarm = SoundHandler.self.GetComponents<AudioSource>().First(a => a.clip == SoundHandler.self.clip_firealarm);
		// The first flag starts the looping alarm and blinks firewarn alone; the second flag also
		// blinks engfire.
		CockpitManager.Instance.SetFireState(true, false);
		Assert.True(alarm.isPlaying && alarm.loop);
		Assert.InRange(toggles("firewarn"), 4, 5);
		Assert.Equal(0, toggles("engfire"));
		CockpitManager.Instance.SetFireState(true, true);
		Assert.InRange(toggles("engfire"), 4, 5);
		CockpitManager.Instance.SetFireState(false, false);
		// Turning both flags off stops the alarm and leaves both renderers on, the unlit state
		// that Dark reports in the cockpit tests.
		Assert.False(alarm.isPlaying);
		Assert.Equal(0, toggles("firewarn") + toggles("engfire"));
		Assert.True(lights.LightReference["firewarn"].renderer.enabled && lights.LightReference["engfire"].renderer.enabled);
		Clean();
	}
}
