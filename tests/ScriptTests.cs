/*
 * Exercises the game's scene scripts through the Levels harness. Each test loads a named scene
 * with Levels.Load, builds GameObjects and components by hand, and wires their public fields. It
 * then advances frames with Levels.Steps(count, deltaTime) or fires Unity messages with
 * SendMessage, and checks the visible result. Levels.Output captures what a callback writes, so
 * milestones and browser calls can be checked as text, and Jint runs the emitted page script.
 * Static fields such as toggleAudio.isMuted and raiseVolume.isUp persist across steps within a
 * test.
 */
using System;
using Jint;
using UnityEngine;
using Xunit;
using N = System.Numerics;

public class ScriptTests
{
	[Fact]
	public void LevelBannerShowsTheLevelThenHides ()
	{
		Levels.Load ("final_level_01");
		LevelDisplay display = new GameObject ("LevelDisplay").AddComponent<LevelDisplay> ();
		display.level1 = new GameObject ("LevelPanel");
		display.levelReadout = new UILabel ();
		// 120 steps of 0.02 s is 2.4 s of play and the banner still shows; one more step hides it,
		// so the display window ends between 2.40 and 2.42 s.
		Levels.Steps (120, 0.02f);
		Assert.Equal ("Level 1", display.levelReadout.text);
		Assert.True (display.level1.activeSelf);
		Levels.Steps (1, 0.02f);
		Assert.False (display.level1.activeSelf);

		// Title and results scenes show no level: after one frame the readout is a single space
		// and the panel is inactive.
		foreach (string scene in new [] { "final_level_Title", "final_level_results" }) {
			Levels.Load (scene);
			display = new GameObject ("LevelDisplay").AddComponent<LevelDisplay> ();
			display.level1 = new GameObject ("LevelPanel");
			display.levelReadout = new UILabel ();
			Levels.Steps (1, 0.02f);
			Assert.Equal (" ", display.levelReadout.text);
			Assert.False (display.level1.activeSelf);
		}
	}

	[Fact]
	public void TimerShowsRoundedMinutesAndSeconds ()
	{
		Levels.Load ("final_level_01");
		newTimer timer = new GameObject ("Timer").AddComponent<newTimer> ();
		timer.label = new UILabel ();
		// 65 one-second steps give 65 s, shown as 1:05.
		Levels.Steps (65, 1);
		Assert.Equal ("Timer: 1:05", timer.label.text);
		// 0.6 s more makes 65.6 s, shown as 1:06, so seconds are rounded rather than truncated.
		Levels.Steps (1, 0.6f);
		Assert.Equal ("Timer: 1:06", timer.label.text);
	}

	[Fact]
	public void InstructionsButtonFlipsThePanels ()
	{
		Levels.Load ("final_level_Title");
		instructionsButton button = new GameObject ("InstructionsButton").AddComponent<instructionsButton> ();
		// The order matters, because the ConvertAll checks below compare active states in this
		// order.
		GameObject[] panels = {new GameObject ("PlayButton"), new GameObject ("TitleDisplay"), new GameObject ("PlayMoreGamesButton"), new GameObject ("InstructionText")};
		button.PlayButton = panels [0];
		button.TitleDisplay = panels [1];
		button.PlayMoreGamesButton = panels [2];
		button.InstructionText = panels [3];
		button.InstructionsLabel = new UILabel ();
		Levels.Steps (1, 0.02f);
		Assert.Equal ("Instructions", button.InstructionsLabel.text);

		// The first click hides the three title panels, shows the instruction text and relabels
		// the button; the second click reverses both.
		button.gameObject.SendMessage ("OnClick");
		Assert.Equal ("Back", button.InstructionsLabel.text);
		Assert.Equal (new[]{false, false, false, true}, Array.ConvertAll (panels, panel => panel.activeSelf));

		button.gameObject.SendMessage ("OnClick");
		Assert.Equal ("Instructions", button.InstructionsLabel.text);
		Assert.Equal (new[]{true, true, true, false}, Array.ConvertAll (panels, panel => panel.activeSelf));
	}

