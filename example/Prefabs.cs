// The prefabs the game loads, as the prefab files would hold them: "lev_1" … "lev_20" (ground,
// start point, a hill ahead of the runway, the goal with LoopScript and its landing area) and
// "NewPlane" (the plane: body, wheels, camera points, sounds, body trigger, times).
// Levels lie far from the origin, clear of the scene's screens and cockpit.
using UnityEngine;
using S = Scene;

static class Prefabs
{
	public static void Register()
	{
		for (int i = 1; i <= 20; i++)
		{
			float goal = 11000 + 100 * i;	// metres ahead: past the 7500 of the approach message
			Player.RegisterPrefab("lev_" + i, () => Level(goal));
		}
		Player.RegisterPrefab("NewPlane", Plane);
	}

	static GameObject Level(float goal)
	{
		GameObject level = S.Obj("Level");
		level.transform.position = new Vector3(10000, 0, 0);
		Box("Ground", level, "Ground", new Vector3(0, -10, 10000), new Vector3(20000, 20, 40000), false);
		Box("Hill", level, "Ground", new Vector3(0, 100, 3000), new Vector3(600, 200, 300), false);	// 400 FT high, 3 km ahead
		GameObject start = S.Obj("StartPoint", level);
		start.transform.localPosition = new Vector3(0, 1.52f, 0);
		S.Renderer(start);
		S.Add<StartPoint>(start);
		GameObject end = S.Obj("Goal", level);
		end.transform.localPosition = new Vector3(0, 0, goal);
		S.Add<LoopScript>(end);
		Box("LandingArea", end, "LandingTrigger", new Vector3(0, 10, 0), new Vector3(200, 40, 2000), true);
		Box("MissedRunway", end, "MissedRunway", new Vector3(0, 10, 1500), new Vector3(400, 40, 1000), true);
		return level;
	}

	static void Box(string name, GameObject parent, string tag, Vector3 at, Vector3 size, bool trigger)
	{
		GameObject go = S.Obj(name, parent);
		go.tag = tag;
		go.transform.localPosition = at;
		S.Add<BoxCollider>(go, b => { b.size = size; b.isTrigger = trigger; });
	}

	// On the plain physics: the controller damps velocity by 5% a fixed step in the air (6% on the
	// ground), so a thrust of 400 on a mass of 0.8 settles near 200 in the air and 167 on the
	// ground; anti-gravity cancels gravity once (speed/maxSpeed)*engine reaches 0.29, so pulled up
	// at speed it climbs, and below half of maxSpeed the nose drops (a stall). Resting on its
	// wheels the stand-in reports mass*2g over the grounded wheels (at most 15.7, under 25); a
	// touchdown sinking at v reports 0.8*(9.81 + 50v) on one wheel: under 350 below about 8.5 m/s.
	static GameObject Plane()
	{
		GameObject root = S.Obj("NewPlane");
		GameObject body = S.Obj("Plane", root);
		body.layer = LayerMask.NameToLayer("Motorcycle");
		Motorcycle_Controller mc = S.Add<Motorcycle_Controller>(body, m =>
		{
			m.body = S.Add<Rigidbody>(body, r => r.mass = 0.8f);
			m.maxSpeed = 200;
			m.forwardForce = 400;
			m.accelerationSpeed = 0.5f;
			m.GroundLayerMask = 1 << 0 | 1 << LayerMask.NameToLayer("Water") | 1 << LayerMask.NameToLayer("Buildings");
			m.wheels.Add(Wheel("WheelLeft", body, new Vector3(-1.5f, -1, -0.5f)));
			m.wheels.Add(Wheel("WheelRight", body, new Vector3(1.5f, -1, -0.5f)));
			m.wheels.Add(Wheel("WheelNose", body, new Vector3(0, -1, 2.5f)));
			m.camTargPosForward = Point("CamForward", body, new Vector3(0, 4, -15));
			m.camTargPosReverse = Point("CamReverse", body, new Vector3(0, 4, 15));
			m.camTargPosFirstPerson = Point("CamFirstPerson", body, new Vector3(0, 0.8f, 2));
			m.PlaneCamera = S.New<Camera>("PlaneCamera", body);
			m.engineSource = Sound("EngineSound", body, "engine");
			m.windSource = Sound("WindSound", body, "wind");
			for (int i = 1; i <= 20; i++) m.timeArray.Add(60 + 10 * i);
		});
		// The first-person point docks at the pilot's seat, the cabin or behind the tail.
		S.Add<DockToCameraPoint>(mc.camTargPosFirstPerson.gameObject, d =>
		{
			d.CameraDockPoints.Add(Point("Dock1", body, new Vector3(0, 0.8f, 2)));
			d.CameraDockPoints.Add(Point("Dock2", body, new Vector3(0, 1.2f, -3)));
			d.CameraDockPoints.Add(Point("Dock3", body, new Vector3(0, 3, -14)));
		});
		GameObject trigger = S.Obj("BodyTrigger", body);
		S.Add<BoxCollider>(trigger, b => { b.size = new Vector3(10, 3, 10); b.isTrigger = true; });
		S.Add<BodyTrigger>(trigger);
		S.Add<ScoreJudgement>(body);
		return root;
	}

	static WheelCollider Wheel(string name, GameObject body, Vector3 at)
	{
		GameObject go = S.Obj(name, body);
		go.transform.localPosition = at;
		return S.Add<WheelCollider>(go, w => { w.radius = 0.5f; w.suspensionDistance = 0.025f; });
	}

	static Transform Point(string name, GameObject body, Vector3 at)
	{
		GameObject go = S.Obj(name, body);
		go.transform.localPosition = at;
		return go.transform;
	}

	static AudioSource Sound(string name, GameObject body, string clip)
	{
		return S.New<AudioSource>(name, body, a => { a.clip = S.Blank<AudioClip>(clip); a.playOnAwake = false; a.loop = true; });
	}
}
