using UnityEngine;

public class LocalNotifier : MonoBehaviour {
	
	public GameObject ratingButton;
	
	// Notification Messages
	const string weekNotification = "Humanities hope is slowly fading.. If there is anyone out there? You are the resistance!";
	const string monthNotification = "We ... need ... you ... to ... save ... us!";
	
	const int timesBeforeShowingRatingButton = 10;
	// Use this for initialization
	void Start () {
		
		// Count how many times the game has been opened.
		int numTimesOpened = PlayerPrefs.GetInt("timesOpened");
		// The count read before incrementing is used below, so the first launch sees 0.
		PlayerPrefs.SetInt("timesOpened", numTimesOpened+1);
		PlayerPrefs.Save();
		
		// Stored as 1 once rated; any other value, including a missing key (0), means not yet
		// rated.
		bool ratedGame = PlayerPrefs.GetInt("ratedGame") == 1;
		
		// If the game has been opened a few times, activate the rating button
		if(numTimesOpened > timesBeforeShowingRatingButton && !ratedGame)
			ratingButton.SetActiveRecursively(true);
		
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
