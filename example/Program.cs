/*
 * The start: does the engine's part for one run. It registers the scene builders, loads the
 * scene named on the command line, steps the player loop for the given seconds, feeds the input
 * file's events to the stand-in engine, and prints a status line each second of the run (it goes
 * on while the game is paused; the line shows the game time too), read from the HUD objects the
 * host built. Debug lines are printed by the stand-in itself. Progress (PlayerPrefs) is kept in
 * playerprefs.txt beside the built program, as on a device.
 *   dotnet run --project example -- SCENE [SECONDS] [INPUT-FILE]
 * Input lines: TIME ACTION ARGS, with tap X Y, drag X1 Y1 X2 Y2, block, unblock, click OBJECT (shown,
 * its collider if any on), pause, load SCENE (X and Y in screen pixels, 960x640, origin bottom left).
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program {
	public static int Main(string[] args) {
		if (args.Length < 1) {
			Console.Error.WriteLine("usage: dotnet run --project example -- SCENE [SECONDS] [INPUT-FILE]");
			Console.Error.WriteLine("scenes: " + string.Join(", ", Scenes.Names));
			return 1;
		}
		float seconds = args.Length > 1 ? float.Parse(args[1], CultureInfo.InvariantCulture) : 20f;
		var input = new InputScript(args.Length > 2 ? File.ReadAllLines(args[2]) : new string[0]);
		Host.Reset(Path.Combine(AppContext.BaseDirectory, "playerprefs.txt"), 1);
		Scenes.RegisterAll();
		Host.LoadScene(args[0]);
		Run(input, seconds, true);
		return 0;
	}

	// Steps the player loop, feeding the input due at each frame; with print, a status line each second.
	public static void Run(InputScript input, float seconds, bool print) {
		for (int f = (int)Math.Round(seconds / 0.02f); f > 0; f--) {
			input.Feed(Host.Frame);
			Host.Step();
			if (print && Host.Frame % 50 == 0) {
				Console.WriteLine(Status(Host.Frame * 0.02f));
			}
		}
	}

	// The input file, turned into what the touch screen does frame by frame.
	public class InputScript {
		readonly SortedDictionary<int, List<System.Action>> byFrame = new SortedDictionary<int, List<System.Action>>();

		public InputScript(IEnumerable<string> lines) {
			foreach (string line in lines) {
				Add(line);
			}
		}

		// One line of the input file: TIME (seconds from the start) ACTION ARGS; '#' starts a comment.
		public void Add(string line) {
			string[] words = line.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length > 0) {
				Add(words);
			}
		}

		// Runs the events due before the given frame is stepped.
		public void Feed(int frame) {
			foreach (int f in byFrame.Keys.Where(k => k <= frame).ToList()) {
				foreach (System.Action a in byFrame[f]) {
					a();
				}
				byFrame.Remove(f);
			}
		}

		void At(int frame, System.Action a) {
			if (!byFrame.ContainsKey(frame)) {
				byFrame[frame] = new List<System.Action>();
			}
			byFrame[frame].Add(a);
		}

		void Add(string[] w) {
			int f = (int)Math.Round(float.Parse(w[0], CultureInfo.InvariantCulture) / 0.02f);
			float[] n = w.Skip(2).Select(s => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : 0f).ToArray();
			switch (w[1]) {
				case "tap": // move the finger there, press on the next frame, lift on the one after
					Vector3 p = new Vector3(n[0], n[1], 0);
					At(f, () => Host.SetMouse(p, false));
					At(f + 1, () => Host.SetMouse(p, true));
					At(f + 2, () => Host.SetMouse(p, false));
					break;
				case "drag": // press at the start, slide to the end over 0.3 s, lift there
					Vector3 a = new Vector3(n[0], n[1], 0), b = new Vector3(n[2], n[3], 0);
					At(f, () => Host.SetMouse(a, false));
					for (int i = 0; i <= 15; i++) {
						Vector3 q = a + (b - a) * (i / 15f);
						At(f + 1 + i, () => Host.SetMouse(q, true));
					}
					At(f + 17, () => Host.SetMouse(b, false));
					break;
				case "block": // two fingers touch down together, then stay
					At(f, () => Host.SetTouches(Touches(TouchPhase.Began)));
					At(f + 1, () => Host.SetTouches(Touches(TouchPhase.Stationary)));
					break;
				case "unblock": // the fingers lift
					At(f, () => Host.SetTouches(Touches(TouchPhase.Ended)));
					At(f + 1, () => Host.SetTouches(new Touch[0]));
					break;
				case "click":
					string name = w[2];
					At(f, () => {
						GameObject go = Host.Objects.FirstOrDefault(o => o.name == name && o.active && (o.collider == null || o.collider.enabled));
						if (go == null) {
							Console.WriteLine("no object to click: " + name);
						} else {
							Host.Click(go);
						}
					});
					break;
				case "pause":
					At(f, () => Host.SendApplicationPause(true));
					break;
				case "load":
					string scene = w[2];
					At(f, () => Host.LoadScene(scene));
					break;
				default:
					throw new FormatException("unknown input action: " + string.Join(" ", w));
			}
		}

		static Touch[] Touches(TouchPhase phase) {
			Touch[] t = new Touch[2];
			for (int i = 0; i < 2; i++) {
				t[i] = new Touch { fingerId = i, phase = phase, position = new Vector2(400 + 160 * i, 320) };
			}
			return t;
		}
	}

	// One line of what the screen shows, read from the HUD objects of the loaded scene.
	public static string Status(float t) {
		string head = string.Format(CultureInfo.InvariantCulture, "[{0:0.0}s game {1:0.0}s] {2}:", t, Time.time, Application.loadedLevelName);
		if (Application.loadedLevelName == "Milkman") {
			return head + " tokens " + Scenes.Text("darkTokenLabel") + " flux " + Scenes.Text("fluxCubeLabel")
				+ " | upgrades " + string.Join(" ", Scenes.UpgradeLevels().Select(kv => kv.Key + "=" + kv.Value));
		}
		if (Scenes.Find("ScoreText") == null) {
			return head + " " + string.Join(" | ", Scenes.Labels());
		}
		List<GameObject> live = Host.Objects.Where(o => o.active).ToList();
		return head + " score \"" + Scenes.Text("ScoreText") + "\""
			+ string.Format(CultureInfo.InvariantCulture, " health {0:0.00} fist {1:0.00} smash {2:0.00} cogs {3}",
				Scenes.Fill("HealthBar"), Scenes.Fill("SlapMeter"), Scenes.Fill("SmashMeter"), Scenes.CogsLit())
			+ " | " + Scenes.Banner() + " | music " + Scenes.Music()
			+ " | power-ups [" + string.Join(" ", Scenes.PowerUpIcons()) + "]"
			+ " | people " + live.Count(o => PeopleByClass.IsPersonTag(o.tag))
			+ " vehicles " + live.Count(o => VehiclesByClass.CheckIfVehicleTagIncludingParked(o.tag) || VehiclesByClass.CheckIfAirVehicleTag(o.tag))
			+ " drops " + live.Count(o => o.GetComponent<Drop>() != null);
	}
}
