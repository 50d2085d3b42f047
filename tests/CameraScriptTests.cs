/*
 * CameraScript through its own start-up and static methods: a main camera whose every inspector
 * reference is a plain object, then damage by enemy type (with kevlon and with the radar jammer),
 * the reactor's smash and miss costs, the power-up slots filling, emptying and shifting, and score
 * with the piggy bank.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

public class CameraScriptTests {
	// A level with only the main camera: each public reference of CameraScript gets a new object
	// (arrays get three), set before Awake as a scene's builder sets them.
	static CameraScript Level() {
		Host.Reset(null, 1);
		LevelSettings.statGameLevel = LevelSettings.GameLevel.NYSE;	// a level without timed tutorials
		CameraScript cs = null;
		Host.RegisterScene("CameraScriptTests", () => {
			GameObject cam = new GameObject("Main Camera");
			cam.tag = "MainCamera";
			cam.AddComponent<AudioSource>();
			cs = cam.AddComponent<CameraScript>();
			foreach (FieldInfo f in typeof(CameraScript).GetFields(BindingFlags.Public | BindingFlags.Instance)) {
				object v = Make(f.FieldType, f.Name);
				if (v != null) {
					f.SetValue(cs, v);
				}
			}
		});
		Host.LoadScene("CameraScriptTests");
		return cs;
	}

	static object Make(Type t, string name) {
		if (t.IsArray) {
			Array a = Array.CreateInstance(t.GetElementType(), 3);
			for (int i = 0; i < 3; i++) {
				a.SetValue(Make(t.GetElementType(), name + i), i);
			}
			return a;
		}
		if (t == typeof(string)) {
			return name;
		}
		if (t == typeof(AudioClip)) {
			return new AudioClip(name, 1);
		}
		if (t == typeof(Texture)) {
			return new Texture2D(1, 1, TextureFormat.RGB24, false);
		}
		if (t == typeof(Material)) {
			return new GameObject(name).AddComponent<MeshRenderer>().material;
		}
		if (t == typeof(GameObject)) {
			return new GameObject(name);
		}
		if (!typeof(Component).IsAssignableFrom(t)) {
			return null;
		}
		GameObject go = new GameObject(name);
		if (t == typeof(LocalHighScore)) {
			go.AddComponent<exSpriteFont>();
		}
		if (name.StartsWith("DropCurrent")) { // the current loot's icon
			go.AddComponent<UISprite>();
		}
		return t == typeof(Transform) ? go.transform : go.AddComponent(t);
	}

	// Health as the HUD bar shows it (UpdateHealth maps 0..500 to 0.15..0.93).
	static int Health(CameraScript cs) {
		return (int)Math.Round((cs.HealthBar.fillAmount - 0.15f) / 0.78f * 500);
	}

	// Power-ups collected as a drop hands them over; an inactive drop stays where it is.
	static void Collect(DTUtility.TagType tag) {
		GameObject go = new GameObject(tag.ToString());
		go.active = false;
		CameraScript.ActivatePowerUp(tag, go.AddComponent<Drop>());
	}

	static string Slot(CameraScript cs, int i) {
		return cs.powerUpBgSprites[i].enabled ? cs.powerUpBgSprites[i].spriteName : "";
	}

	[Fact]
	public void EachEnemyDoesItsDamageAndKevlonAndTheRadarJammerCutIt() {
		CameraScript cs = Level();
		int health = 500;
		var hits = new[] {
			(DTUtility.TagType.policeperson, DTUtility.PersonType.BluePolice, 5),
			(DTUtility.TagType.armyperson, DTUtility.PersonType.ArmyRedBeret, 15),
			(DTUtility.TagType.armyperson, DTUtility.PersonType.ArmyRambo, 25),
			(DTUtility.TagType.policeperson, DTUtility.PersonType.SWAT, 10),
			(DTUtility.TagType.launchedgrenade, DTUtility.PersonType.Unknown, 25),
			(DTUtility.TagType.dolphmissile, DTUtility.PersonType.Unknown, 35),
			(DTUtility.TagType.heli, DTUtility.PersonType.Unknown, 50),
			(DTUtility.TagType.tank, DTUtility.PersonType.Unknown, 75),
		};
		foreach (var (tag, person, damage) in hits) {
			CameraScript.HitByEnemy(tag, person);
			health -= damage;
			Assert.Equal(health, Health(cs));
		}

		// Kevlon (level 2) lets 90% through; the radar jammer (level 2) lets 25% of a missile through.
		CameraScript.ActivateKevlon();
		CameraScript.HitByEnemy(DTUtility.TagType.armyperson, DTUtility.PersonType.ArmyRambo);
		Assert.Equal(health -= 22, Health(cs));
		CameraScript.ActivateMissileRepellent();
		CameraScript.HitByEnemy(DTUtility.TagType.heli, DTUtility.PersonType.Unknown);
		Assert.Equal(health -= 10, Health(cs));
		CameraScript.HitByEnemy(DTUtility.TagType.policeperson, DTUtility.PersonType.BluePolice);
		Assert.Equal(health -= 4, Health(cs));
		PurchaseStorage.MissileRepellentLevel = 3; // the top level lets nothing of a missile through
		Assert.Equal(0f, PurchaseStorage.MissileRepellentDamagePercentage);
	}

	[Fact]
	public void ASmashCostsTheReactorLessWhenFullAndAMissCostsTen() {
		CameraScript cs = Level();
		// The reactor gains 2.5 every 0.1 s up to 25, one smash; the meter shows it after each gain.
		Host.Run(1.2f);
		Assert.Equal(1f, cs.SlapMeter.fillAmount, 3);
		Assert.False(CameraScript.ReactorLevelIsLowLevel(false));

		CameraScript.ReactorSquish(false, false);		// the first smash from full costs 60% of 25
		Host.Run(0.1f);
		Assert.Equal((25 - 15 + 2.5f) / 25, cs.SlapMeter.fillAmount, 3);
		Assert.True(CameraScript.ReactorLevelIsLowLevel(false));
		CameraScript.ReactorSquish(true, false);		// a throw costs 20, and the level stops at 0
		Host.Run(0.1f);
		Assert.Equal(2.5f / 25, cs.SlapMeter.fillAmount, 3);

		Host.Run(1f);
		CameraScript.ReactorMiss(false, false);
		Host.Run(0.1f);
		Assert.Equal((25 - 10 + 2.5f) / 25, cs.SlapMeter.fillAmount, 3);
		CameraScript.ReactorMiss(true, false);			// a missed throw costs nothing
		CameraScript.ReactorMiss(false, true);			// a missed supersmash costs 15
		Host.Run(0.1f);
		Assert.Equal((17.5f - 15 + 2.5f) / 25, cs.SlapMeter.fillAmount, 3);
	}

	[Fact]
	public void PowerUpsFillTheSlotsDepleteExpireAndShiftLeft() {
		CameraScript cs = Level();
		Collect(DTUtility.TagType.kevlon);
		Collect(DTUtility.TagType.empgrenade);
		Collect(DTUtility.TagType.piggybank);
		Assert.Equal(new[] { "pwicon_kevlon", "pwicon_EMP", "pwicon_piggybank" }, new[] { Slot(cs, 0), Slot(cs, 1), Slot(cs, 2) });

		// A fourth drops the oldest and moves the rest left.
		Collect(DTUtility.TagType.missilerepellent);
		Assert.Equal(new[] { "pwicon_EMP", "pwicon_piggybank", "pwicon_radarjam" }, new[] { Slot(cs, 0), Slot(cs, 1), Slot(cs, 2) });

		// The EMP (3 s at level 2) depletes, then its slot empties and the rest move left again.
		Host.Run(1.5f);
		Assert.Equal(0.5f, cs.powerUpDepletionSprites[0].fillAmount, 1);
		Host.Run(1.7f);
		Assert.Equal(new[] { "pwicon_piggybank", "pwicon_radarjam", "" }, new[] { Slot(cs, 0), Slot(cs, 1), Slot(cs, 2) });
		Host.Run(3f);
		Assert.Equal(new[] { "pwicon_piggybank", "", "" }, new[] { Slot(cs, 0), Slot(cs, 1), Slot(cs, 2) });
	}

	[Fact]
	public void ThePiggyBankMultipliesScoreGainedAndLost() {
		CameraScript cs = Level();
		CameraScript.AddScore(1000);
		Assert.Equal("1,000", cs.ScoreText.text);
		Collect(DTUtility.TagType.piggybank);
		CameraScript.AddScore(1000);
		CameraScript.AddScore(-100);
		float piggy = PurchaseStorage.PiggyBankPointIncrease;
		int expected = 1000 + (int)(1000 * piggy) + (int)(-100 * piggy);
		Assert.Equal(expected, CameraScript.CurrentScore);
		Assert.Equal(DTUtility.CommafyInt(expected), cs.ScoreText.text);
	}
}
