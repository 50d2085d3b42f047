/*
 * Plays a scene the way the example does: the example's builders make it, the example's input script feeds
 * taps, drags, blocks and clicks frame by frame, and what the test reads is what the HUD objects show.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class Play {
	readonly Program.InputScript input = new Program.InputScript(new string[0]);

	// A fresh device (PlayerPrefs in memory only); a returning player has watched the tutorials.
	public Play(string scene, bool returning = false) {
		// The fist keeps its drag in statics across scenes; start as a fresh launch would.
		DeathCylinder.CancelDrag();
		Host.Reset(null, 1);
		Scenes.RegisterAll();
		if (returning) {
			foreach (Tutorials.TutorialType t in Enum.GetValues(typeof(Tutorials.TutorialType))) {
				Tutorials.SetTutorialToWatched(t);
			}
		}
		Host.LoadScene(scene);
	}

	public float Now { get { return Host.Frame * 0.02f; } }

	// An input line at the current time, e.g. In("block").
	public Play In(string action) {
		input.Add(Now.ToString("0.00", CultureInfo.InvariantCulture) + " " + action);
		return this;
	}

	public void Run(float seconds) {
		Program.Run(input, seconds, false);
	}

	// Steps until the condition holds (true) or the time is up (false).
	public bool RunUntil(Func<bool> done, float maxSeconds) {
		for (int f = (int)(maxSeconds / 0.02f); f > 0; f--) {
			if (done()) {
				return true;
			}
			Run(0.02f);
		}
		return done();
	}

	// The screen point of the ground under the object: the fist comes down where the finger points on the ground.
	public static string Screen(Vector3 world) {
		Vector3 p = Camera.main.WorldToScreenPoint(new Vector3(world.x, 0, world.z));
		return p.x.ToString("0", CultureInfo.InvariantCulture) + " " + p.y.ToString("0", CultureInfo.InvariantCulture);
	}

	public void Tap(Vector3 world) {
		In("tap " + Screen(world)).Run(0.1f);
	}

	public void Drag(Vector3 from, Vector3 to) {
		In("drag " + Screen(from) + " " + Screen(to)).Run(0.4f);
	}

	public static IEnumerable<GameObject> Live { get { return Host.Objects.Where(o => o.active); } }

	public static GameObject Find(string name) { return Scenes.Find(name); }

	// A live object of the tag standing inside the view (away from its edges).
	public static GameObject OnScreen(string tag) {
		return Live.FirstOrDefault(o => o.tag == tag && Visible(o.transform.position));
	}

	public static bool Visible(Vector3 world, float margin = 80) {
		Vector3 p = Camera.main.WorldToScreenPoint(new Vector3(world.x, 0, world.z));
		return p.x > margin && p.x < 960 - margin && p.y > margin && p.y < 640 - margin;
	}

	public static int Count(Func<GameObject, bool> what) { return Live.Count(what); }
	public static int People { get { return Count(o => PeopleByClass.IsPersonTag(o.tag)); } }
	public static int Vehicles { get { return Count(o => VehiclesByClass.CheckIfVehicleTagIncludingParked(o.tag)); } }
	public static string Score { get { return Scenes.Text("ScoreText"); } }
	public static float Health { get { return Scenes.Fill("HealthBar"); } }
	public static float Fist { get { return Scenes.Fill("SlapMeter"); } }
	public static string Banner { get { return Scenes.Banner(); } }
}
