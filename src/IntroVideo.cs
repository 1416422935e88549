using UnityEngine;

public class IntroVideo : MonoBehaviour {
	
	
	// Use this for initialization
	void Start () {
		// Sign-in starts before the movie begins, so a sign-in prompt can appear alongside it.
		GPGSUnityPlugin.StartPlay(true);
		Leaderboard.Authenticate ();
		if (!GPGSUnityPlugin.IsSignedIn()) {
			GPGSUnityPlugin.BeginUserInitiatedSignIn();
		}
		// The menu loads on the next line, after this call.
		Handheld.PlayFullScreenMovie("Intro.m4v", Color.black, FullScreenMovieControlMode.Hidden);
		LoadNextScene();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void LoadNextScene(){
		
		Application.LoadLevel("menu");
		
	}
}
