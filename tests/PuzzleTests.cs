/*
 * Drives the puzzle scene through the test host and checks how board entities, effects and
 * environments behave. Most tests start the default Puzzle level and address entities by grid
 * coordinate through the helpers at the top. The rest write their own board as '/'-separated
 * lines, which Load sets as the editor level before reloading the scene. Game time only moves when
 * a test calls Engine.Run or Engine.Step, so the durations passed there decide whether an
 * assertion falls before or after a timed effect.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using R = UnityEngine.RenderSettings;

public class PuzzleTests : GameTest
{
	static PuzzleEntitiesManager M => PuzzleEntitiesManager.instance;
	static PuzzlePlayer P => M.player;
	static BaseEnvironment Env => PuzzleManager.instance.GetComponentInChildren<BaseEnvironment>();
	static Transform Scene => Env.scene.transform;
	static Transform Fx => PuzzleEffectsManager.instance.transform;
	static PuzzleCoordinate C(int x, int y) => new PuzzleCoordinate(x, y);
	static PuzzleTile T(int x, int y) => PuzzleTilesManager.instance.GetTile(C(x, y));
	static Vector3 At(int x, int y) => T(x, y).transform.position;
	/// <summary>
	/// Returns the first entity of type E whose data coordinate equals (x, y). First throws when
	/// nothing matches, so a wrong coordinate fails at this call instead of later as a null.
	/// </summary>
	static E Get<E>(int x, int y) where E : PuzzleEntity => M.GetComponentsInChildren<E>().First(e => e.data.coordinate == C(x, y));
	static AssetModelDefinition Model(Component c) => c.GetComponentInChildren<AssetModelDefinition>();
	static bool On(Component c) => c.gameObject.activeSelf;
	/// <summary>
	/// Compares with a tolerance of a thousandth of a unit, because positions built from transforms
	/// and rotations rarely match exactly.
	/// </summary>
	static void Eq(Vector3 a, Vector3 b) => Assert.True(Vector3.Distance(a, b) < 1e-3f);
	/// <summary>
	/// Sets a named field of o through reflection and returns o itself, so calls can be nested when
	/// building objects whose fields have no setter.
	/// </summary>
	static O Set<O>(O o, string f, object v) { o.GetType().GetField(f, (BindingFlags)52).SetValue(o, v); return o; }
	static bool Playing(SoundClip c) => AudioController.IsPlaying(c.audioID);
	/// <summary>
	/// Reads the Console output that GameTest captures. A clip counts as played once a "play
	/// &lt;id&gt;" line appears, even if it has stopped since; Playing checks the live state
	/// instead.
	/// </summary>
	void Played(SoundClip c) => Assert.Contains("play " + c.audioID, log);

	// Steps Up, Down, Left, Right, a tap apart
	static void Go(string steps)
	{
		foreach (char s in steps)
		{
			// Each letter becomes a unit offset: R is (1,0), L (-1,0), D (0,1) and U (0,-1), so y
			// grows downward. Any other character gives (0,0). Move must return true, so a blocked
			// step fails the test right away.
			Assert.True(P.Move(C(s == 'R' ? 1 : s == 'L' ? -1 : 0, s == 'D' ? 1 : s == 'U' ? -1 : 0)));
			Engine.Run(.2f);
		}
	}

	// Plays a board, its lines split by '/'
	static void Load(string board)
	{
		StartGame("Puzzle");
		// The lines become newline-separated before being set as the editor level. The reload is
		// what builds the board from that level.
		LevelManager.SetEditorLevel(board.Replace('/', '\n'));
		Reload();
	}

	static void Reload()
	{
		// Loading the Puzzle scene again rebuilds the board from the current level. The half
		// second lets it settle before assertions.
		Application.LoadLevel("Puzzle");
		Engine.Run(.5f);
	}

	static (float, float, Color) Shade(Renderer r)
	{
		var b = new MaterialPropertyBlock();
		r.GetPropertyBlock(b);
		// Reads the renderer's property block, not its material. Floats are rounded to two
		// decimals so values reached by timed fades compare exactly; for example, 0.499 becomes
		// 0.5.
		Func<string, float> f = n => (float)Math.Round(b.GetFloat(n), 2);
		return (f("_Brightness"), f("_Gold"), b.GetColor("_Color"));
	}

	[Fact]
	public void EnvironmentLightsShadesAndPlaysUntilDespawned()
	{
		// Fog is switched on and ambient intensity set to zero first, so the tuple below proves
		// the environment turned fog off and applied its own ambient values.
		R.fog = true;
		R.ambientIntensity = 0;
		StartGame("Puzzle");
		BaseEnvironment e = Env;
		Assert.Equal((UnityEngine.Rendering.AmbientMode.Trilight, e.ambienceSkyColor, e.ambienceEquatorColor, e.ambienceGroundColor, false, e.ambienceIntensity), (R.ambientMode, R.ambientSkyColor, R.ambientEquatorColor, R.ambientGroundColor, R.fog, R.ambientIntensity));
		Played(e.musicAudio);
		Played(e.ambienceAudio);

		Material shaded = e.GetComponentInChildren<MeshRenderer>().sharedMaterial, other = new Material(Shader.Find("Other"));
		Assert.Equal(e.shadePoint.position.y, shaded.GetFloat("_WorldRoot"));
		// Adds a renderer with a material of another shader under the environment. After
		// InitializeShadow runs again, only the shaded material is expected to carry _WorldRoot at
		// the shade point height; the other stays at 0.
		Engine.Build(() => { var r = new GameObject().AddComponent<MeshRenderer>(); r.sharedMaterial = other; r.transform.SetParent(e.transform); });
		e.InitializeShadow(e.gameObject);
		Assert.Equal((e.shadePoint.position.y, 0f), (shaded.GetFloat("_WorldRoot"), other.GetFloat("_WorldRoot")));
		// Leaving for the Main scene must stop both the music loop and the ambience loop.
		ApplicationManager.instance.LoadScene(ApplicationGlobals.SceneType.Main);
		Assert.False(Playing(e.musicAudio) || Playing(e.ambienceAudio));
	}

	[Fact]
	public void MadagascarIntroPlaysOnceOverHiddenSilhouettes()
	{
		Host.Start("Puzzle");
		// Runs between Host.Start and the first Engine.Run, so the board spawned afterwards is
		// found below as "Medium(Clone)".
		Resources.Load<Transform>("Environment/Madagascar/Madagascar Medium Board").name = "Medium";
		Engine.Run(.3f);
		var intro = Scene.GetComponentInChildren<SullyIntroSequence>();
		var anim = intro.GetComponentInChildren<Animator>();
		Assert.False(On(Scene.Find("Medium(Clone)/Silhouettes")));
		Played(intro.introMusic);
		Assert.Contains("Audio: fade in " + Env.musicAudio.audioID + " over 8 s", log);
		// No animator trigger is expected before one second of game time (0.3 + 0.7); by then
		// "Play" has fired.
		Assert.Empty(anim.triggers);
		Engine.Run(.7f);
		Assert.Equal(new[] { "Play" }, anim.triggers);
		// The second radio squawk is delayed: it is absent from the log 2.4 s after PlayRadio(1)
		// and present after 2.6 s.
		intro.PlayRadio(0);
		intro.PlayRadio(1);
		Played(intro.radioSquawk1);
		Engine.Run(2.4f);
		Assert.DoesNotContain(intro.radioSquawk2.audioID, log);
		Engine.Run(.2f);
		Played(intro.radioSquawk2);
		// The intro stays active for another 4.4 s and is disabled within the second after that.
		Engine.Run(4.4f);
		Assert.True(On(intro));
		Engine.Run(1f);
		Assert.False(On(intro));

		Reload();
		// On the second load the intro does not hide the board, and exactly one silhouette child
		// is active.
		Assert.Single(Scene.Find("Medium(Clone)/Silhouettes").Cast<Transform>(), On);
	}

	[Fact]
	public void CaveBatsFlyOneAtATimeUntilTheLevelEnds()
	{
		StartGame("Puzzle");
		// The level ends before the first flight, then after it
		foreach (bool early in new[] { true, false })
		{
			// With early true, the wait is skipped and the exit moves follow the reload at once.
			// Otherwise up to 1000 frames are stepped until one emitter is active and playing,
			// which must take 10 to 30 s of game time.
			float start = Time.time;
			LevelManager.SetCurrentLevel(LocalData.Chapters[0].GetLevel(1));
			Reload();
			CaveBats[] bats = Scene.GetComponentInChildren<CaveBatsGroup>().batEmitters;
			// SingleOrDefault throws if two emitters play at once, which enforces one bat at a
			// time.
			Func<CaveBats> flying = () => bats.SingleOrDefault(b => On(b) && b.particles.isPlaying);
			for (int i = 0; i < 1000 && !early && !flying(); i++) Engine.Step();
			if (!early)
			{
				Assert.InRange(Time.time - start, 10f, 30f);
				CaveBats first = flying();
				Engine.Run(9f);
				// When nothing flies, the fallback makes both arguments equal and the assertion
				// fails. So 9 s later a different bat must be in flight.
				Assert.NotEqual(first, flying() ?? first);
			}
			// These moves walk the player to the exit. Thirty seconds later, no emitter may still
			// be active, emitting or playing its sound.
			Go("ULUUUUR");
			Engine.Run(30f);
			Assert.All(bats, b => Assert.False(On(b) || b.particles.isPlaying || Playing(b.sound)));
		}
	}

	[Fact]
	public void DevicesLoseShadowsAndScottishParticles()
	{
		StartGame("Puzzle");
		try
		{
			// Each case gives a level, a device model, and the expected light shadows, dust
			// emission flag and rate. The first case uses a Scotland level, the second the current
			// one.
			foreach (var (level, model, shadows, emission, rate) in new[] { (new Level(LocalData.Chapters[1], 15, World.Scotland, default), "Nexus SM-G", LightShadows.None, false, 4f), (LevelManager.currentLevel, "HTC One", LightShadows.Soft, true, 10f) })
			{
				SystemInfo.deviceModel = model;
				LevelManager.SetCurrentLevel(level);
				Reload();
				ParticleSystem dust = Scene.GetComponentInChildren<ParticleSystem>();
				Assert.Equal((shadows, emission, rate), (Scene.GetComponentInChildren<Light>().shadows, dust.enableEmission, dust.emissionRate));
			}
		}
		finally { SystemInfo.deviceModel = ""; }
	}

	[Fact]
	public void TappedBlockIsDraggedAndShadedEachTurnUntilReleased()
	{
		StartGame("Puzzle");
		MovableBlocker block = Get<MovableBlocker>(1, 4);
		Renderer extra = Model(block).extraMeshes[0];
		Transform ring = block.GetComponentInChildren<MovableBlockerRing>().transform;
		Assert.True(On(extra));
		Go("UU");
		// A tap with false grabs nothing. Only the tap with true, after walking up two tiles,
		// makes the block held.
		block.OnTap(false);
		Assert.Null(P.movableEntity);
		block.OnTap(true);
		// Each held turn: state, tint in tenths
		string shades = "";
		foreach (char s in "RRLL")
		{
			Go(s + "");
			// Each entry is the block state followed by the green of its extra mesh tint in
			// tenths. For example, "26" means state 2 with green 0.6 after the first step right.
			shades += block.data.state + "" + (int)(Shade(extra).Item3.g * 10) + " ";
		}
		Assert.Equal("26 33 40 19 ", shades);
		Engine.Run(1f);
		// After a second, the ring's down axis points from the ring towards a spot 1.5 units above
		// the player.
		Eq((P.transform.position + Vector3.up * 1.5f - ring.position).normalized, ring.rotation * Vector3.down);
		Host.Play("release");
		Go("R");
		Engine.Run(.6f);
		// Once released and after one more step, the ring returns to identity, and the block is
		// back on (1,4) at state 1.
		Assert.Equal(Quaternion.identity, ring.localRotation);
		Assert.Equal(1, block.data.state);
		Eq(At(1, 4), block.transform.position);
	}

	[Fact]
	public void DevLevelIsPlayedToItsExitByKeysAndTaps()
	{
		StartGame("Puzzle");
		Stone stone = Get<Stone>(0, 5);
		// Splits on whitespace and feeds each token to Host.Play, so "tap:0,5" is one input naming
		// a tile.
		Action<string> play = inputs => Array.ForEach(inputs.Split(), Host.Play);
		play("up tap:0,5");
		Assert.Equal(T(0, 5), stone.assignedTile);
		play("left tap:0,5");
		Assert.Null(stone.assignedTile);
		// After carrying the stone right twice and releasing, it sits on (3,5) and the gate at
		// (2,1) is active.
		play("right right release");
		Assert.True(stone.assignedTile == T(3, 5) && Get<Gate>(2, 1).data.isActive);
		play("up up up left up up");
		Assert.Equal(C(2, 0), P.coordinate);
		Assert.Contains("Level end: 15", log);
	}

	[Fact]
	public void BlockPressesPadHoldsGateAndResetsOntoGateOrElevator()
	{
		// A block already stands on the pad, so the gate it triggers opens at load. The gate at
		// (2,0) starts with active=1 under a block and is expected to be waiting rather than
		// active.
		Load("player 4 0/row PGGE./PressurePad 0 0/MovableBlocker 0 0/Gate 1 0 trigger=0,0/Gate 2 0 active=1/MovableBlocker 2 0/Elevator 3 0/MovableBlocker 3 0");
		Gate opened = Get<Gate>(1, 0), held = Get<Gate>(2, 0);
		MovableBlocker block = Get<MovableBlocker>(2, 0);
		Assert.True(Get<PressurePad>(0, 0).data.isActive && opened.data.isActive && !opened.justActive && !held.data.isActive && held.waitingToActivate);
		Assert.False(On(Model(block).extraMeshes[0]));

		// Activate clears the waiting flag. A reset after moving the block puts it back on (2,0),
		// and the gate under it returns to waiting with its model at height 0.
		held.Activate();
		Assert.False(held.waitingToActivate);
		block.MoveTo(Vector3.one);
		Engine.Step();
		block.Reset(block.data);
		Engine.Run(.5f);
		Assert.True(!held.data.isActive && held.waitingToActivate);
		Assert.Equal(0f, Model(held).transform.localPosition.y);
		Eq(At(2, 0), block.transform.position);

		Elevator elevator = Get<Elevator>(3, 0);
		block = Get<MovableBlocker>(3, 0);
		// On an inactive elevator, a reset block sits at minus HEIGHT; after the elevator is
		// activated, a reset brings it up to 0.
		block.Reset(block.data);
		Assert.Equal(-elevator.HEIGHT, block.transform.position.y);
		elevator.Activate(true);
		block.Reset(block.data);
		Assert.Equal(0f, block.transform.position.y);
	}

	[Fact]
	public void StoneCarriedOntoThePadKeepsTheGateOpen()
	{
		StartGame("Puzzle");
		Stone stone = Get<Stone>(0, 5);
		Go("UL");
		// A tap with false leaves the stone on its tile. A tap with true lifts it, and it then
		// rides 2 units above the player until released.
		stone.OnTap(false);
		Assert.Equal(T(0, 5), stone.assignedTile);
		stone.OnTap(true);
		Assert.Null(stone.assignedTile);
		Go("RR");
		Eq(P.transform.position + Vector3.up * 2, stone.transform.position);
		P.Release();
		Go("R");
		Eq(At(3, 5), stone.transform.position);
		// Tapping the dropped stone assigns it to the pad tile at (3,5), which activates both the
		// pad and the gate at (2,1).
		stone.OnTap(true);
		Assert.Equal(T(3, 5), stone.assignedTile);
		Assert.True(Get<PressurePad>(3, 5).data.isActive && Get<Gate>(2, 1).data.isActive);
	}

	[Fact]
	public void ShotToggleSwitchesItsSpotlightAndSparks()
	{
		StartGame("Puzzle");
		Toggle toggle = Get<Toggle>(1, 1);
		Spotlight light = Get<Spotlight>(2, 3);
		// Collects four on-signals: toggle data, the toggle's animator object, spotlight data and
		// the spotlight projector. Each shot must flip all four together.
		Func<bool[]> on = () => new[] { toggle.data.isActive, On(toggle.animator.transform), light.data.isActive, On(light.projector) };
		toggle.OnTap(true);
		Assert.DoesNotContain(false, on());
		Played(toggle.spinSound);
		Vector3 hit = Fx.Find("BulletSpark(Clone)").position - toggle.transform.FindDeepChild("Disk").position;
		// The spark must land within 0.3 of the disk centre on x and y, and 0.3 in front of it on
		// z. The message shows the offset on failure.
		Assert.True(Math.Abs(hit.x) <= .3f && Math.Abs(hit.y) <= .3f && Math.Abs(hit.z - .3f) < 1e-4f, hit + "");
		toggle.OnTap(true);
		Assert.DoesNotContain(true, on());
		toggle.OnTap(true);
		Assert.DoesNotContain(false, on());
	}

	[Fact]
	public void ToggleWithoutDiskIgnoresShotsUntilGongIsSet()
	{
		// The toggle with state=1 starts without its disk. The gate at (3,0) is triggered by the
		// toggle at (2,0), which is already active.
		Load("player 0 0/row .TTG./Toggle 1 0 state=1/Toggle 2 0 active=1/Gate 3 0 trigger=2,0");
		Toggle toggle = Get<Toggle>(1, 0);
		Transform disk = toggle.transform.FindDeepChild("Disk");
		BoxCollider box = toggle.GetComponent<BoxCollider>();
		Assert.True(Get<Gate>(3, 0).data.isActive && !On(disk));
		Assert.Equal((1.35f, 2.7f), (box.center.y, box.size.y));
		toggle.OnTap(true);
		toggle.Shot();
		Assert.False(toggle.data.isActive);
		// A shot ignored for lack of a disk spawns no effect.
		Assert.Equal(0, Fx.childCount);
		toggle.SetGong();
		Assert.True(On(disk));
		// Setting the gong raises the collider: centre 1.35 and height 2.7 become 1.7 and 3.4.
		Assert.Equal((1.7f, 3.4f), (box.center.y, box.size.y));
		Played(toggle.placeGongSound);
		toggle.Shot();
		Assert.True(toggle.data.isActive);

		// The hit: where a missed shot went, or on the disk's back when off
		Eq(Vector3.one, toggle.GetHitPoint(Vector3.one, true));
		toggle.Shot();
		Assert.Equal(-.3f, toggle.GetHitPoint(Vector3.one).z - disk.position.z, 4);
	}

	[Fact]
	public void BrokenWallExplodesAndLeavesAPlainFloor()
	{
		StartGame("Puzzle");
		Wall wall = Get<Wall>(3, 0);
		wall.Break();
		Transform blast = Fx.Find("WallExplosion(Clone)");
		Eq(At(3, 0) + Vector3.up * .5f, blast.position);
		Assert.True(wall.IsDestroyed() && !On(wall) && !T(3, 0).assignedEntity && M.IsWalkable(T(3, 0)));
		Assert.DoesNotContain(LevelManager.currentLevelData.board.entities, e => e.coordinate == C(3, 0));
		Engine.Run(2.1f);
		Assert.False(On(blast));
	}

	[Fact]
	public void WallStatePicksItsShapeAndYawAndOneSlab()
	{
		string board = "player 4 2/row WWWWW/row WWWWW/row WW...";
		// Wall i gets state i at column i % 5 and row i / 5; for example, state 7 sits at (2,1).
		// The last row leaves three open tiles.
		for (int i = 0; i < 12; i++) board += "/Wall " + i % 5 + " " + i / 5 + " state=" + i;
		Load(board);
		// The character at index 11 of the model name must be one of the digits listed for that
		// state, at the listed yaw. For example, state 3 accepts 3 or 4 at a yaw of 90.
		string[] assets = "01 01 2 34 34 56 56 56 56 01 01 0".Split();
		int[] yaws = { 270, 180, 0, 90, 0, 180, 270, 90, 0, 0, 90, 0 };
		for (int i = 0; i < 12; i++)
		{
			Transform model = Model(Get<Wall>(i % 5, i / 5)).transform;
			Assert.Contains(model.name[11], assets[i]);
			Assert.Equal(Quaternion.Euler(0, yaws[i], 0), model.localRotation);
			Assert.Single(model.Cast<Transform>(), s => s.name.StartsWith("Slab") && On(s));
		}
	}

	[Fact]
	public void SpotlightMirrorsPlayerIntoDockShadingItsTile()
	{
		StartGame("Puzzle");
		Spotlight light = Get<Spotlight>(2, 3);
		// Joins the positions of every ShadowReceiver under the tiles, in hierarchy order.
		Func<string> shaded = () => string.Join(" ", PuzzleTilesManager.instance.GetComponentsInChildren<ShadowReceiver>().Select(r => r.transform.position));
		Go("R");
		Get<Toggle>(1, 1).OnTap(true);
		// The player steps left while the lit spotlight moves the other way to (3,3). For 0.2 s
		// both the old and the new tile are shaded, then only the new one.
		P.Move(C(-1, 0));
		Assert.Equal(C(3, 3), light.coordinate);
		Assert.Equal(At(2, 3) + " " + At(3, 3), shaded());
		Engine.Run(.2f);
		Assert.Equal(At(3, 3) + "", shaded());
		Go("LR");
		Assert.Equal(C(4, 3), light.coordinate);
		// The light ends on the dock at (4,3). The dock activates, while the light turns inactive
		// and hides its projector.
		Assert.True(Get<SpotlightDock>(4, 3).data.isActive && !light.data.isActive && !On(light.projector));
	}

	[Fact]
	public void EachSpotlightModeFollowsOrMirrorsTurningBothWays()
	{
		string board = "player 2 2/row ...../row ...../row ...../row ...../row ...D./row ...D./SpotlightDock 3 4 id=9/SpotlightDock 3 5";
		// Eight lights share (2,4), one per mode from 1 to 8. Mode 1 starts at rotation 8 and mode
		// 4 at rotation 1.
		for (int i = 1; i <= 8; i++) board += "/Spotlight 2 4 active=1 spotlight=" + i + (i == 1 ? " rotation=8" : i == 4 ? " rotation=1" : "");
		Load(board);
		Spotlight[] lights = M.GetComponentsInChildren<Spotlight>().OrderBy(s => s.data.spotlight).ToArray();
		Func<Spotlight, string> turn = s => s.data.spotlightRotation + " " + Math.Round(s.projector.transform.eulerAngles.y) + " ";
		lights[0].SaveSnapshot();
		Go("R");
		// The projector yaw follows 45 degrees per rotation step: mode 1 goes from 8 to 1 at 0
		// degrees, while mode 4 goes from 1 to 8 at 315, so they turn opposite ways.
		Assert.Equal("1 0 8 315 ", turn(lights[0]) + turn(lights[3]));
		Go("D");
		Assert.Equal("2 45 7 270 ", turn(lights[0]) + turn(lights[3]));
		// Final coordinates per mode, in order. Modes 6 and 4 end on the two dock tiles, yet the
		// next assertion expects both docks to stay inactive.
		Assert.Equal("1,3 2,3 1,4 3,5 2,5 3,4 3,3 1,5", string.Join(" ", lights.Select(l => l.coordinate.x + "," + l.coordinate.y)));
		Assert.DoesNotContain(lights, l => !l.data.isActive);
		Assert.False(Get<SpotlightDock>(3, 4).data.isActive || Get<SpotlightDock>(3, 5).data.isActive);

		// The snapshot saved before the moves restores mode 1's light to its starting coordinate,
		// rotation, yaw and position.
		lights[0].LoadSnapshot();
		Assert.Equal((C(2, 4), "8 315 "), (lights[0].coordinate, turn(lights[0])));
		Eq(At(2, 4), lights[0].transform.position);
	}

	[Fact]
	public void ModelHighlightsGlowsGildsTintsAndUnloads()
	{
		StartGame("Puzzle");
		AssetModelDefinition model = Model(T(4, 6));
		Renderer mesh = model.baseMeshes[0];
		Color red = new Color(1, 0, 0), white = Color.white;
		model.Highlight(.5f, red);
		Assert.Equal((.5f, 0f, red), Shade(mesh));
		// Gold requested during the highlight does not show until the highlight has faded, about
		// 1.1 s later, leaving brightness 0, gold 0.2 and a white tint.
		model.SetGold(.2f, 1f);
		Assert.Equal((.5f, 0f, red), Shade(mesh));
		Engine.Run(1.1f);
		Assert.Equal((0f, .2f, white), Shade(mesh));
		model.StartGlow(1f, red, .5f);
		model.StartGlow(1f, red, .5f);
		// After two identical StartGlow calls, brightness is 1 at half a second and 0 at one
		// second, and the red tint stays until StopGlow.
		Engine.Run(.5f);
		Assert.Equal((1f, 0f, red), Shade(mesh));
		Engine.Run(.5f);
		Assert.Equal((0f, 0f, red), Shade(mesh));
		model.StopGlow();
		Engine.Run(.2f);
		Assert.Equal((0f, 0f, white), Shade(mesh));
		model.SetExtra(red);
		// The colour and the brightness go to the extra meshes and leave the base mesh as it was.
		model.SetExtra(.4f);
		Assert.Equal((.4f, 0f, red), Shade(model.extraMeshes[0]));

		model.StartGlow(1f, red, .5f);
		Engine.Run(.2f);
		// Unloading mid-glow freezes the shade where it is and deactivates the model.
		model.Unload();
		var glow = Shade(mesh);
		Engine.Run(.2f);
		Assert.Equal(glow, Shade(mesh));
		Assert.False(On(model));
	}

	[Fact]
	public void RingTurnsToTheHandAndBouncesBackOnRelease()
	{
		MovableBlockerRing ring = null;
		Engine.Build(() => ring = new GameObject().AddComponent<MovableBlockerRing>());
		Transform t = ring.transform;
		Vector3 hand = new Vector3(3, 0, 4);
		// Hand (3,0,4) has length 5. With 0 as the second argument the rotation stays identity;
		// with 1 the down axis equals hand / 5, which is (0.6, 0, 0.8).
		ring.OrientToHand(hand, 0);
		Assert.Equal(Quaternion.identity, t.rotation);
		ring.OrientToHand(hand, 1);
		Eq(hand / 5, t.rotation * Vector3.down);
		foreach (float y in new[] { 120f, 60f })
		{
			t.localEulerAngles = new Vector3(30, y, 40);
			// For yaw 120, release zeroes yaw and z and keeps x. For 60 it leaves the angles as
			// set. In both cases the ring settles to identity within 1.3 s.
			ring.Release();
			Eq(new Vector3(30, y > 90 ? 0 : y, y > 90 ? 0 : 40), t.localEulerAngles);
			Engine.Run(1.3f);
			Assert.Equal(Quaternion.identity, t.localRotation);
		}
	}

	[Fact]
	public void LocationTurnsTilesInStepsAndPicksByWeight()
	{
		// A fixed seed makes the random tile rotations repeatable. The board must use exactly the
		// four quarter turns.
		UnityEngine.Random.InitState(5);
		StartGame("Puzzle");
		Assert.Equal(new[] { 0.0, 90, 180, 270 }, PuzzleTilesManager.instance.GetComponentsInChildren<AssetModelDefinition>().Select(m => Math.Round(m.transform.localEulerAngles.y)).Distinct().OrderBy(y => y));

		var assets = new[] { Set(new PuzzleLocationAsset(), "_probability", 3), new PuzzleLocationAsset(), Set(new PuzzleLocationAsset(), "_probability", 0) };
		var category = Set(new PuzzleLocationCategory(), "_assets", assets.ToList());
		int[] picks = new int[3];
		// The first asset has weight 3, the second is left unset and the third has weight 0. The
		// accepted range is centred on 3000, three quarters of the 4000 picks, and the zero-weight
		// asset is never picked.
		for (int i = 0; i < 4000; i++) picks[Array.IndexOf(assets, category.GetRandomAsset())]++;
		Assert.InRange(picks[0], 2880, 3120);
		Assert.Equal(0, picks[2]);

		// With only the zero-weight asset left, no asset is returned and an "out of range" message
		// is logged.
		Assert.Null(Set(new PuzzleLocationCategory(), "_assets", assets.Skip(2).ToList()).GetRandomAsset());
		Assert.Contains("out of range", log);
	}

	[Fact]
	public void ExitShowsOnlyTheChosenTreasure()
	{
		StartGame("Puzzle");
		Assert.Equal("MapPiece", T(2, 0).GetComponent<ExitTreasures>().bind.name);
		Type entry = typeof(ExitTreasures).GetNestedType("ExitTreasure", (BindingFlags)32);
		ExitTreasures treasures = null;
		var binds = new GameObject[3];
		Array list = Array.CreateInstance(entry, 3);
		Engine.Build(() =>
		{
			treasures = new GameObject().AddComponent<ExitTreasures>();
			// Entry i gets its own bind object and the type cast from i, all set through
			// reflection.
			for (int i = 0; i < 3; i++) list.SetValue(Set(Set(Activator.CreateInstance(entry), "bind", binds[i] = new GameObject()), "type", (ExitTreasures.TreasureType)i), i);
			Set(treasures, "treasures", list);
		});
		// Artifact_0 activates none of the three binds. MapPiece activates only the third, and
		// setting Artifact_0 afterwards leaves the third as the current bind.
		treasures.SetTreasure(ExitTreasures.TreasureType.Artifact_0);
		Assert.All(binds, b => Assert.False(b.activeSelf));
		treasures.SetTreasure(ExitTreasures.TreasureType.MapPiece);
		Assert.Equal(new[] { false, false, true }, binds.Select(b => b.activeSelf));
		treasures.SetTreasure(ExitTreasures.TreasureType.Artifact_0);
		Assert.Equal(binds[2], treasures.bind);
	}
}
