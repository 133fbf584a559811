using UnityEngine;
using System.Collections.Generic;

/*
 * AnimatedObject
 * 
 * Timed animation dependencys and unity animation controller. Able to play animations based on time by simulating frames.
 */

[System.Serializable]
public class AnimatedObject{
	[SerializeField]
	private GameObject animatedObject;					//the object we animate
	[SerializeField]
	private List<TimedAnimation> animations;			//the animations we play
	private AnimationClip prevClip;						//helper attribute prev clip
	private float prevParam;							//helper attribute prev frame

	private Animation animator;							//unity animation stuff

	public AnimatedObject(GameObject target){
		animatedObject = target;
		// An Animation component is needed to sample clips, so one is added if missing.
		if (animatedObject.animation == null) {			//if there is no animator, attach one
			animatedObject.AddComponent<Animation>();
		}
		animator = animatedObject.animation;			//magic ANIMATOR!
		animations = new List<TimedAnimation> ();		//we need animations to play
	}

	public GameObject GetObject(){
		return animatedObject;
	}

	public TimedAnimation[] GetAnimations(){
		return animations.ToArray();
	}

	/**
	 * AddAnimation,AddAnimations
	 * 
	 * The animations are sorted by the start times, so we do not need ascending order!
	 */
	public void AddAnimation(TimedAnimation newAnimation){
		// Contains compares references, so re-adding the same instance is ignored, but an equal
		// copy is added.
		if (animations.Contains (newAnimation)) {
			return;
		}else{
			bool isAdded = false;
			for(int i = 0;i<animations.Count;i++){				//just find the position we need to insert our element
				// The strict < places a new animation after existing ones with the same start.
				if(newAnimation.GetStartTime() < animations[i].GetStartTime()){
					animations.Insert(i,newAnimation);
					isAdded = true;
					break;
				}																						
			}
			if(!isAdded){
				animations.Add(newAnimation);
			}
		}
	}

	/// <summary>
	/// The third value becomes the duration: end = start + value.
	/// </summary>
	public void AddAnimation(AnimationClip animation, float start = 0, float speed = 1){			//just creates the TimedAnimation instance
		AddAnimation(new TimedAnimation(animation,start,speed));
	}

	public void AddAnimations(TimedAnimation[] inAnimations){										//pipeline
		foreach (TimedAnimation animation in inAnimations) {
			AddAnimation (animation);
		}
	}

	/**
	 * Update()
	 * 
	 * This is where the magic happens.
	 * Animations are played without setting the animation speed (therefore we do not need to get rid of blend shit etc only the time is simulated)
	 */

	public void Update () {
		// Skipping leaves prevClip and prevParam as they were.
		if (!animatedObject || !animatedObject.activeInHierarchy) {			//check if object is active
			return;
		}

		float time_now = RealTime.measure;									//current time

		if (animations.Count == 0) {										//check for emty animation base
			return;
		}

		int animationId = 0;												//next two are just heuristics which animation should be played
		float best_start = animations[0].GetStartTime();
		float best_end = animations[0].GetEndTime();

		// A later animation takes over only once it has started. One already over is skipped only
		// when it also ends before the current pick. With 0-4 and 2-3 at measure 3.5, the first
		// plays at 0.875. Before any start, animation 0 is held at its first frame.
		for (int i = 1; i < animations.Count; i++) {						//determin current animation
			float t_start = animations[i].GetStartTime();
			float t_end = animations[i].GetEndTime();
			if (time_now >= t_start && t_start > best_start) {				//only iterate over animations we actually want
				if (time_now >= t_end && t_end < best_end) {
					continue;
				}
				animationId = i;
				best_start = t_start;
				best_end = t_end;
			}
		}

		if (animationId == -1) {											//if nothing is found terminate 
			return;
		}

		// Fraction of the way through, clamped to 0-1. Start 2, end 6, now 3 gives 0.25.
		float parameter = Mathf.Clamp01 ((time_now - best_start) / (best_end - best_start));
		AnimationClip clip = animations [animationId].GetAnimation ();		//get the animation that should be played
		if (animatedObject != null && animatedObject.animation == null) {	//in case we get an op break this will prevent some bug
			animator = animatedObject.AddComponent<Animation> ();
		}
		if (animator == null) {												//in case we have an op break
			return;
		}
		if (clip != prevClip) {												//check for different animation
			animator.AddClip (clip, clip.name);								//reassign
			animator.clip = clip;
			// Play is followed by speed 0 and a set normalizedTime, so the pose follows the
			// measure clock, not Unity's playback.
			animator.Play ();
		}
		// Skips the write when nothing changed, e.g. while clamped at 1 after the end.
		if (clip != prevClip || parameter != prevParam) {					//apply the stuff if we want something new or did just reassign the animation (see above)
			if (animator == null || clip == null || animator [clip.name] == null) {
				return;
			}
			animator [clip.name].normalizedTime = parameter;
			animator [clip.name].speed = 0;
		}
		prevClip = clip;													//save values for next frame
		prevParam = parameter;
	}
}
