using UnityEngine;
using System.Collections.Generic;

/**
 * Sequence and Sequence overseer
 * 
 * The sequence script has an ordered list of animated objects
 * The SequenceOverseer is responsible for managing them and giving them pointer free access to every file
 * 
 * Each scene has an sequence attached and an sequence will take over control on load if there is no currently handling sequence
 */

[ExecuteInEditMode]		//dev plays animation, since animating is a pain in the ass while the animation is played, I'll animate it by let unity animate, this does mean the project must be retargeted
public class Sequence : MonoBehaviour {
	[SerializeField]
	private List<AnimatedObject> shot;		//all animated objects

	/// <summary>
	/// Clears the static registry so objects from the previous level stop being driven. The engine
	/// has already called OnEnable, so this Sequence registers again.
	/// </summary>
	void OnLevelWasLoaded(){				//force overseer to die
		SequenceOverseer.Clear();
		if (enabled) OnEnable();
	}

	void OnEnable(){						//handshake with overseer
		// The first enabled Sequence drives. Another takes over only once the driver is gone or
		// disabled.
		if (SequenceOverseer.slave == null || !SequenceOverseer.slave.enabled){
			SequenceOverseer.slave = this;	
		}
		// Every Sequence registers, even when not driving, so all shots run through the one
		// driver.
		foreach (AnimatedObject daddy in shot) {		//register animated objects with the overseer
			SequenceOverseer.RegisterObject(daddy);
		}
	}

	void Update () {
		// Only the driver steps the registry, so each object is updated once per frame however
		// many Sequences exist.
		if (SequenceOverseer.slave == this) {		//overseer can manually manage objects because of the pointer access
			SequenceOverseer.Update ();
		}
	}
}

public static class SequenceOverseer{
	public static Sequence slave;							//controls the overall scene
	private static List<AnimatedObject> scene = new List<AnimatedObject>();		//object pointers, use for stuff like adding context sensitive changes to the object at runtime with https://en.m.wikipedia.org/wiki/Observer_pattern

	public static void Clear(){								//overboard 
		slave = null;
		scene.Clear();
	}

	public static void RegisterObject(AnimatedObject inData){
		// Objects are matched by GameObject. A GameObject from several Sequences gets one merged,
		// start-sorted timeline.
		for (int i = 0; i < scene.Count; i++) {				//if the object is already known, append the new animations
			if(inData.GetObject() == scene[i].GetObject()){
				scene[i].AddAnimations(inData.GetAnimations());
				return;
			}
		}
		// The registry keeps its own AnimatedObject, so the serialized one in Sequence is never
		// updated directly.
		scene.Add (new AnimatedObject (inData.GetObject ()));
		scene [scene.Count - 1].AddAnimations (inData.GetAnimations());
	}

	public static void Update () {
		foreach (AnimatedObject animator in scene) {		//this goes brutforce, it will piss each frames
			animator.Update();
		}
	}
}
