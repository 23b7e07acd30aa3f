/*
 * Tests a crate-delivery level by building its objects, sending trigger messages, stepping frames
 * through Levels and reading the label texts. The nested Level wires a truck bed, drop-off and
 * score screen around one shared timer. Each test calls Levels.Load before it constructs Level, so
 * the static crate counters start from zero.
 */
using UnityEngine;
using Xunit;

public class CrateTests
{
	/// <summary>
	/// The truck bed, the drop-off and the score screen of a level, wired as the example wires them.
	/// </summary>
	class Level
	{
		public newTimer timer;
		public smallInVolume truckBed;
		public SmallCrateDropOff dropOff;
		public scoreKeeper score;

		public Level ()
		{
			timer = new GameObject ("Timer").AddComponent<newTimer> ();
			timer.label = new UILabel ();
			truckBed = new GameObject ("TruckBed").AddComponent<smallInVolume> ();
			truckBed.youFailed = new UILabel ();
			truckBed.failed = new GameObject ("Reset").AddComponent<Reset> ();
			new GameObject ("Music").AddComponent<raiseVolume> ();
			dropOff = new GameObject ("DropOff").AddComponent<SmallCrateDropOff> ();
			// The drop-off and the score screen read the same timer, and the score screen also
			// takes the drop-off as its freezeTimer.
			dropOff.myCurrentTime = timer;
			score = new GameObject ("ScoreScreen").AddComponent<scoreKeeper> ();
			score.myCurrentTime = timer;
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
	}

	[Fact]
	public void DeliveredCratesAndTimeMakeTheScore ()
	{
		// Levels.Load does not reset this static, so the value carries over to any later test.
		scoreKeeper.smallCrateNumber = 5;
		Levels.Load ("final_level_01");
		Level level = new Level ();
		Collider[] crates = {Levels.Crate ("sMissing"), Levels.Crate ("sMissing"), Levels.Crate ("largeMissing")};
		foreach (Collider crate in crates) {
			level.truckBed.gameObject.SendMessage ("OnTriggerEnter", crate);
		}
		// Twenty-one one-second frames pass before delivery, and the drop-off is then expected to
		// hold capTime 21.
		Levels.Steps (21, 1);
		foreach (Collider crate in crates) {
			level.dropOff.gameObject.SendMessage ("OnTriggerEnter", crate);
		}
		Levels.Steps (4, 1);
		level.dropOff.gameObject.SendMessage ("OnTriggerEnter", Levels.Crate ("Player"));
		// A zero-second frame refreshes the labels without advancing time.
		Levels.Steps (1, 0);

		scoreKeeper score = level.score;
		Assert.Equal (21, level.dropOff.capTime);
		Assert.Equal ("Small Crates x 2", score.labelSmallCount.text);
		Assert.Equal ("Large Crates x 1", score.labelLargeCount.text);
		Assert.Equal ("1000", score.labelSmallCrate.text);
		Assert.Equal ("1000", score.labelLargeCrate.text);
		// 21 seconds falls between the first target (0:20) and the second (0:22), giving 1500.
		// With 1000 for each crate line, the total is 3500.
		Assert.Equal ("1500", score.labelTimePoints.text);
		Assert.Equal ("3500", score.labelTotalPoints.text);
		Assert.Equal ("1st - 0:20", score.targetTimeOne.text);
		Assert.Equal ("2nd - 0:22", score.targetTimeTwo.text);
		Assert.Equal ("3rd - 0:24", score.targetTimeThree.text);
	}

	[Fact]
	public void TimeBonusTiersEndAtTheirTargets ()
	{
		Levels.Load ("final_level_01");
		Level level = new Level ();
		foreach (int[] tier in new int[][]{new[]{20, 2000}, new[]{24, 1000}, new[]{25, 0}}) {
			level.dropOff.capTime = tier [0];
			// capTime is written directly and the frame adds no time, so capTime alone picks the
			// tier. 25 lies past the third target of 0:24.
			Levels.Steps (1, 0);
			Assert.Equal (tier [1].ToString (), level.score.labelTimePoints.text);
		}

		Levels.Load ("final_level_bonus");
		level = new Level ();
		Levels.Steps (1, 0);
		Assert.Equal ("1st - 0:00", level.score.targetTimeOne.text);
		Assert.Equal ("3rd - 0:00", level.score.targetTimeThree.text);
	}

	[Fact]
	public void LosingEveryCrateFailsAndReloadsTheLevel ()
	{
		Levels.Load ("final_level_01");
		Level level = new Level ();
		Collider crate = Levels.Crate ("sMissing");
		level.truckBed.gameObject.SendMessage ("OnTriggerEnter", crate);
		Levels.Steps (1, 1);
		Assert.Equal (1f, Time.timeScale);
		level.truckBed.gameObject.SendMessage ("OnTriggerExit", crate);
		Levels.Steps (1, 1);
		Assert.Equal ("You Lost your Crates!", level.truckBed.youFailed.text);
		Assert.True (raiseVolume.isUp);
		// The range excludes zero, so time is expected to slow almost to a stop rather than halt.
		Assert.InRange (Time.timeScale, 1e-7f, 1e-5f);

		// The reference is kept so the test can check that the reload removed the old object.
		GameObject truckBed = level.truckBed.gameObject;
		Levels.Steps (119, 1);
		Assert.Equal ("", level.truckBed.youFailed.text);
		Assert.Equal (1f, Time.timeScale);
		Assert.False (raiseVolume.isUp);
		Assert.Equal ("final_level_01", Application.loadedLevelName);
		Assert.DoesNotContain (truckBed, EngineLoop.objects);

		//the level made again: no failure before a crate has entered
		level = new Level ();
		Levels.Steps (5, 1);
		// Null rather than "" because this is a new label that the truck bed has not written.
		Assert.Null (level.truckBed.youFailed.text);
		Assert.Equal (1f, Time.timeScale);
	}
}
