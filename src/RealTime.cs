using UnityEngine;

/**
 * RealTime
 * 
 * Class to handle time related functions
 * Does keep track of the element timings, has an cross object singleton song. :c
 * getter are static, if the player switches the game state, it will statically stay available.
 */
public class RealTime : MonoBehaviour {
	/// <summary>
	/// Static so any script can read the clock. The last RealTime to run Awake owns the song.
	/// </summary>
	private static AudioSource song;

	private void Awake(){
		song = GetComponent<AudioSource> ();
		if (song != null) {
			// The stored offset is read before being reset to 0 below, so it applies to this start
			// only.
			song.time = PlayerPrefs.GetFloat("AnimationKlamotte_timeOffsetInSeconds" , 0);		//synchronize offset (zero at default)
			song.Play ();
		}
		/**
		 * Asume that we allway use the same settings
		 */
		PlayerPrefs.SetInt ("AnimationKlamotte_beatsPerMeasure", 4);
		PlayerPrefs.SetInt ("AnimationKlamotte_beatsPerMinute", 120);
		PlayerPrefs.SetFloat ("AnimationKlamotte_timeOffsetInSeconds", 0);
	}

	public static int beatsPerMeasure{
		get{
			// The defaults 1 and 60 only apply before Awake has written 4 and 120.
			return PlayerPrefs.GetInt("AnimationKlamotte_beatsPerMeasure", 1);			//beatsPerMeasure
		}
		set{
			PlayerPrefs.SetInt("AnimationKlamotte_beatsPerMeasure", value);
		}
	}

	public static int beatsPerMinute{
		get{
			return PlayerPrefs.GetInt("AnimationKlamotte_beatsPerMinute", 60);			//beatsPerMinute
		}
		set{
			PlayerPrefs.SetInt("AnimationKlamotte_beatsPerMinute", value);
		}
	}

	public static float secondsPerMeasure {
		get{
			// With 4 beats at 120 bpm: 60 * 4 / 120 = 2 seconds per measure.
			return (60 * beatsPerMeasure) / (float)beatsPerMinute;
		}
	}

	/**
	 * getter for the time (based on how long the game is running)
	 */
	public static float time{
		get{
			// While the song plays, its position is the clock. Otherwise the clock is time since
			// startup minus the offset, never below 0.
			if(song != null&&song.isPlaying){
				return song.time;
			}else{
				return Mathf.Max(0,Time.realtimeSinceStartup-PlayerPrefs.GetFloat("AnimationKlamotte_timeOffsetInSeconds" , 0));
			}
		}
	}

	/**
	 * getter for time in measures
	 */
	public static float measure{
		get{
			return (time / secondsPerMeasure);
		}
	}
}