	[Fact]
	public void PartnerIconSendsTheMilestoneAndOpensThePartnerSite ()
	{
		Levels.Load ("final_level_Title");
		GameObject icon = new GameObject ("PartnerIcon");
		icon.AddComponent<goToURLBaller> ();
		// Ticks read before the click and after it bound the timestamp written in the milestone
		// line.
		long before = DateTime.Now.Ticks;
		string output = Levels.Output (() => icon.SendMessage ("OnClick"));
		// Splitting into at most three parts keeps the milestone text, which contains spaces, in
		// one piece after the tag and tick count.
		string[] milestone = output.Split ('\n') [0].Split (' ', 3);
		Assert.Equal ("Milestone:", milestone [0]);
		Assert.InRange (long.Parse (milestone [1]), before, DateTime.Now.Ticks);
		Assert.Equal ("Clicked URL - Partner Site Icon", milestone [2].Trim ());
		Assert.Contains ("ExternalEval: wn('http://www.partner-games.example/truck-games?isparkimp=1&isparksrc=PARTNER&isparkch=TRUCK.RUN&isparkdp=referral');", output);
	}

	[Fact]
	public void LeavePageLinkRunsThePageScript ()
	{
		Levels.Load ("final_level_Title");
		GameObject link = new GameObject ("LeaveLink");
		link.AddComponent<isOnURL> ();
		string script = Levels.Output (() => link.SendMessage ("OnClick")).Trim ();
		Assert.StartsWith ("ExternalEval: ", script);
		//the page evals it: without sn it leaves for the partner site, with sn it stays
		foreach (string page in new[]{"", "function sn(){}"}) {
			// Each pass uses a fresh engine whose stub window starts at location 'game', plus
			// either no page script or an empty sn function.
			Engine browser = new Engine ().Execute ("var window = {location: 'game'};" + page);
			// Only the script body after the "ExternalEval: " prefix is evaluated.
			browser.SetValue ("script", script.Substring ("ExternalEval: ".Length)).Execute ("eval(script)");
			Assert.Equal (page == "" ? "http://www.partner-games.example/truck-games?isparkimp=1&isparksrc=PARTNER&isparkch=TRUCK.RUN&isparkdp=referral" : "game", browser.Evaluate ("window.location").AsString ());
		}
	}

	[Fact]
	public void LargeCrateHolderMarksLargeCratesOnly ()
	{
		Levels.Load ("final_level_01");
		GameObject holder = new GameObject ("LargeCrateHolder");
		holder.AddComponent<largeInVolume> ();
		Collider crate = Levels.Crate ("largeMissing");
		Collider small = Levels.Crate ("sMissing");

		// Entry turns largeMissing into largeCrate and leaves the small crate's tag alone.
		holder.SendMessage ("OnTriggerEnter", crate);
		holder.SendMessage ("OnTriggerEnter", small);
		Assert.Equal ("largeCrate", crate.tag);
		Assert.Equal ("sMissing", small.tag);

		// Retagging the small crate first shows that exit also ignores it, only turning largeCrate
		// back into largeMissing.
		small.tag = "smallCrate";
		holder.SendMessage ("OnTriggerExit", crate);
		holder.SendMessage ("OnTriggerExit", small);
		Assert.Equal ("largeMissing", crate.tag);
		Assert.Equal ("smallCrate", small.tag);
	}

	[Fact]
	public void TruckSpeedFollowsTheRigidbody ()
	{
		Levels.Load ("final_level_01");
		GameObject truck = new GameObject ("Truck");
		Rigidbody body = truck.AddComponent<Rigidbody> ();
		body.velocity = new Vector3 (3, 0, 4);
		pickupSpeed speed = truck.AddComponent<pickupSpeed> ();
		// Velocity (3,0,4) gives 5, and (0,0,-2) below gives 2, so vel is the magnitude with no
		// sign.
		Levels.Steps (1, 0.02f);
		Assert.Equal (5, speed.vel, 4);
		body.velocity = new Vector3 (0, 0, -2);
		Levels.Steps (1, 0.02f);
		Assert.Equal (2, speed.vel, 4);
	}

