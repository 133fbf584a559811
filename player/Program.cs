// The start: does the engine's part and no more. Builds one scene of the project's components, runs
// the frame loop at 60 frames a second until the demo quits, and prints each scene switch.
using System;
using UnityEngine;

static class Program {
	internal static void Main() {
		GameObject clock = new GameObject("Clock");
		clock.AddComponent<AudioSource>();
		clock.AddComponent<RealTime>();

		// Objects are built inactive and woken once their serialized fields are filled, as a scene loads.
		GameObject cone = new GameObject("Cone");
		cone.SetActive(false);
		MeshFilter coneMesh = cone.AddComponent<MeshFilter>();
		Host.Set(cone.AddComponent<ConeGeometry>(), "divisions", 12, "heightDivisions", 4);
		cone.SetActive(true);

		GameObject copies = new GameObject("Copies");
		copies.SetActive(false);
		copies.AddComponent<MeshFilter>();
		Host.Set(copies.AddComponent<CumulativeCopier>(), "alternateInput", coneMesh, "count", 8, "translate", new Vector3(0, 0, 2), "rotate", new Vector3(0, 45, 0));

		GameObject scheduler = new GameObject("Scheduler");
		scheduler.SetActive(false);
		Host.Set(scheduler.AddComponent<SceneScheduler>(),
			"onTriggerOptimization", "OverlappingScenes",
			"scene_lists", new[] { SceneList(cone), SceneList(copies) },
			"triggers", new[] { Trigger(32, 0, false), Trigger(32, 1, true), Trigger(96, 1, false), Trigger(96, 0, true), Trigger(128, 0, false), Trigger(128, 1, true) });
		scheduler.SetActive(true);

		new GameObject("End").AddComponent<enddemo>();

		GameObject[] scenes = { cone, copies };
		bool[] active = { true, false };
		while (Host.Step(1f / 60)) {
			for (int i = 0; i < scenes.Length; i++) {
				if (scenes[i].activeSelf == active[i]) continue;
				active[i] = scenes[i].activeSelf;
				Console.WriteLine(active[i]
					? string.Format("measure {0:F2}: {1} on, {2} vertices", RealTime.measure, scenes[i].name, scenes[i].GetComponent<MeshFilter>().sharedMesh.vertexCount)
					: string.Format("measure {0:F2}: {1} off", RealTime.measure, scenes[i].name));
			}
		}
		Console.WriteLine("measure {0:F2}: the demo has quit", RealTime.measure);
	}

	static object SceneList(GameObject root) {
		return Host.New(typeof(SceneScheduler), "SceneList", "objects", new[] { root });
	}

	static object Trigger(float measure, int sceneId, bool enable) {
		return Host.New(typeof(SceneScheduler), "Trigger", "time_in_measures", true, "time", measure, "sceneId", sceneId, "enable", enable);
	}
}
