using UnityEngine;

/*
 * TimedAnimation
 * 
 * Describes an animation clip with it's duration / timings 
 */

[System.Serializable]
public class TimedAnimation {
	[SerializeField]
	private AnimationClip animation;	//animationclip
	[SerializeField]
	private float startTime;			//timestamp when the animation should be active and at which time the animation should start to play
	[SerializeField]
	private float endTime;				//timestamp when the animation should end 

	/// <summary>
	/// The third argument is a duration, so start 4 with duration 2 ends at 6. AnimatedObject
	/// compares these against RealTime.measure.
	/// </summary>
	public TimedAnimation(AnimationClip inAnimation, float start = 0, float duration = 1){
		animation = inAnimation;
		startTime = start;
		endTime = start + duration;
	}

	public AnimationClip GetAnimation(){
		return animation;
	}

	public float GetStartTime(){
		return startTime;
	}

	public float GetEndTime(){
		return endTime;
	}

}
