// The host: does Unity's part for the game's scripts. It registers what Unity's editor would hold (the
// three scenes and the prefabs), built in code, loads a scene as pressing Play does, and runs the frame loop.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
	/// <summary>
	/// The four worlds that get board prefabs, one for each board size.
	/// </summary>
	static readonly World[] WORLDS = { World.Scotland, World.Cave, World.Island, World.Madagascar };
	/// <summary>
	/// One material shared by every ground, backdrop and model mesh. It is null until
	/// RegisterPrefabs creates it, so Board, Environment and Model rely on that having run.
	/// </summary>
	static Material _shaded;

	// Usage: Example [Main|Puzzle] [seconds] [up|down|left|right|release|tap:X,Y ...]
	public static void Main(string[] args)
	{
		string scene = args.Length > 0 ? args[0] : "Main";
		// Defaults are the Main scene for 10 seconds. The seconds are parsed with the invariant
		// culture, so "2.5" reads the same on any locale, and text that is not a number throws.
		float seconds = args.Length > 1 ? float.Parse(args[1], CultureInfo.InvariantCulture) : 10f;
		Start(scene);
		Engine.Run(seconds);
		// Each argument after the second is one input, played in order after the first run. For
		// example, "Puzzle 3 up tap:1,2" runs the Puzzle scene for 3 seconds, presses the up
		// arrow, then clicks tile (1, 2), with half a second after each input.
		for (int i = 2; i < args.Length; i++) Play(args[i]);
		// The board is printed only when a puzzle manager exists, which means the Puzzle scene is
		// loaded.
		if (PuzzleManager.instance) LevelManager.currentLevelData.board.DebugBoard();
		Debug.Log("Ran " + Time.frameCount + " frames (" + seconds + " s); the scene is " + Application.loadedLevelName);
	}

	public static void Start(string scene)
	{
		Engine.Reset();
		// Each scene is registered by name with the method that builds it, and RegisterPrefabs is
		// handed to Engine.Build, all before LoadScene asks for the first scene.
		Engine.RegisterScene("Application", BuildApplication);
		Engine.RegisterScene("Main", BuildMain);
		Engine.RegisterScene("Puzzle", BuildPuzzle);
		Engine.Build(RegisterPrefabs);
		Engine.LoadScene(scene);
	}

	// One input as a player gives it: an arrow key, the let-go key, or a click on a tile; then half a second, and the board
	public static void Play(string input)
	{
		Debug.Log("Input: " + input);
		// "tap:X,Y" clicks the world position of the tile at (X, Y); for example, "tap:2,3" splits
		// into "2" and "3". A tap needs PuzzleTilesManager.instance, so only the Puzzle scene
		// takes taps. Any other input is a key: "release" is Space, and any other word gets
		// "Arrow" appended and is parsed ignoring case, so "up" presses UpArrow and an unknown
		// word throws.
		if (input.StartsWith("tap:"))
		{
			string[] xy = input.Substring(4).Split(',');
			Engine.Click(PuzzleTilesManager.instance.GetPositionFromCoordinate(new PuzzleCoordinate(int.Parse(xy[0]), int.Parse(xy[1]))));
		}
		else Engine.PressKey(input == "release" ? KeyCode.Space : Enum.Parse<KeyCode>(input + "Arrow", true));
		Engine.Run(.5f);
		// Every input prints the board, so LevelManager.currentLevelData must be set by then.
		LevelManager.currentLevelData.board.DebugBoard();
	}

	// A child object holding the component, its own component fields wired the same way, as a scene would wire them
	public static T Make<T>(Transform parent, string name = null) where T : Component
	{
		// The name defaults to the type's name, and depth 0 starts a fresh limit on wiring.
		return (T)Make(typeof(T), parent, name ?? typeof(T).Name, 0);
	}

	static Component Make(Type type, Transform parent, string name, int depth)
	{
		// A RectTransform is used for the RectTransform type itself, for any child of a UI object,
		// and for every BaseUI type. So a UI root made under a plain Transform still gets one, and
		// its children follow it.
		bool rect = type == typeof(RectTransform) || parent is RectTransform || typeof(BaseUI).IsAssignableFrom(type);
		GameObject go = rect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		// Transform types are never added, since every object already has its transform, so
		// Make<Transform> yields a bare named child.
		Component component = typeof(Transform).IsAssignableFrom(type) ? go.transform : go.AddComponent(type);
		// Each wired field makes a child one level deeper, so types that refer to each other stop
		// after six levels instead of nesting forever.
		if (depth < 6) Fill(component, depth);
		// A SoundClip made without an audioID takes the object's name, which for a field made by
		// Fill is the field's name.
		if (component is SoundClip && string.IsNullOrEmpty(((SoundClip)component).audioID)) ((SoundClip)component).audioID = name;
		return component;
	}

	public static T Fill<T>(T component, int depth = 0) where T : Component
	{
		// Only public instance fields are wired; private ones are left as they are.
		foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			Type type = field.FieldType;
			// Fields that already hold a live Unity object are kept, so values set before Fill
			// survive. Fields whose type is neither a component nor a GameObject are skipped.
			if (field.GetValue(component) as UnityEngine.Object || !(typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject))) continue;

			// A reference to the game's object above is wired to it, not to a new child
			for (Transform above = component.transform.parent; above != null && type.Assembly == typeof(BaseManager).Assembly; above = above.parent)
			{
				if (above.GetComponent(type)) { field.SetValue(component, above.GetComponent(type)); break; }
			}
			if (field.GetValue(component) as UnityEngine.Object) continue;
			// A GameObject field gets a bare child named after the field, such as a trigger's
			// animator. A component field gets a child carrying that component, which is then
			// filled in turn.
			if (type == typeof(GameObject)) field.SetValue(component, Make(typeof(Transform), component.transform, field.Name, depth + 1).gameObject);
			else field.SetValue(component, Make(type, component.transform, field.Name, depth + 1));
		}
		// The component is returned so a call can chain on, as Environment does with shadePoint.
		return component;
	}

	static Type GameType(string name)
	{
		// Looks up a type by its full name in the game's assembly; a name with no such type gives
		// null.
		return typeof(BaseManager).Assembly.GetType(name);
	}

	static T Set<T>(T target, string field, object value)
	{
		// Walks from the runtime type up through its base types, so a private field declared on a
		// base class is found too. The first class declaring the name is set, and if none does,
		// nothing changes. Returning the target lets calls nest, as in Set(Set(x, "a", 1), "b",
		// 2).
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (f != null) { f.SetValue(target, value); break; }
		}
		return target;
	}

	static void BuildApplication()
	{
		GameObject root = new GameObject("Application");
		root.AddComponent<ApplicationManager>();
		root.AddComponent<DialogueManager>();
		root.AddComponent<IAPManager>();
		root.AddComponent<NotificationManager>();
		// The UI is made with its fields filled, so its screens exist as children named after
		// those fields before the buttons below are placed on them.
		ApplicationUI ui = Make<ApplicationUI>(root.transform, "UI");
		Make<ApplicationOverlay>(ui.screenManager.transform);
		Make<LabelButton>(ui.footer.transform, "Play");
		// The credits' Back button hides the credits and brings the main menu back in.
		Make<Button>(ui.credits.transform, "Back").onClick.AddListener(() => { ui.credits.Hide(); ui.mainMenu.AnimateInFromHelp(); });
		Make<Button>(ui.faq.transform, "Back").onClick.AddListener(ui.faq.Hide);
		// Every screen starts inactive, including screens that were already inactive. They are set
		// inactive directly rather than through Hide, so no OnHide runs.
		foreach (BaseScreen screen in ui.GetComponentsInChildren<BaseScreen>(true)) screen.gameObject.SetActive(false);
	}

	static void BuildMain()
	{
		// The Main scene's pool is a separate root object named Pool, with the pool name "Main".
		new GameObject("Pool").AddComponent<SpawnPool>().poolName = "Main";
		GameObject root = new GameObject("Main");
		MainManager manager = root.AddComponent<MainManager>();
		manager.currentScene = ApplicationGlobals.SceneType.Main;
		manager.artifactCamera = Make<Camera>(root.transform, "Artifact Camera");
		MainUI ui = Make<MainUI>(root.transform, "UI");
		Make<LabelButton>(ui.chapterSelect.transform, "Chapter 1");
	}

	static void BuildPuzzle()
	{
		GameObject root = new GameObject("Puzzle");
		Make<SpawnPool>(root.transform, "Pool").poolName = "Puzzle";
		Make<SpotlightManager>(root.transform);
		Make<PuzzleTilesManager>(root.transform);
		Make<PuzzleEntitiesManager>(root.transform);
		Make<PuzzleEffectsManager>(root.transform);
		PuzzleLocationsManager locations = Make<PuzzleLocationsManager>(root.transform);
		// The locations are built at this point, from the world of the level that is current when
		// the scene loads.
		locations.locations = Locations();
		Make<BaseUI>(root.transform, "UI");
		// The puzzle manager goes on the root itself, after the child managers exist, and gets the
		// locations manager right after.
		PuzzleManager manager = root.AddComponent<PuzzleManager>();
		manager.currentScene = ApplicationGlobals.SceneType.Puzzle;
		manager.locationsManager = locations;
	}

	static void RegisterPrefabs()
	{
		// The shader name is read from a private static field of BaseEnvironment, so the shared
		// material uses that same shader.
		FieldInfo shader = typeof(BaseEnvironment).GetField("SHADED_SHADER_NAME", BindingFlags.NonPublic | BindingFlags.Static);
		_shaded = new Material(Shader.Find((string)shader.GetValue(null)));

		foreach (World world in WORLDS)
		{
			foreach (LevelManager.BoardSize size in Enum.GetValues(typeof(LevelManager.BoardSize)))
			{
				// Each world gets a fresh board for each board size, registered as
				// "Environment/<world>/<world> <size> Board".
				Engine.RegisterAsset("Environment/" + world + "/" + world + " " + size + " Board", Board(world));
			}
		}

		GameObject intro = new GameObject("Sully Intro");
		// The intro's own fields are filled first, then an animator child is added beside them.
		Fill(intro.AddComponent<SullyIntroSequence>());
		Make<Animator>(intro.transform, "Sully");
		Engine.RegisterAsset("Environment/Sully Intro", intro);
	}

	// The location of the level's world; before the Application scene has loaded, the scene is replaced anyway
	static PuzzleLocations Locations()
	{
		World levelWorld = LevelManager.currentLevel != null ? LevelManager.GetWorld() : World.Cave;
		// The world's name is parsed as a Location, so every World name used here must also be a
		// Location member, or Enum.Parse throws.
		PuzzleLocation location = Set(Set(new PuzzleLocation(), "_location", Enum.Parse(typeof(PuzzleLocationsManager.Location), levelWorld.ToString())), "_references", new PuzzleLocationReferences());
		Set(location, "_environment", Set(new PuzzleLocationEnvironment(), "_environment", Environment(levelWorld)));
		List<PuzzleLocationCategory> categories = new List<PuzzleLocationCategory>();
		// There is one category for each tile type. Below, there is one effect for each effect
		// type, each a filled object registered as an asset.
		foreach (PuzzleTileType type in Enum.GetValues(typeof(PuzzleTileType))) categories.Add(Category(type));
		Set(location, "_categories", categories);
		List<PuzzleLocationEffect> effects = new List<PuzzleLocationEffect>();
		foreach (PuzzleLocation.Effect type in Enum.GetValues(typeof(PuzzleLocation.Effect)))
		{
			PuzzleBaseEffect effect = Fill(new GameObject(type.ToString()).AddComponent<PuzzleBaseEffect>());
			effects.Add(Set(Set(new PuzzleLocationEffect(), "_type", type), "_effect", Engine.Asset(effect)));
		}
		Set(location, "_effects", effects);
		// The result holds a single location: the level's world.
		return Set(ScriptableObject.CreateInstance<PuzzleLocations>(), "_locations", new List<PuzzleLocation> { location });
	}


	static GameObject Board(World world)
	{
		GameObject board = new GameObject(world + " Board");
		Make<Light>(board.transform);
		Make<ParticleSystem>(board.transform, "Dust");
		ForegroundSilhouette silhouette = Make<ForegroundSilhouette>(board.transform, "Silhouettes");
		// Three silhouette transforms, Palm, Rock and Ruin, sit on an object that is left
		// inactive.
		silhouette.silhouettes = new Transform[] { Make<Transform>(silhouette.transform, "Palm"), Make<Transform>(silhouette.transform, "Rock"), Make<Transform>(silhouette.transform, "Ruin") };
		silhouette.gameObject.SetActive(false);
		Make<MeshRenderer>(board.transform, "Ground").sharedMaterial = _shaded;
		// Only the Cave board gets bats, with two emitters, Left and Right.
		if (world == World.Cave)
		{
			CaveBatsGroup bats = Make<CaveBatsGroup>(board.transform, "Cave Bats");
			bats.batEmitters = new CaveBats[] { Make<CaveBats>(bats.transform, "Left"), Make<CaveBats>(bats.transform, "Right") };
		}
		return board;
	}

	static BaseEnvironment Environment(World world)
	{
		GameObject go = new GameObject(world + " Environment");
		// Both types come from the world's name: World.Cave gives CaveEnvironment and CaveScene.
		// Each cast needs the found type to derive from BaseEnvironment or BaseScene.
		BaseEnvironment environment = (BaseEnvironment)go.AddComponent(GameType(world + "Environment"));
		environment.scene = (BaseScene)Make(GameType(world + "Scene"), go.transform, "Scene", 0);
		environment.scene.world = world;
		environment.ambienceSkyColor = new Color(0.5f, 0.6f, 0.8f);
		environment.ambienceEquatorColor = new Color(0.4f, 0.4f, 0.3f);
		environment.ambienceGroundColor = new Color(0.2f, 0.2f, 0.1f);
		// Fill runs after scene is set, so it keeps that field and only makes the rest, shadePoint
		// among them, which is then lifted 0.5 up.
		Fill(environment).shadePoint.localPosition = new Vector3(0, 0.5f, 0);
		Make<MeshRenderer>(go.transform, "Backdrop").sharedMaterial = _shaded;
		return Engine.Asset(environment);
	}

	static PuzzleLocationCategory Category(PuzzleTileType type)
	{
		GameObject prefab = new GameObject(type.ToString());
		Type component = GameType(type.ToString());
		// The exit gets its treasures before its tile component.
		if (type == PuzzleTileType.Exit) Treasures(prefab);
		// Tile types declared up to Exit become plain PuzzleTiles. Every later type gets the
		// component named after it plus a collider, and a trigger starts with its animator hidden.
		if (type <= PuzzleTileType.Exit) prefab.AddComponent<PuzzleTile>();
		else
		{
			Fill(prefab.AddComponent(component));
			prefab.AddComponent<BoxCollider>();
			if (prefab.GetComponent<BaseTrigger>()) prefab.GetComponent<BaseTrigger>().animator.SetActive(false);
		}

		// A wall's state picks one of seven shapes
		List<PuzzleLocationAsset> assets = new List<PuzzleLocationAsset>();
		// Walls get seven assets, "Wall Model 0" to "Wall Model 6"; every other type gets one.
		for (int i = 0; i < (type == PuzzleTileType.Wall ? 7 : 1); i++)
		{
			PuzzleLocationAsset asset = Set(new PuzzleLocationAsset(), "_model", Model(type + " Model " + i, type));
			// Floor assets can turn in steps of 90; other types get an interval of 0.
			assets.Add(Set(asset, "_randomRotationInterval", type == PuzzleTileType.Floor ? 90 : 0));
		}
		Engine.Asset(prefab);
		return Set(Set(Set(new PuzzleLocationCategory(), "_type", type), "_prefab", prefab.transform), "_assets", assets);
	}

	static Transform Model(string name, PuzzleTileType type)
	{
		GameObject model = new GameObject(name);
		MeshRenderer mesh = Make<MeshRenderer>(model.transform, "Mesh");
		mesh.sharedMaterial = _shaded;
		MeshRenderer extra = Make<MeshRenderer>(model.transform, "Extra");
		// Types up to Exit get a cloth shadow receiver, and walls, stones, toggles and movable
		// blockers get their own extra parts.
		if (type <= PuzzleTileType.Exit) Make<ShadowReceiver>(model.transform, "Cloth");
		if (type == PuzzleTileType.Wall) for (int i = 0; i < 4; i++) Make<Transform>(model.transform, "Slab" + i);
		if (type == PuzzleTileType.Stone) Make<Transform>(model.transform, "Handle");
		if (type == PuzzleTileType.Toggle) Make<Transform>(model.transform, "Disk");
		if (type == PuzzleTileType.MovableBlocker) Make<MovableBlockerRing>(model.transform, "Ring");
		AssetModelDefinition definition = model.AddComponent<AssetModelDefinition>();
		// The base, gold and glow lists are one array object, so a change to one element shows in
		// all three.
		definition.baseMeshes = definition.goldMeshes = definition.glowMeshes = new Renderer[] { mesh };
		definition.extraMeshes = new Renderer[] { extra };
		definition.symbols = new AssetModelDefinition.Symbol[0];
		return Engine.Asset(model.transform);
	}

	// The exit's treasures: one bind a type
	static void Treasures(GameObject exit)
	{
		// ExitTreasure is a private nested type, so its entries are created and set through
		// reflection.
		Type entry = typeof(ExitTreasures).GetNestedType("ExitTreasure", BindingFlags.NonPublic);
		// The array is sized to the number of treasure types and filled at each type's int value,
		// so those values must run from 0 to count minus one.
		Array treasures = Array.CreateInstance(entry, Enum.GetValues<ExitTreasures.TreasureType>().Length);
		foreach (ExitTreasures.TreasureType type in Enum.GetValues<ExitTreasures.TreasureType>())
		{
			// Each entry binds a child named after its type.
			treasures.SetValue(Set(Set(Activator.CreateInstance(entry), "bind", Make<Transform>(exit.transform, type.ToString()).gameObject), "type", type), (int)type);
		}
		Set(exit.AddComponent<ExitTreasures>(), "treasures", treasures);
	}
}
