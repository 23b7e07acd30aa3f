// The start. The Unity engine and the scene files are not here, so this does their part on the
// stand-ins in stubs/: it makes the objects of the title scene and of level final_level_01, wires
// them as the scenes would, steps frames, sends the clicks and triggers that NGUI and physics would
// send, and prints what the labels show. Then it builds a small building.
using System;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// One frame at 60 frames a second, so 60 Steps of this length make one second of game time
	/// when Time.timeScale is 1.
	/// </summary>
	const float frame = 1f / 60f;

	public static void Main ()
	{
		Title ();
		Level ();
		Building ();
	}

	static void Title ()
	{
		// LoadLevel ends every existing object and empties the frame loop's list, so it must come
		// before the scene's objects are made. Objects made before it would never get Start or
		// Update.
		Application.LoadLevel ("final_level_Title");
		UILabel banner = new UILabel ();
		// AddComponent calls Awake at once, before level1 and levelReadout are set on the next
		// lines. Only Start, at the first Step, sees them filled in.
		LevelDisplay levelDisplay = new GameObject ("LevelDisplay").AddComponent<LevelDisplay> ();
		levelDisplay.level1 = new GameObject ("LevelPanel");
		levelDisplay.levelReadout = banner;

		GameObject play = new GameObject ("PlayButton");
		GameObject title = new GameObject ("TitleDisplay");
		GameObject moreGames = new GameObject ("PlayMoreGamesButton");
		GameObject text = new GameObject ("InstructionText");
		// Step skips inactive objects, so the instruction text starts out hidden and none of its
		// scripts run.
		text.SetActive (false);
		UILabel label = new UILabel ();
		instructionsButton instructions = new GameObject ("InstructionsButton").AddComponent<instructionsButton> ();
		instructions.PlayButton = play;
		instructions.TitleDisplay = title;
		instructions.PlayMoreGamesButton = moreGames;
		instructions.InstructionText = text;
		instructions.InstructionsLabel = label;
		// Start for every script runs first, then Update, so each script's fields are in place by
		// the time it first reads them. Without this frame the banner would print before any
		// script has run.
		EngineLoop.Step (frame);
		Console.WriteLine ("banner: \"" + banner.text + "\", shown " + levelDisplay.level1.activeSelf);

		// Prints three readings with two clicks between them: one before any click, one after the
		// first click and one after the second. The last pass only prints.
		for (int click = 0; click < 3; click++) {
			Console.WriteLine ("button: " + label.text + "; play " + play.activeSelf + ", title " + title.activeSelf + ", more games " + moreGames.activeSelf + ", instructions " + text.activeSelf);
			if (click < 2) {
				instructions.gameObject.SendMessage ("OnClick");
			}
		}

		new GameObject ("PartnerIcon").AddComponent<goToURLBaller> ().gameObject.SendMessage ("OnClick");
		new GameObject ("LeaveLink").AddComponent<isOnURL> ().gameObject.SendMessage ("OnClick");
	}

	/// <summary>
	/// The objects of level final_level_01, wired as the scene wires them.
	/// </summary>
	class Scene
	{
		public UILabel banner = new UILabel (), timer = new UILabel (), failure = new UILabel ();
		public LevelDisplay levelDisplay;
		public newTimer clock;
		public smallInVolume truckBed;
		public SmallCrateDropOff dropOff;
		public scoreKeeper score;
		public Collider[] crates;

		public Scene ()
		{
			levelDisplay = new GameObject ("LevelDisplay").AddComponent<LevelDisplay> ();
			levelDisplay.level1 = new GameObject ("LevelPanel");
			levelDisplay.levelReadout = banner;
			clock = new GameObject ("Timer").AddComponent<newTimer> ();
			clock.label = timer;
			new GameObject ("Music").AddComponent<raiseVolume> ();

			truckBed = new GameObject ("TruckBed").AddComponent<smallInVolume> ();
			truckBed.youFailed = failure;
			truckBed.failed = new GameObject ("Reset").AddComponent<Reset> ();
			crates = new Collider[]{Crate ("SmallCrate1", "sMissing"), Crate ("SmallCrate2", "sMissing"), Crate ("LargeCrate", "largeMissing")};

			dropOff = new GameObject ("DropOff").AddComponent<SmallCrateDropOff> ();
			dropOff.transform.position = new Vector3 (40, 0, 30);
			dropOff.myCurrentTime = clock;
			score = new GameObject ("ScoreScreen").AddComponent<scoreKeeper> ();
			score.myCurrentTime = clock;
			score.freezeTimer = dropOff;
			score.labelSmallCount = new UILabel ();
			score.labelLargeCount = new UILabel ();
			score.labelSmallCrate = new UILabel ();
			score.labelLargeCrate = new UILabel ();
			score.labelTimePoints = new UILabel ();
			score.labelTotalPoints = new UILabel ();
			score.targetTimeOne = new UILabel ();
			score.targetTimeTwo = new UILabel ();
			score.targetTimeThree = new UILabel ();
		}

		public void LoadCrates ()
		{
			foreach (Collider crate in crates) {
				// SendMessage hands the Collider to every script on the truck bed that has this
				// method. EngineLoop.Call passes it on only when that method takes a parameter.
				truckBed.gameObject.SendMessage ("OnTriggerEnter", crate);
			}
			// numberOfCrates is static, so it keeps its count across a LoadLevel. Reset.resetLevel
			// sets it back to 0.
			Console.WriteLine ("crates in the truck: " + smallInVolume.numberOfCrates);
		}
	}

	/// <summary>
	/// The tag is set on the GameObject. Collider.tag reads and writes that same field, so a
	/// handler that retags the collider changes what callers read from it.
	/// </summary>
	static Collider Crate (string name, string tag)
	{
		GameObject crate = new GameObject (name);
		crate.tag = tag;
		return crate.AddComponent<Collider> ();
	}

	static void Steps (int frames, float seconds = frame)
	{
		for (int i = 0; i < frames; i++) {
			EngineLoop.Step (seconds);
		}
	}

	static void Level ()
	{
		Application.LoadLevel ("final_level_01");
		Scene scene = new Scene ();
		// The first Step runs Start on every script of the new scene. The next 120 Steps make two
		// seconds at a time scale of 1.
		Steps (1);
		Console.WriteLine ("banner: \"" + scene.banner.text + "\", shown " + scene.levelDisplay.level1.activeSelf);
		Steps (120);
		Console.WriteLine ("after 120 frames: shown " + scene.levelDisplay.level1.activeSelf + "; " + scene.timer.text);

		scene.LoadCrates ();
		Collider spare = Crate ("SpareLargeCrate", "largeMissing");
		GameObject holder = new GameObject ("LargeCrateHolder");
		holder.AddComponent<largeInVolume> ();
		holder.SendMessage ("OnTriggerEnter", spare);
		Console.WriteLine ("large crate holder: " + spare.tag);
		holder.SendMessage ("OnTriggerExit", spare);
		Console.WriteLine ("large crate holder: " + spare.tag);

		GameObject truck = new GameObject ("Truck");
		// This velocity is 5 units a second long, a 3-4-5 triangle.
		truck.AddComponent<Rigidbody> ().velocity = new Vector3 (3, 0, 4);
		pickupSpeed speed = truck.AddComponent<pickupSpeed> ();
		wayPointArrow arrow = new GameObject ("Arrow").AddComponent<wayPointArrow> ();
		// Every new transform starts at the origin, so the drop-off at (40, 0, 30) lies 50 units
		// from the arrow.
		arrow.target = scene.dropOff.transform;
		Steps (1);
		Quaternion turn = arrow.transform.rotation;
		Console.WriteLine ("truck speed: " + speed.vel + "; arrow rotation (" + turn.x + ", " + turn.y + ", " + turn.z + ", " + turn.w + ")");

		GameObject glass = new GameObject ("Glass");
		glass.AddComponent<Renderer> ().materials = new Material[]{new Material{renderQueue = 2000}, new Material{renderQueue = 2000}};
		glass.AddComponent<SetRenderQueue> ();
		// No frame runs between adding SetRenderQueue and this print, so any change to the two
		// queues of 2000 can come only from its Awake.
		Console.WriteLine ("render queues: " + glass.GetComponent<Renderer> ().materials [0].renderQueue + ", " + glass.GetComponent<Renderer> ().materials [1].renderQueue);

		toggleAudio mute = new GameObject ("MuteButton").AddComponent<toggleAudio> ();
		mute.gameObject.SendMessage ("OnClick");
		Console.WriteLine ("muted: volume " + AudioListener.volume + ", muted " + toggleAudio.isMuted);
		mute.gameObject.SendMessage ("OnClick");
		Console.WriteLine ("unmuted: volume " + AudioListener.volume + ", muted " + toggleAudio.isMuted);

		foreach (Collider crate in scene.crates) {
			scene.truckBed.gameObject.SendMessage ("OnTriggerExit", crate);
		}
		for (int i = 0; i < 4; i++) {
			Steps (30);
			// Each reading comes after 30 more frames, half a second at a time scale of 1, for two
			// seconds in all.
			Console.WriteLine ("\"" + scene.failure.text + "\", volume " + AudioListener.volume.ToString ("0.00") + ", time scale " + Time.timeScale + ", level " + Application.loadedLevelName);
		}

		//the level has been loaded again: the engine makes its objects anew
		scene = new Scene ();
		// These three readings cover 30 frames in total, which count towards the 21 seconds below.
		for (int i = 0; i < 3; i++) {
			Steps (10);
			Console.WriteLine ("music fading in: volume " + AudioListener.volume.ToString ("0.00"));
		}
		scene.LoadCrates ();
		// With the 30 frames above, this makes 1260 frames since the new scene was made: 21
		// seconds at a time scale of 1.
		Steps (21 * 60 - 30);
		foreach (Collider crate in scene.crates) {
			// SmallCrateDropOff counts only the tags smallCrate and largeCrate. The crates
			// therefore score only if their tags were changed since Crate gave them sMissing or
			// largeMissing. capTime is the timer rounded half to even.
			scene.dropOff.gameObject.SendMessage ("OnTriggerEnter", crate);
		}
		Steps (1);
		scoreKeeper score = scene.score;
		Console.WriteLine (scene.timer.text + "; delivered at " + scene.dropOff.capTime + " s");
		Console.WriteLine (score.labelSmallCount.text + ": " + score.labelSmallCrate.text + "; " + score.labelLargeCount.text + ": " + score.labelLargeCrate.text);
		Console.WriteLine (score.targetTimeOne.text + ", " + score.targetTimeTwo.text + ", " + score.targetTimeThree.text);
		Console.WriteLine ("time bonus " + score.labelTimePoints.text + ", total " + score.labelTotalPoints.text);
	}

	/// <summary>
	/// Two volumes side by side, the left one two floors high, with a wall, a glass and a frame
	/// texture.
	/// </summary>
	static void Building ()
	{
		BuildrData data = new BuildrData ();
		data.foundationHeight = 0.5f;
		data.drawUnderside = true;
		for (int t = 0; t < 3; t++) {
			data.textures.Add (new BuildrTexture ());
		}
		BuildrFacadeDesign design = new BuildrFacadeDesign ();
		for (int part = 1; part < 8; part++) {
			// Parts 1 to 7 take texture 2, except OpeningBackTexture, which takes texture 1.
			// WallTexture, part 0, keeps texture 0.
			design.simpleBay.textureValues [part] = part == (int)BuildrBay.TextureNames.OpeningBackTexture ? 1 : 2;
		}
		data.facades.Add (design);

		// Points 0 to 3 ring an 8 by 6 block; points 1, 4, 5 and 2 ring a 6 by 6 block. The two
		// blocks meet along x = 8.
		float[] xs = {0, 8, 8, 0, 14, 14}, zs = {0, 0, 6, 6, 0, 6};
		for (int p = 0; p < xs.Length; p++) {
			data.plan.points.Add (new BuildrPoint (xs [p], zs [p]));
		}
		int[][] footprints = {new int[]{0, 1, 2, 3}, new int[]{1, 4, 5, 2}};
		for (int v = 0; v < footprints.Length; v++) {
			BuildrVolume volume = new BuildrVolume ();
			// The left volume gets 2 floors, the right 1. For their shared edge from point 1 to
			// point 2, GetFacadeFloorHeight therefore gives 1 for the left volume and 2 for the
			// right.
			volume.numberOfFloors = 2 - v;
			foreach (int point in footprints [v]) {
				volume.points.Add (point);
				volume.renderFacade.Add (true);
				// There is one style unit a facade, keyed by the plan point the facade starts at,
				// since GetContentsByFacade looks units up by facadeID. Each unit uses design 0
				// and covers all of its volume's floors.
				volume.styles.styles.Add (new BuildrVolumeStylesUnit (0, point, volume.numberOfFloors));
			}
			data.plan.volumes.Add (volume);
		}

		DynamicMeshGenericMultiMaterialMesh mesh = new DynamicMeshGenericMultiMaterialMesh ();
		BuildrBuilding.Build (mesh, data);
		Console.WriteLine ("building: " + mesh.vertices.Count + " vertices");
		// AddData makes one triangle list for each submesh index up to the highest used. Every
		// three indices in a list form one triangle.
		for (int s = 0; s < mesh.subTriangles.Count; s++) {
			Console.WriteLine ("submesh " + s + ": " + mesh.subTriangles [s].Count / 3 + " triangles");
		}
	}
}
