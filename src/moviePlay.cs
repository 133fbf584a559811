using UnityEngine;

public class moviePlay : MonoBehaviour {

	public MovieTexture movieShoutout1;

	// Use this for initialization
	void Start () {
		// Only assigns the texture; this script never starts the movie.
		renderer.material.mainTexture = movieShoutout1;
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
