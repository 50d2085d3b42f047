/*
 * The game's scenes as the Unity editor laid them out, rebuilt from the game's own classes with blank
 * placeholder art: boxes for meshes (a renderer and a collider the size of the transform), animations and
 * sounds that are only names and lengths, sprites and labels that only hold what the game writes on them.
 * Each builder is registered under its scene name; tests reuse them. The levels hold what their scripts reach:
 * the camera with CameraScript and its HUD, the fist (DeathCylinder), MasterAudio, the pool, LevelSettings
 * with its points and waves, the spawners, and the prefabs of people, vehicles, helicopter, projectiles, drops,
 * power-ups and effects, each tagged with its TagType name.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using SoundType = MasterAudio.SoundType;
using Type = System.Type;

public static partial class Scenes {
	public static readonly string[] Levels = System.Enum.GetNames(typeof(LevelSettings.GameLevel));
	public static IEnumerable<string> Names { get { return Levels.Concat(new[] { "Milkman", "LevelLoader", "MainMenu" }); } }

	public static void RegisterAll() {
		foreach (MasterAudio.MasterAudioMode mode in System.Enum.GetValues(typeof(MasterAudio.MasterAudioMode))) {
			SoundsOf(mode);
		}
		foreach (string level in Levels) {
			Host.RegisterScene(level, () => Level((LevelSettings.GameLevel)System.Enum.Parse(typeof(LevelSettings.GameLevel), level)));
		}
		Host.RegisterScene("Milkman", Milkman);
		Host.RegisterScene("LevelLoader", () => Make("LevelLoader", null, null, Vector3.zero, typeof(LevelLoader)));
		Host.RegisterScene("MainMenu", MainMenu);
	}

	#region building blocks

	// The camera looks down the line DeathCylinder puts between the fist's plane and the ground (513.5 down, 613
	// ahead), at the ground's origin, seeing 240 by 160 world units (the ground from z -124 to 124).
	public static readonly Vector3 FistToGround = new Vector3(0, -513.5f, 613);
	const float CameraDistance = 1600, ViewHalfHeight = 80;
	static readonly Vector3 HudOrigin = new Vector3(0, 5000, 0); // the HUD's own space, out of the camera's view

	public static GameObject Make(string name, Transform parent, string tag, Vector3 pos, params Type[] components) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.position = pos;
		if (tag != null) {
			go.tag = tag;
		}
		foreach (Type t in components) {
			go.AddComponent(t);
		}
		return go;
	}

	// A solid thing of the world: a box of the given size with a renderer, a collider and a rigidbody.
	static GameObject Box(string name, Transform parent, string tag, Vector3 pos, Vector3 size, float mass, params Type[] components) {
		GameObject go = Make(name, parent, tag, pos, typeof(MeshRenderer), typeof(BoxCollider), typeof(Rigidbody));
		go.transform.localScale = size;
		go.rigidbody.mass = mass;
		foreach (Type t in components) {
			go.AddComponent(t);
		}
		return go;
	}

	static Animation Clips(GameObject go, float length, params string[] names) {
		Animation anim = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
		foreach (string n in names) {
			anim.AddClip(n, length);
		}
		return anim;
	}

	static AudioSource Sound(GameObject go, string clip, float length) {
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = new AudioClip(clip, length);
		return source;
	}

	static T Set<T>(GameObject go, System.Action<T> set) where T : Component {
		T c = go.GetComponent<T>() ?? (T)go.AddComponent(typeof(T));
		set(c);
		return c;
	}

	static SpawnChoiceWithWeight[] Choices(params object[] prefabAndWeight) {
		SpawnChoiceWithWeight[] choices = new SpawnChoiceWithWeight[prefabAndWeight.Length / 2];
		for (int i = 0; i < choices.Length; i++) {
			choices[i] = new SpawnChoiceWithWeight { prefabToSpawn = ((GameObject)prefabAndWeight[2 * i]).transform, weight = (int)prefabAndWeight[2 * i + 1] };
		}
		return choices;
	}

	// The clips the HUD's animations are asked to play; every blank animation has them all.
	static readonly string[] HudClips = { "fist_smash_throb", "shield_led_glow_burst", "camera_shake", "objective_popup",
		"BotBlock", "BotHit", "BotRelax", "shield_deploy", "shield_retreat", "HUD_camera_intro", "powerup_flyin",
		"pause_obj_bot_flyin", "pause_obj_mid_flyin", "pause_obj_top_flyin", "wrapup_bottom_flyin", "wrapup_top_flyin",
		"wrapup_obj_top_flyout", "wrapup_obj_mid_flyout", "wrapup_obj_bottom_flyout", "wrapup_new_obj_top_flyin",
		"wrapup_new_obj_mid_flyin", "wrapup_new_obj_bottom_flyin", "DropSpin" };

	// How many elements a blank array gets, where the game indexes a fixed number of them (3 otherwise).
	static readonly Dictionary<string, int> ArraySizes = new Dictionary<string, int> {
		{ "eyesOpenAnims", 2 }, { "BotArmLights", 2 }, { "cogIndicators", 5 },
		{ "cogMaterials", 5 }, { "cogRechargedAnimation", 5 }, { "powerUpBgSprites", 4 }, { "powerUpDepletionSprites", 4 },
		{ "DropCurrent", 1 }, { "powerupFlyInZeroAnims", 1 }, { "powerupFlyInAnimNames", 1 },
		{ "tutorialTips", System.Enum.GetValues(typeof(Tutorials.TutorialType)).Length } };

	// Gives every inspector reference of the component that the builder left empty a blank object of its type,
	// named after the field, under parent (the way a designer drops placeholder art into the slots).
	public static void Blanks(object c, Transform parent, string prefix = "") {
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			if (f.DeclaringType.Assembly != typeof(Object).Assembly && !f.IsInitOnly && IsEmpty(f.GetValue(c))) {
				object v = Blank(f.FieldType, prefix + f.Name, parent);
				if (v != null) {
					f.SetValue(c, v);
				}
			}
		}
	}

	static bool IsEmpty(object v) {
		return v == null || (v is Object && !(Object)v);
	}

	static object Blank(Type t, string name, Transform parent) {
		if (t.IsArray) {
			int n;
			System.Array a = System.Array.CreateInstance(t.GetElementType(), ArraySizes.TryGetValue(name, out n) ? n : 3);
			for (int i = 0; i < a.Length; i++) {
				a.SetValue(Blank(t.GetElementType(), name + i, parent), i);
			}
			return a;
		}
		if (t == typeof(string)) { // a clip name (powerupFlyInAnimNames): one every blank animation has
			return "powerup_flyin";
		}
		if (t == typeof(AudioClip)) {
			return new AudioClip(name, 4);
		}
		if (t == typeof(Texture)) {
			return new Texture2D(1, 1, TextureFormat.RGB24, false);
		}
		if (t == typeof(Material)) {
			return Make(name, parent, "ignore", parent.position, typeof(MeshRenderer)).renderer.material;
		}
		if (!typeof(Object).IsAssignableFrom(t)) {
			if (t.IsClass && t.IsDefined(typeof(System.SerializableAttribute), false)) { // a nested settings object: blank its references too
				object o = System.Activator.CreateInstance(t);
				Blanks(o, parent, name + ".");
				return o;
			}
			return null;
		}
		GameObject go = Make(name, parent, "ignore", parent.position);
		if (t == typeof(GameObject)) {
			return go;
		}
		if (t == typeof(Transform)) {
			return go.transform;
		}
		if (t == typeof(Animation) || t == typeof(ZeroAnimation) || t == typeof(Heartbeat) || t == typeof(ShieldArm)) {
			Clips(go, 0.5f, name);
			Clips(go, 0.5f, HudClips);
		}
		if (t == typeof(LocalHighScore)) {
			go.AddComponent<exSpriteFont>();
			go.AddComponent<MeshRenderer>();
		}
		if (t == typeof(AudioSource)) {
			return Sound(go, name, 1);
		}
		Type ct = t == typeof(Renderer) ? typeof(MeshRenderer) : t == typeof(Collider) ? typeof(BoxCollider)
			: t == typeof(Behaviour) ? typeof(UISprite) : t;
		Component c = go.GetComponent(ct) ?? go.AddComponent(ct);
		if (c is MonoBehaviour && t.Assembly == typeof(CameraScript).Assembly) {
			Blanks(c, go.transform);
		}
		return c;
	}

	// MasterAudio's sounds: a "<Sound>Audio" child per sound of its mode, holding the numbered variations.
	static void MasterAudioOf(MasterAudio.MasterAudioMode mode) {
		GameObject go = Make("MasterAudio", null, null, Vector3.zero);
		go.AddComponent<MasterAudio>().mode = mode;
		foreach (KeyValuePair<SoundType, int> sound in SoundsOf(mode)) {
			Transform holder = Make(sound.Key + "Audio", go.transform, null, Vector3.zero).transform;
			for (int i = 1; i <= sound.Value; i++) {
				Sound(Make(sound.Key + "Audio" + i, holder, null, Vector3.zero), sound.Key + " " + i, 1);
			}
		}
	}

	// What sounds a mode needs is MasterAudio's own list: a MasterAudio woken in that mode outside any scene shows it
	// (RegisterAll asks before any scene is built).
	static readonly Dictionary<MasterAudio.MasterAudioMode, Dictionary<SoundType, int>> soundsByMode = new Dictionary<MasterAudio.MasterAudioMode, Dictionary<SoundType, int>>();
	static Dictionary<SoundType, int> SoundsOf(MasterAudio.MasterAudioMode mode) {
		if (!soundsByMode.ContainsKey(mode)) {
			GameObject probe = new GameObject("probe");
			probe.active = false;
			probe.AddComponent<MasterAudio>().mode = mode;
			probe.active = true;
			soundsByMode[mode] = new Dictionary<SoundType, int>((Dictionary<SoundType, int>)typeof(MasterAudio)
				.GetField("elementsBySoundType", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
			Object.Destroy(probe);
		}
		return soundsByMode[mode];
	}

	#endregion

	#region what the host reads back

	public static GameObject Find(string name) {
		return Host.Objects.FirstOrDefault(o => o.name == name);
	}

	public static string Text(string name) {
		GameObject go = Find(name);
		exSpriteFont font = go == null ? null : go.GetComponent<exSpriteFont>();
		UILabel label = go == null ? null : go.GetComponent<UILabel>();
		return font != null ? font.text : label != null ? label.text : null;
	}

	public static float Fill(string name) {
		return Find(name).GetComponent<UIFilledSprite>().fillAmount;
	}

	// The texts shown in a scene without a HUD (menu, loader).
	public static IEnumerable<string> Labels() {
		foreach (GameObject go in Host.Objects.Where(o => o.active)) {
			exSpriteFont font = go.GetComponent<exSpriteFont>();
			UILabel label = go.GetComponent<UILabel>();
			if (font != null || label != null) {
				yield return go.name + " \"" + (font != null ? font.text : label.text) + "\"";
			}
		}
	}

	public static int CogsLit() {
		return Host.Objects.Count(o => o.name.StartsWith("cogIndicators") && o.GetComponent<UIFilledSprite>().enabled);
	}

	public static string Banner() {
		GameObject wave = Find("waveCompParent"), win = Find("youWinText"), over = Find("gameOverScreen"), lastOver = Find("gameOverNoRebootsScreen");
		GameObject pause = Find("pauseScreen"), wrap = Find("WrapUpHolder");
		List<string> shown = new List<string>();
		if (wave.active) {
			shown.Add("wave \"" + Text("exWaveCompleted") + "\"");
		}
		if (win.active) {
			shown.Add("YOU WIN");
		}
		if (over.active || lastOver.active) {
			shown.Add("GAME OVER (reboots " + Text("exRebootsLeft") + ")");
		}
		if (pause.active) {
			shown.Add("PAUSED");
		}
		if (wrap.active) {
			shown.Add("wrap-up \"" + Text("end_score_text") + "\"");
		}
		foreach (GameObject tip in Host.Objects.Where(o => o.name.StartsWith("tutorialTips") && o.name.EndsWith(".panel") && o.active)) {
			shown.Add("tutorial " + (Tutorials.TutorialType)int.Parse(tip.name.Substring(12, tip.name.Length - 18)));
		}
		GameObject flyIn = Find("powerupFlyIn");
		if (flyIn.active) {
			shown.Add("power-up panel \"" + Text("Powerup_Name") + "\"");
		}
		return shown.Count == 0 ? "-" : string.Join(", ", shown);
	}

	public static string Music() {
		AudioSource music = Camera.main.audio;
		return music.isPlaying ? music.clip.name : "-";
	}

	// The depletion icons of the active power-ups: sprite name and how full.
	public static IEnumerable<string> PowerUpIcons() {
		foreach (GameObject go in Host.Objects.Where(o => o.name.StartsWith("powerUpDepletionSprites"))) {
			UIFilledSprite s = go.GetComponent<UIFilledSprite>();
			if (s.enabled && !string.IsNullOrEmpty(s.spriteName)) {
				yield return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}:{1:0.00}", s.spriteName, s.fillAmount);
			}
		}
	}

	public static IEnumerable<KeyValuePair<string, int>> UpgradeLevels() {
		foreach (PropertyInfo p in typeof(PurchaseStorage).GetProperties(BindingFlags.Public | BindingFlags.Static)) {
			if (p.PropertyType == typeof(int) && p.CanRead && (p.Name.EndsWith("Level") || p.Name == "NumberOfCogs" || p.Name == "CargoDrops")) {
				yield return new KeyValuePair<string, int>(p.Name.Replace("Level", ""), (int)p.GetValue(null));
			}
		}
	}

	#endregion

	#region store, loader, menu

	// The Milkman store: currency labels, a purchase button per upgrade, the token converter, the two cash products.
	public static void Milkman() {
		GameObject cam = Make("Main Camera", null, "MainCamera", new Vector3(0, 0, -10), typeof(Camera), typeof(MilkmanCameraScript));
		Blanks(cam.GetComponent<MilkmanCameraScript>(), Make("HUD", null, null, HudOrigin).transform);
		Make("Purchases", null, null, Vector3.zero, typeof(DTPurchasesMono));
		MasterAudioOf(MasterAudio.MasterAudioMode.Milkman);
		foreach (DTPurchasesMono.MilkmanPurchaseType type in System.Enum.GetValues(typeof(DTPurchasesMono.MilkmanPurchaseType))) {
			Make("Buy" + type, null, null, Vector3.zero, typeof(FluxoniumPurchase)).GetComponent<FluxoniumPurchase>().milkmanPurchaseType = type;
		}
		Make("ConvertToFlux", null, null, Vector3.zero, typeof(ConvertToFlux));
		foreach (DTPurchasesMono.CashProductIdentifier product in System.Enum.GetValues(typeof(DTPurchasesMono.CashProductIdentifier))) {
			Make("Buy" + product, null, null, Vector3.zero, typeof(CashPurchase)).GetComponent<CashPurchase>().cashProduct = product;
		}
	}

	// The main menu: Game Center sign-in, the scrolling high score, MasterAudio in menu mode.
	public static void MainMenu() {
		Camera cam = Make("Main Camera", null, "MainCamera", new Vector3(0, 0, -10), typeof(Camera)).GetComponent<Camera>();
		cam.orthographicSize = 320; // the menu is laid out in screen pixels around the origin
		Make("GameCenter", null, null, Vector3.zero, typeof(GameCenterInit));
		GameObject highScore = Make("HighScore", null, null, new Vector3(0, -280, 0), typeof(exSpriteFont), typeof(MeshRenderer), typeof(LocalHighScore));
		highScore.transform.localScale = new Vector3(300, 30, 1);
		MasterAudioOf(MasterAudio.MasterAudioMode.MainMenu);
	}

	#endregion
}