	[Fact]
	public void MusicFadesAndTheMuteButtonSilencesIt ()
	{
		Levels.Load ("final_level_01");
		new GameObject ("Music").AddComponent<raiseVolume> ();
		GameObject mute = new GameObject ("MuteButton");
		mute.AddComponent<toggleAudio> ();
		// From 0.5, one 0.02 s step gives 0.51, a rise of 0.5 per second; 60 more steps (1.2 s)
		// are enough to reach 1.
		AudioListener.volume = 0.5f;
		Levels.Steps (1, 0.02f);
		Assert.Equal (0.51f, AudioListener.volume, 4);
		Levels.Steps (60, 0.02f);
		Assert.InRange (AudioListener.volume, 1f, 1.01f);

		mute.SendMessage ("OnClick");
		Assert.True (toggleAudio.isMuted);
		// While muted the volume is held at 0 for ten frames, and unmuting restores exactly 1.
		Levels.Steps (10, 0.02f);
		Assert.Equal (0f, AudioListener.volume);
		mute.SendMessage ("OnClick");
		Assert.False (toggleAudio.isMuted);
		Assert.Equal (1f, AudioListener.volume);

		// With isUp set, one step from 1 gives 0.97, a fall of 1.5 per second; 40 more steps would
		// overshoot far below zero, so the range check shows the fade stops at or just past 0.
		raiseVolume.isUp = true;
		Levels.Steps (1, 0.02f);
		Assert.Equal (0.97f, AudioListener.volume, 4);
		Levels.Steps (40, 0.02f);
		Assert.InRange (AudioListener.volume, -0.03f, 0f);
	}

	[Fact]
	public void WaypointArrowTurnsTowardsItsTarget ()
	{
		Levels.Load ("final_level_01");
		wayPointArrow arrow = new GameObject ("Arrow").AddComponent<wayPointArrow> ();
		arrow.transform.position = new Vector3 (1, 1, 1);
		arrow.target = new GameObject ("DropOff").transform;
		arrow.target.position = new Vector3 (3, 4, 5);
		Levels.Steps (1, 0.02f);
		Quaternion turn = arrow.transform.rotation;
		// The rotation is copied into System.Numerics so its axes can be rotated and compared with
		// plain vector math.
		N.Quaternion rotation = new N.Quaternion (turn.x, turn.y, turn.z, turn.w);
		//looking at the target, then turned 90 degrees about its own X axis, its Y axis points there
		N.Vector3 towards = N.Vector3.Normalize (new N.Vector3 (2, 3, 4));
		Assert.True (N.Vector3.Distance (towards, N.Vector3.Transform (N.Vector3.UnitY, rotation)) < 1e-4f);
		//its X axis stays level, as LookAt left it
		N.Vector3 level = N.Vector3.Normalize (N.Vector3.Cross (N.Vector3.UnitY, towards));
		Assert.True (N.Vector3.Distance (level, N.Vector3.Transform (N.Vector3.UnitX, rotation)) < 1e-4f);
	}

	[Fact]
	public void RenderQueueSetsTheFirstMaterials ()
	{
		Levels.Load ("final_level_01");
		GameObject glass = new GameObject ("Glass");
		Material[] materials = {new Material{renderQueue = 2000}, new Material{renderQueue = 2450}};
		glass.AddComponent<Renderer> ().materials = materials;
		glass.AddComponent<SetRenderQueue> ();
		// Adding the component is enough, with no frame stepped; the second material keeps its
		// 2450.
		Assert.Equal (3000, materials [0].renderQueue);
		Assert.Equal (2450, materials [1].renderQueue);
	}
}
