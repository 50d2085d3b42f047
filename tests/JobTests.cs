/*
 * One test per job of the design (section 5), each played through the scenes the example builds and the input
 * it feeds, checked on what the HUD and the scene show.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class JobTests {
	// 1. Waves of people and vehicles come and walk or drive; the reactor meter charges; the music plays.
	[Fact]
	public void StartLevel() {
		Play p = new Play("OWS", returning: true);
		p.Run(0.3f);
		Assert.True(Play.Fist < 0.5f);
		Assert.Equal("0", Play.Score); // the HUD shows the reset score, full health and the first loot from the start
		Assert.Equal(0.93f, Play.Health, 3);
		Assert.Equal("ui_loot_coin.png", Play.Find("DropCurrent0").GetComponent<UISprite>().spriteName);
		Assert.Equal("level1_music", Scenes.Music());
		Assert.True(p.RunUntil(() => Play.People >= 2 && Play.Vehicles >= 1, 10));
		GameObject walker = Play.Live.First(o => PeopleByClass.IsPersonTag(o.tag));
		Vector3 before = walker.transform.position;
		p.Run(3);
		Assert.NotEqual(before, walker.transform.position);
		Assert.Equal(1f, Play.Fist);
	}

	// 2. A tap smashes what is under the fist: score, floater, body; a crate leaves its cog and a random drop; a miss costs reactor.
	[Fact]
	public void TapToSmash() {
		Play p = new Play("OWS", returning: true);
		Assert.True(p.RunUntil(() => Play.OnScreen("suitperson") != null && Play.Fist == 1, 15));
		p.Tap(Play.OnScreen("suitperson").transform.position);
		Assert.Equal("100", Play.Score);
		Assert.Contains(Play.Live, o => o.name == "ScoreFloater(Clone)");
		Assert.Contains(Play.Live, o => o.name == "DeadPerson(Clone)");
		p.Run(1.5f);
		int drops = Play.Count(o => o.GetComponent<Drop>() != null);
		p.Tap(Play.OnScreen("crate").transform.position);
		Assert.Contains(Play.Live, o => o.name == "ShieldCog(Clone)");
		Assert.Equal(drops + 2, Play.Count(o => o.GetComponent<Drop>() != null)); // the cog and a random drop
		p.Run(1.5f);
		p.Tap(new Vector3(100, 0, -100));
		p.Run(0.1f);
		Assert.True(Play.Fist < 0.9f);
		GameObject limo = null; // the VIP limo leaves a smashed limo with its paint
		Assert.True(p.RunUntil(() => (limo = Play.OnScreen("limo")) != null && Play.Fist == 1, 20));
		int score = CameraScript.CurrentScore;
		p.Tap(limo.transform.position);
		Assert.False(limo.active);
		Assert.True(p.RunUntil(() => CameraScript.CurrentScore > score, 2)); // the VIPs thrown out
		GameObject wreck = Play.Live.Single(o => o.name == "LimoWreck(Clone)");
		Assert.True(wreck.GetComponent<LimoVIP>().isSmashed);
		Assert.Equal(limo.renderer.material.mainTextureOffset, wreck.renderer.material.mainTextureOffset);
	}

	// 13. The store: a token bought with cash (paid here by hand: the billing stand-in answers unpaid) is
	// converted to flux, and flux buys an upgrade; the cash buttons do nothing unpaid.
	[Fact]
	public void Store() {
		Play p = new Play("Milkman");
		p.Run(0.1f);
		Assert.Equal("0", Scenes.Text("darkTokenLabel"));
		p.In("click Buy_bux1000").In("click ConvertToFlux").Run(0.1f);
		Assert.Equal("0", Scenes.Text("darkTokenLabel"));
		Assert.Equal("0", Scenes.Text("fluxCubeLabel"));
		Play.Find("Purchases").GetComponent<DTPurchasesMono>().PurchaseSuccessful(new StoreKitTransaction { productIdentifier = "_bux1000" });
		Assert.Equal("4", Scenes.Text("darkTokenLabel"));
		p.In("click ConvertToFlux").Run(0.1f);
		p.In("click ConvertToFlux").Run(0.1f);
		Assert.Equal("2", Scenes.Text("darkTokenLabel"));
		Assert.Equal("200", Scenes.Text("fluxCubeLabel"));
		int vacuutron = PurchaseStorage.VacuutronLevel;
		p.In("click BuyVacuutronUpgrade").Run(0.1f);
		Assert.Equal("0", Scenes.Text("fluxCubeLabel"));
		Assert.Equal(vacuutron + 1, PurchaseStorage.VacuutronLevel);
		p.In("click BuyShieldCog").Run(0.1f);
		Assert.Equal("0", Scenes.Text("fluxCubeLabel"));
	}

	// 14. The menu signs in (nobody here), scrolls the high score; the loader loads the level, which runs the
	// first-run set-up once.
	[Fact]
	public void MenuAndLoading() {
		Play p = new Play("MainMenu");
		p.Run(0.1f);
		Assert.Equal("HIGH SCORE: 0", Scenes.Text("HighScore"));
		float x = Play.Find("HighScore").transform.position.x;
		p.Run(0.5f);
		Assert.True(Play.Find("HighScore").transform.position.x < x);
		p.In("load LevelLoader").Run(0.1f);
		Assert.Equal(DTUtility.LevelToLoad, Application.loadedLevelName);
		Assert.Equal(4, PurchaseStorage.NumberOfCogs);
		Assert.True(GameInit.HasRunInitCode);
	}

	static GameObject Car() {
		return Play.Live.FirstOrDefault(o => VehiclesByClass.CheckIfVehicleTag(o.tag) && o.tag != "limo" && Play.Visible(o.transform.position)
			&& System.Math.Abs(o.transform.position.x) < 80);
	}

	static bool Playing(string sound) {
		return Play.Live.Any(o => o.name.StartsWith(sound + "Audio") && o.GetComponent<AudioSource>() != null && o.GetComponent<AudioSource>().isPlaying);
	}

	// 3. A drag throws what is under the fist: it flies off the street and comes down again (the throw is a Game
	// Center achievement, see 12); smashed, it throws out the people inside.
	[Fact]
	public void DragToThrow() {
		Play p = new Play("OWS", returning: true);
		GameObject car = null; // one coming in from the west on the south lane
		Assert.True(p.RunUntil(() => (car = Play.Live.FirstOrDefault(o => VehiclesByClass.CheckIfVehicleTag(o.tag) && o.tag != "limo"
			&& o.transform.position.x > -110 && o.transform.position.x < -70 && o.transform.position.z < 0)) != null && Play.Fist == 1, 40));
		Vector3 at = car.transform.position;
		p.Drag(at, at + new Vector3(0, 0, 40));
		Assert.True(p.RunUntil(() => car.transform.position.y > 5, 1)); // up it goes, to the north
		Assert.True(car.transform.position.z > at.z);
		Assert.True(p.RunUntil(() => car.transform.position.y < 0.5f, 20)); // and down on the street
		Assert.True(car.active);
		int inside = car.GetComponent<Killable>().NumberOfOccupants;
		Assert.True(inside > 0);
		Assert.True(p.RunUntil(() => Play.Fist == 1 && Play.Visible(car.transform.position, 30), 10));
		Vector3 wreck = car.transform.position;
		p.Tap(wreck);
		Assert.False(car.active);
		Assert.Equal(inside, Play.Count(o => PeopleByClass.IsPersonTag(o.tag) && o.transform.position.y > 1 && (o.transform.position - wreck).magnitude < 30));
	}

	// 4. A full reactor (here from the Dark Tonic drink) makes the next tap a super smash.
	[Fact]
	public void SuperSmash() {
		Play p = new Play("OWS", returning: true);
		Play.Find("PowerUpDrops").GetComponent<DropWaveSpawner>().drops = new[] { Play.Find("DarkTonicDrink") };
		GameObject drink = null;
		Assert.True(p.RunUntil(() => (drink = Play.OnScreen("darktonicdrink")) != null, 20));
		p.In("click DismissPowerupFlyinPanel");
		Assert.True(p.RunUntil(() => !Play.Banner.Contains("power-up panel"), 8));
		p.Tap(drink.transform.position);
		p.Run(1);
		Assert.False(Play.Find("SmashMeter").GetComponent<UIFilledSprite>().enabled); // the meter gave way to the glowing fist
		Assert.True(Play.Find("Hud_fist_glow").renderer.enabled);
		Assert.Equal(40f, Play.Find("DeathCylinder").transform.localScale.x);
		GameObject target = null;
		Assert.True(p.RunUntil(() => (target = Play.Live.FirstOrDefault(o => PeopleByClass.IsPersonTag(o.tag) && Play.Visible(o.transform.position))) != null, 20));
		p.Tap(target.transform.position);
		Assert.True(Playing("Earthquake"));
		Assert.True(Play.Find("CameraShakeAnim").GetComponent<Animation>().IsPlaying("camera_shake"));
		Assert.Contains(Play.Live, o => o.name == "SuperSmash(Clone)");
	}

	// 5. Two fingers raise the shield: hits are absorbed while the cogs drain; lifting them lowers it.
	[Fact]
	public void Shield() {
		Play p = new Play("OWS", returning: true);
		Assert.True(p.RunUntil(() => Play.Health < 0.925f, 40)); // the police are shooting
		float health = Play.Health;
		p.In("block").Run(0.5f);
		Assert.True(Play.Find("ArmShield").renderer.enabled);
		Assert.True(p.RunUntil(() => Play.Find("BotArmAnims").GetComponent<Animation>().IsPlaying("BotHit"), 7));
		Assert.True(Scenes.CogsLit() < 4);
		Assert.Equal(health, Play.Health); // nothing got through
		p.In("unblock").Run(0.5f);
		Assert.False(Play.Find("ArmShield").renderer.enabled);
	}

	// 6. Police, army and helicopters hit the robot: health falls, the camera shakes, the heart beats, and a free
	// ambulance comes once health is low.
	[Fact]
	public void EnemyFire() {
		Play p = new Play("OWS", returning: true);
		Assert.True(p.RunUntil(() => Play.Health < 0.925f, 40));
		Assert.True(p.RunUntil(() => Play.Find("CameraShakeAnim").GetComponent<Animation>().IsPlaying("camera_shake"), 40));
		Assert.True(p.RunUntil(() => Play.Find("heartbeatSprite").renderer.enabled, 60));
		Assert.True(p.RunUntil(() => Play.Live.Any(o => o.name == "Ambulance(Clone)"), 30));
	}

	// 7. Drops: loot gives score and food health when collected; suits steal loot, cops eat doughnuts.
	[Fact]
	public void DropsAndLoot() {
		Play p = new Play("OWS", returning: true);
		Play.Find("FoodDrops").GetComponent<DropWaveSpawner>().drops = new[] { Play.Find("Doughnut") }; // food the cops come for
		GameObject loot = null;
		Assert.True(p.RunUntil(() => (loot = Play.Live.FirstOrDefault(o => o.GetComponent<Drop>() != null && o.GetComponent<Drop>().Points > 0 && Play.Visible(o.transform.position))) != null, 10));
		int points = loot.GetComponent<Drop>().Points;
		p.Tap(loot.transform.position);
		p.Run(1);
		Assert.Equal(points.ToString(), Play.Score);
		GameObject food = null;
		Assert.True(p.RunUntil(() => (food = Play.Live.FirstOrDefault(o => o.GetComponent<Drop>() != null && o.GetComponent<Drop>().HealthPointsToKill() > 0 && o.transform.position.y < 1 && Play.Visible(o.transform.position))) != null, 20));
		p.Tap(food.transform.position);
		Assert.True(p.RunUntil(() => Play.Find("HealthHighlightAnim").GetComponent<Animation>().isPlaying, 1));
		Assert.True(p.RunUntil(() => Play.Live.Any(o => o.name == "ScoreFloater(Clone)" && (o.GetComponent<exSpriteFont>().text == "STOLEN" || o.GetComponent<exSpriteFont>().text == "EATEN")), 90));
	}

	// 8. Each power-up: its panel explains it, and collected it does its effect and shows its depletion icon.
	[Fact]
	public void PowerUps() {
		foreach (string field in new[] { "HateradeObject", "StopwatchObject", "StockMarketCrashObject", "CaltropsObject", "FrequentFlyerObject",
				"CashCowObject", "MilitaryBudgetCutObject", "LotteryTicketObject", "PhishingScamObject", "MagnetronObject", "PepperObject",
				"RetirementBonusObject", "MissileRepellentObject", "DarkTonicDrinkObject", "DoughnutBoxObject", "GarageSaleObject", "PiggyBankObject",
				"JoggingSuitObject", "EMPObject", "VacuutronObject", "PlastiqueObject", "KevlonObject", "NanobotObject" }) {
			string name = field.Replace("Object", "");
			Play p = new Play("OWS", returning: true);
			Play.Find("PowerUpDrops").GetComponent<DropWaveSpawner>().drops = new[] { Play.Find(name) };
			GameObject pu = null;
			Assert.True(p.RunUntil(() => (pu = Play.Live.FirstOrDefault(o => o.name == name + "(Clone)" && Play.Visible(o.transform.position))) != null, 20), name);
			Assert.True(p.RunUntil(() => Play.Banner.Contains("power-up panel"), 1), name);
			Assert.True(p.RunUntil(() => !Play.Banner.Contains("power-up panel"), 10), name);
			Vector3 at = pu.transform.position;
			if (DropsByClass.IsDraggablePowerUp(pu.tag)) {
				p.Drag(at, at + new Vector3(20, 0, 0));
			} else {
				p.Tap(at);
			}
			Assert.True(p.RunUntil(() => name == "DoughnutBox" ? Play.Live.Any(o => o.name == "Doughnut(Clone)")
				: name == "Plastique" ? Host.Objects.Any(o => o.name == "Blast(Clone)")
				: name == "PhishingScam" ? pu.GetComponent<Drop>().HasBeenCollected
				: Scenes.PowerUpIcons().Any(), 2), name);
			if (name == "Magnetron") { // it runs out: every car it pulled, wrecks too, goes free
				System.IO.StringWriter log = new System.IO.StringWriter();
				System.IO.TextWriter stdout = System.Console.Out;
				System.Console.SetOut(log);
				try {
					Assert.True(p.RunUntil(() => !Scenes.PowerUpIcons().Any(), PurchaseStorage.MagnetronTimespan + 1));
					p.Run(1);
				} finally {
					System.Console.SetOut(stdout);
				}
				Assert.DoesNotContain("Error:", log.ToString());
				Assert.DoesNotContain(Play.Live, o => o.GetComponent<GroundVehicle>() != null && o.GetComponent<GroundVehicle>().isMagnetronned);
			}
		}
	}

	// 9. The pause button stops the game and the play button goes on; leaving the app pauses too.
	[Fact]
	public void PauseAndResume() {
		Play p = new Play("OWS", returning: true);
		p.Run(3);
		p.In("click PauseIcon").Run(1);
		Assert.Contains("PAUSED", Play.Banner);
		Assert.Equal(0f, Time.timeScale);
		float t = Time.time;
		p.Run(1);
		Assert.Equal(t, Time.time);
		p.In("click Unpause").Run(1);
		Assert.DoesNotContain("PAUSED", Play.Banner);
		Assert.Equal(1f, Time.timeScale);
		p.In("pause").Run(1);
		Assert.Contains("PAUSED", Play.Banner);
	}

	// 10. Waves run into a level-up, then the win; suits that escape bring SWAT trucks, VIP limos wait for suits.
	[Fact]
	public void WavesLevelUpAndWin() {
		Play p = new Play("OWS", returning: true);
		Assert.True(p.RunUntil(() => Play.Live.Any(o => o.name == "Limo(Clone)" // a VIP limo heads for its pickup spot
			&& o.GetComponent<PathWalker>().target == Play.Find("VIPCarSpot0").transform.position), 20));
		Assert.True(p.RunUntil(() => Play.Live.Any(o => o.name == "SwatTruck(Clone)"), 90)); // a suit got away

		p = new Play("OWS", returning: true);
		foreach (LevelSpecifics level in Play.Find("LevelWaveManager").GetComponent<LevelWaveManager>().levels) {
			foreach (LevelWave wave in level.WaveSettings) {
				wave.WaveDuration = 2; // the level's six waves go by quickly
			}
		}
		Assert.True(p.RunUntil(() => Play.Banner.Contains("LEVEL 1 SURVIVED!"), 30));
		Assert.True(p.RunUntil(() => Play.Banner.Contains("LEVEL 2 SURVIVED!"), 30));
		Assert.True(p.RunUntil(() => Play.Banner.Contains("YOU WIN"), 30));
		Assert.True(p.RunUntil(() => Play.Banner.Contains("wrap-up"), 30));
	}

	// 11. Game over, a reboot, game over again, and the wrap-up: tally, high score, objectives, restart.
	[Fact]
	public void GameOverRebootAndWrapUp() {
		Play p = new Play("OWS", returning: true);
		Assert.True(p.RunUntil(() => Play.OnScreen("suitperson") != null && Play.Fist == 1, 15));
		p.Tap(Play.OnScreen("suitperson").transform.position);
		Play.Find("Main Camera").GetComponent<CameraScript>().triggerSuddenDeath = true;
		p.Run(2);
		Assert.True(Play.Health > 0.5f); // sudden death takes 50 a second: ten seconds to die
		Assert.True(p.RunUntil(() => Play.Banner.Contains("GAME OVER (reboots 1)"), 20));
		p.Run(2);
		p.In("click Reboot");
		Assert.True(p.RunUntil(() => Play.Health > 0.9f, 10));
		Assert.True(p.RunUntil(() => Play.Banner.Contains("GAME OVER (reboots 0)"), 20));
		p.Run(2);
		p.In("click HideGameOver");
		Assert.True(p.RunUntil(() => Play.Banner.Contains("wrap-up"), 10));
		Assert.DoesNotContain("GAME OVER", Play.Banner); // the last game-over screen is gone with its button
		p.In("click Restart").Run(4); // refused while the tally counts
		Assert.Contains("wrap-up", Play.Banner);
		Assert.True(p.RunUntil(() => Play.Find("wrapUpButtons0").GetComponent<UISprite>().enabled, 30));
		Assert.StartsWith("SCORE:", Scenes.Text("end_score_text"));
		Assert.Equal("Use your shield", Scenes.Text("ObjectiveText0"));
		Assert.True(CameraScript.CurrentScore > 0);
		Assert.Equal(CameraScript.CurrentScore, DTUtility.HighScore);
		Assert.Contains(Scenes.Music(), new[] { "wrapup_intro", "wrapup_loop" });
		p.In("click Restart").Run(4);
		Assert.Equal("OWS", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
	}

	// 12. Tutorials show once; an objective is completed in play (the first: use the shield); achievements are
	// reported (Game Center answers that nobody is signed in).
	[Fact]
	public void ObjectivesAchievementsTutorials() {
		System.IO.StringWriter log = new System.IO.StringWriter();
		System.IO.TextWriter stdout = System.Console.Out;
		System.Console.SetOut(log);
		try {
			Play p = new Play("OWS");
			Assert.True(p.RunUntil(() => Play.Banner.Contains("tutorial Escape"), 10));
			Assert.True(p.RunUntil(() => !Play.Banner.Contains("tutorial"), 10));
			Assert.True(Tutorials.WatchedEscapeTutorial);
			p.In("block").Run(0.5f);
			Assert.True(Play.Find("objectivePopupHolder").active);
			Assert.True(ObjectiveHelper.GetCurrentEasyObjective().completed);
			p.In("unblock").Run(0.5f);
			GameObject car = null;
			Assert.True(p.RunUntil(() => (car = Car()) != null, 40));
			p.Drag(car.transform.position, car.transform.position + new Vector3(30, 0, 0));
		} finally {
			System.Console.SetOut(stdout);
		}
		Assert.Contains("Achievement _die_cast could not be reported.", log.ToString());
	}

	// 15. Facebook friend scores: parsed from the scores JSON, kept in PlayerPrefs in order, the player's own score
	// updated; no one is logged in here, so the wrap-up hides the Facebook button.
	[Fact]
	public void FacebookScores() {
		new Play("OWS", returning: true);
		FacebookHelper.FacebookUserID = "2";
		FacebookHelper.FacebookUserName = "Me";
		FacebookHelper.GrabScoresFromJSON("{\"data\":[{\"user\":{\"name\":\"Ann Fitzgerald-Holloway\",\"id\":\"1\"},\"score\":300,\"application\":{}},"
			+ "{\"user\":{\"name\":\"Me\",\"id\":\"2\"},\"score\":100,\"application\":{}}]}");
		Assert.Equal(new[] { "Ann Fitzgerald-Holloway=300", "Me=100" }, FacebookHelper.FriendScores.Select(s => s.PlayerName + "=" + s.Score));
		FacebookHelper.PersistCurrentPlayerFBScore(500);
		Assert.Equal(500, FacebookHelper.CurrentPlayerFBHighScore.Score);
		Assert.Equal("Me", FacebookHelper.FriendScores[0].PlayerName);
		Play p = new Play("OWS", returning: true);
		Play.Find("Main Camera").GetComponent<CameraScript>().triggerYouWin = true;
		Assert.True(p.RunUntil(() => Play.Banner.Contains("wrap-up"), 30));
		Assert.False(Play.Find("Button_facebook").renderer.enabled);
	}

	// 16. Effects and sound: bodies grow and blink out, wrecks fade and shed tires, the city block's meshes are merged,
	// a plastique blast throws people, and MasterAudio picks among a sound's variations.
	[Fact]
	public void EffectsAndSound() {
		Play p = new Play("OWS", returning: true);
		GameObject smash = Play.Find("Smash"); // a smash left in place stays shrunk to nothing
		smash.GetComponent<ScaleOut>().DespawnAtEnd = false;
		smash.GetComponent<TimedDestruction>().Life_Seconds = 60;
		Transform shrunk = DTUtility.SpawnFromPool(smash.transform, Vector3.zero, Quaternion.identity);
		p.Run(0.5f);
		Assert.NotNull(Play.Find("CityBlock").GetComponent<SkinnedMeshRenderer>());
		Assert.Equal(3, Play.Find("CityBlock").GetComponent<SkinnedMeshRenderer>().bones.Length);
		GameObject car = null;
		Assert.True(p.RunUntil(() => (car = Car()) != null && Play.Fist == 1, 40));
		p.Tap(car.transform.position);
		GameObject wreck = Play.Live.FirstOrDefault(o => o.name.EndsWith("Wreck(Clone)"));
		Assert.NotNull(wreck);
		Assert.True(Playing("LargeExplosion"));
		if (wreck.name != "PintoWreck(Clone)") {
			Assert.Contains(Play.Live, o => o.name == "Tire(Clone)");
			Assert.True(p.RunUntil(() => wreck.renderer.material.color.a < 1, 20));
			Assert.True(p.RunUntil(() => !wreck.active, 2));
		}
		GameObject body = Play.Live.FirstOrDefault(o => o.name == "DeadPerson(Clone)");
		GameObject person = null;
		Assert.True(p.RunUntil(() => (person = Play.OnScreen("suitperson") ?? Play.OnScreen("owsperson")) != null && Play.Fist == 1, 30));
		Vector3 at = person.transform.position;
		p.Tap(at);
		body = Play.Live.Where(o => o.name == "DeadPerson(Clone)").OrderBy(o => (o.transform.position - at).sqrMagnitude).First();
		float scale = body.GetComponent<exSprite>().scale.y;
		p.Run(0.2f);
		Assert.True(body.GetComponent<exSprite>().scale.y > scale);
		Assert.True(p.RunUntil(() => !body.active, 8));
		System.Collections.Generic.HashSet<string> variations = new System.Collections.Generic.HashSet<string>();
		for (int i = 0; i < 3; i++) {
			p.Run(1.2f);
			p.Tap(new Vector3(0, 0, -100));
			variations.UnionWith(Play.Live.Where(o => o.name.StartsWith("GroundHitAudio") && o.GetComponent<AudioSource>() != null && o.GetComponent<AudioSource>().isPlaying).Select(o => o.name));
		}
		Assert.True(variations.Count >= 2);
		Assert.InRange(shrunk.localScale.x, 0f, 2f);
	}
}
