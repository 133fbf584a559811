/*
 * Tests for the music clock and everything driven by it, stepping scene time with Run or Host.Step
 * and reading RealTime.time and RealTime.measure. At 120 beats per minute and 4 beats per measure,
 * one measure lasts 2 seconds, and the expected times below follow from that. SceneScheduler is
 * set up through Trigger and List, which fill its nested types by field name, and then through
 * Scheduler, which wakes it. Output captures console text so that warnings and the player's
 * measure log can be matched.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ClockTests : Scene {
	[Fact]
	public void PlayerPlaysItsSceneToTheEnd() {
		string[] lines = Output(Program.Main).Trim().Split('\n');
		// The player logs one line per event, and the measure in each line is read from the shared
		// clock.
		Assert.Equal("measure 32.01: Copies on, 392 vertices", lines[1]);
		Assert.Equal("measure 96.01: Cone on, 49 vertices", lines[2]);
		Assert.StartsWith("measure 162.0", lines.Last());
	}

	[Fact]
	public void RealTimePlaysTheSongFromTheStoredOffset() {
		PlayerPrefs.SetFloat("AnimationKlamotte_timeOffsetInSeconds", 10);
		GameObject clock = Make("Clock");
		AudioSource song = clock.AddComponent<AudioSource>();
		clock.AddComponent<RealTime>();
		Wake(clock);
		Assert.True(song.isPlaying);
		// The stored offset is applied once at wake and then reset to 0 in PlayerPrefs.
		Assert.Equal(0, PlayerPrefs.GetFloat("AnimationKlamotte_timeOffsetInSeconds", -1));
		Assert.Equal(4, RealTime.beatsPerMeasure);
		Assert.Equal(120, RealTime.beatsPerMinute);
		Run(60);
		// Sixty default frames add one second to the offset of 10, giving 11 s; 11 s × 2 beats/s ÷
		// 4 = 5.5 measures.
		Near(11, RealTime.time);
		Near(5.5f, RealTime.measure);
	}

	[Fact]
	public void RealTimeWithoutSongIsRealTimeLessTheOffsetNeverBelowZero() {
		Clock();
		PlayerPrefs.SetFloat("AnimationKlamotte_timeOffsetInSeconds", 5);
		// After 2 s the clock reads 2 − 5, which is clamped to 0. After 6 s it reads 1 s, which is
		// 0.5 measure.
		Run(2, 1);
		Assert.Equal(0, RealTime.time);
		Run(4, 1);
		Near(1, RealTime.time);
		Near(0.5f, RealTime.measure);
	}

	[Fact]
	public void SchedulerEnablesAndDisablesSubScenesWithTheirDescendants() {
		Clock();
		GameObject scene = Make("Scene"), child = Make("Child", scene.transform);
		GameObject other = Wake(Make("Other"));
		// Scene 0 is enabled at 1.2 s. Scene 1 is disabled at 1.1 measures, which is 2.2 s. The
		// frames below reach 0.5 s, 1.5 s and 4.5 s.
		Scheduler(0, new[] { scene }, new[] { other }, Trigger(1.2f, 0, true, false), Trigger(1.1f, 1, false, true));
		Run(1, 0.5f);
		Assert.False(scene.activeSelf);
		Run(2, 0.5f);
		Assert.True(scene.activeSelf);
		Assert.True(child.activeInHierarchy);
		Assert.True(other.activeSelf);
		Run(6, 0.5f);
		Assert.False(other.activeSelf);
	}

	[Theory]
	[InlineData("Fast", false, false)]
	[InlineData("OverlappingScenes", false, true)]
	[InlineData("ExcessiveObjectCreation", true, false)]
	[InlineData("Slow", true, true)]
	public void SchedulerModesDecideReExpansionAndWhichTriggerWins(string mode, bool lateChildWakes, bool latestWins) {
		Clock();
		GameObject expanded = Make("Expanded"), contested = Make("Contested");
		// The last two triggers hit the same list at the same time, first disabling it and then
		// enabling it, so latestWins tells whether list order decides the result.
		Scheduler(mode, new[] { expanded }, new[] { contested }, Trigger(1.2f, 0, true, false), Trigger(1.2f, 1, false, false), Trigger(1.2f, 1, true, false));
		// "Late" is parented after the scheduler has woken, so it wakes only in modes that expand
		// a scene again when its trigger fires.
		GameObject late = Make("Late", expanded.transform);
		Run(3, 0.5f);
		Assert.Equal(lateChildWakes, late.activeSelf);
		Assert.Equal(latestWins, contested.activeSelf);
	}

	[Fact]
	public void SchedulerFiresATriggerAtZeroWhileTheClockReadsZero() {
		Clock();
		PlayerPrefs.SetFloat("AnimationKlamotte_timeOffsetInSeconds", 1);
		GameObject scene = Make("Scene");
		// The offset keeps the clock at 0 for the first second, and a trigger at time 0 must still
		// fire during that time.
		Scheduler(0, new[] { scene }, Trigger(0, 0, true, false));
		Run(3, 0.5f);
		Assert.True(scene.activeSelf);
	}

	[Fact]
	public void SchedulerSpreadsActivationOverFramesAndWarnsOfUnknownScenes() {
		Clock();
		GameObject scene = Make("Scene");
		GameObject[] children = { Make("A", scene.transform), Make("B", scene.transform) };
		// Only one list exists, so sceneId 7 names no scene and should print a warning instead of
		// throwing.
		SceneScheduler s = Scheduler(0, new[] { scene }, Trigger(0.01f, 0, true, false), Trigger(0.01f, 7, true, false));
		// With one object accepted per frame, the scene and its two children take three frames to
		// activate, one object per frame.
		Host.Set(s, "acceptedAmountPerFrame", 1);
		Assert.Contains("WARNING", Output(() => Run(1)));
		Assert.Equal(1, children.Count(c => c.activeSelf) + (scene.activeSelf ? 1 : 0));
		Run(1);
		Assert.Equal(2, children.Count(c => c.activeSelf) + (scene.activeSelf ? 1 : 0));
		Run(1);
		Assert.True(children[0].activeInHierarchy && children[1].activeInHierarchy);
	}

	[Fact]
	public void SchedulerExpandsAnObjectListedWithItsChildrenOnceInPathLengthOrder() {
		Clock();
		GameObject parent = Make("P");
		GameObject[] listed = { parent, Make("c1", parent.transform), Make("c2", parent.transform), Make("LongNamedRoot"), Make("Middle") };
		SceneScheduler s = Scheduler(0, listed, Trigger(0.01f, 0, true, false));
		GameObject[] expanded = (GameObject[])Get(((Array)Get(s, "scene_lists")).GetValue(0), "objects");
		// Children listed next to their parent appear only once. The order follows path length:
		// "P" (1), "P/c1" and "P/c2" (4), "Middle" (6), "LongNamedRoot" (13).
		Assert.Equal(new[] { "P", "c1", "c2", "Middle", "LongNamedRoot" }, expanded.Select(o => o.name));
		Run(1);
		Assert.All(listed, o => Assert.True(o.activeSelf));
	}

	/// <summary>
	/// Redirects Console.Out while run executes. The finally block puts the old writer back even
	/// when run throws, so later tests still print normally.
	/// </summary>
	static string Output(Action run) {
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(output);
		try {
			run();
		} finally {
			Console.SetOut(console);
		}
		return output.ToString();
	}

	/// <summary>
	/// Builds a SceneScheduler Trigger from field name and value pairs. When inMeasures is true,
	/// the time is read as measures.
	/// </summary>
	static object Trigger(float time, int sceneId, bool enable, bool inMeasures) {
		return Host.New(typeof(SceneScheduler), "Trigger", "time", time, "sceneId", sceneId, "enable", enable, "time_in_measures", inMeasures);
	}

	static SceneScheduler Scheduler(object mode, GameObject[] scene, params object[] triggers) {
		return Scheduler(mode, scene, null, triggers);
	}

	static SceneScheduler Scheduler(object mode, GameObject[] scene, GameObject[] other, params object[] triggers) {
		GameObject go = Make("Scheduler");
		// Passing a second list is what gives sceneId 1 something to refer to.
		object[] lists = other == null ? new[] { List(scene) } : new[] { List(scene), List(other) };
		SceneScheduler s = Add<SceneScheduler>(go, "onTriggerOptimization", mode, "scene_lists", lists, "triggers", triggers);
		Wake(go);
		return s;
	}

	static object List(GameObject[] objects) {
		return Host.New(typeof(SceneScheduler), "SceneList", "objects", objects);
	}

	[Fact]
	public void ActivateScheduleFiresEachEventOnceWhenTheMeasurePassesIt() {
		Clock();
		GameObject target = Make("Target");
		GameObject schedule = Make("Schedule");
		Add<ActivateSchedule>(schedule, "data", new[] { new ActiveEvent { enable = true, measure = 1, obj = target } });
		Wake(schedule);
		// Measure 1 is reached at 2 s. At 1.5 s the event has not fired yet.
		Run(3, 0.5f);
		Assert.False(target.activeSelf);
		Run(1, 0.5f);
		Assert.True(target.activeSelf);
		target.SetActive(false);
		// After being switched off by hand, the target stays off, so the event does not fire again
		// on later frames.
		Run(1, 0.5f);
		Assert.False(target.activeSelf);
	}

	static AnimationClip Clip(string name) {
		return new AnimationClip { name = name };
	}

	[Fact]
	public void SequenceDrivesAnimationsByMeasure() {
		Clock();
		GameObject animated = Wake(Make("Animated"));
		AnimatedObject shot = new AnimatedObject(animated);
		AnimationClip clip = Clip("swing");
		// The clip starts at measure 2 and lasts 4 measures.
		shot.AddAnimation(clip, 2, 4);
		GameObject sequence = Make("Sequence");
		Add<Sequence>(sequence, "shot", new[] { shot });
		Wake(sequence);
		Run(12, 0.5f);
		Assert.Same(clip, animated.animation.clip);
		// Twelve half-second frames reach 6 s, which is measure 3, so (3 − 2) / 4 = 0.25. Speed 0
		// means the clock sets the position and playback does not.
		Assert.Equal(0.25f, animated.animation["swing"].normalizedTime);
		Assert.Equal(0, animated.animation["swing"].speed);
	}

	[Fact]
	public void AnimatedObjectHoldsTheFirstBeforeAnyStartAndSkipsOnlyOverAnimations() {
		Clock();
		GameObject animated = Wake(Make("Animated"));
		AnimatedObject shot = new AnimatedObject(animated);
		shot.AddAnimation(Clip("long"), 1, 4);
		shot.AddAnimation(Clip("short"), 2, 1);
		SequenceOverseer.RegisterObject(shot);
		Animation animation = animated.animation;
		float[] measures = { 0.5f, 2.5f, 3.5f };
		string[] playing = { "long", "short", "long" };
		// At 0.5 the first clip is held at its start. At 2.5 "short" is at (2.5 − 2) / 1. At 3.5
		// "short" has ended and "long" resumes at (3.5 − 1) / 4 = 0.625.
		float[] at = { 0, 0.5f, 0.625f };
		for (int i = 0; i < measures.Length; i++) {
			// Steps exactly to measure × 2 seconds, whatever time has already passed.
			Host.Step(measures[i] * 2 - Time.realtimeSinceStartup);
			SequenceOverseer.Update();
			Assert.Equal(playing[i], animation.clip.name);
			Assert.Equal(at[i], animation[playing[i]].normalizedTime);
		}
	}

	[Fact]
	public void LoopAnimationFromMeasureLoopsTheClipAndRemovesItself() {
		Clock();
		GameObject go = Make("Looper");
		Animation animation = go.AddComponent<Animation>();
		AnimationClip clip = Clip("idle");
		Add<LoopAnimationFromMeasure>(go, "animator", animation, "clip", clip, "measure", 1);
		Wake(go);
		Run(4, 0.5f);
		// At 2 s the measure is exactly 1 and no clip has been assigned yet. It is assigned on the
		// next frame, after the measure has passed 1.
		Assert.Null(animation.clip);
		Run(1, 0.5f);
		Assert.Same(clip, animation.clip);
		Assert.Equal(WrapMode.Loop, animation.wrapMode);
		Assert.NotNull(animation.playing);
		Assert.Null(go.GetComponent<LoopAnimationFromMeasure>());
	}

	[Fact]
	public void EnddemoQuitsAfterMeasure162OrOnEscape() {
		Clock();
		Wake(Make("End")).AddComponent<enddemo>();
		// 324 s is measure 162. Step's result turns false on the frame after that, and straight
		// away on Escape.
		Assert.True(Host.Step(324));
		Assert.False(Host.Step(0.1f));
		Host.Reset();
		Clock();
		Wake(Make("End")).AddComponent<enddemo>();
		Host.Press(KeyCode.Escape);
		Assert.False(Host.Step(0.1f));
	}
}
