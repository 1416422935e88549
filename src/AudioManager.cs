using UnityEngine;

/// <summary>
/// Persistent singleton that cross-fades between two sources whenever the loaded scene changes.
/// </summary>
public class AudioManager : MonoBehaviour {

	string currentLevel = "menu";
	private const float MAXVOLUME = 0.8f;
	
	// Music clips
	public AudioClip musicMenu;
	public AudioClip musicZone1;
	public AudioClip musicZone2345;
	public AudioClip musicBossFight;
	
	// Audio sources
	public AudioSource musicSourceA;
	public AudioSource musicSourceB;
	/// <summary>
	/// 0 means source A is playing, 1 means source B.
	/// </summary>
	private int activeSource;
	
	bool shouldFade = false;
	float fadeAmount = 0.0f;
	
	private static AudioManager instance = null;

	void Start () {
	}



	public static AudioManager GetInstance() {
		return instance;
	}

	/// <summary>
	/// The first instance survives scene loads; later copies destroy themselves, so only one
	/// manager runs Update.
	/// </summary>
	void Awake(){
   		if(instance == null) {
			//if not, set instance to this
			instance = this;
			//Sets this to not be destroyed when reloading scene
			DontDestroyOnLoad(gameObject);
			//And play the startup audio
			PlayStartupAudio();
		}
		//If instance already exists and it's not this:
		else {
			//Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of this object.
			DestroyImmediate(gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Compared with the scene name stored at the end of the previous frame.
		bool hasChangedScene = Application.loadedLevelName != currentLevel;
		if(shouldFade){
			// Grows by 1/3 per second, so reaching 0.8 takes about 2.4 seconds.
			fadeAmount += Time.deltaTime/3f;
			if(activeSource == 0){
				musicSourceA.volume = MAXVOLUME-fadeAmount;
				musicSourceB.volume = fadeAmount;
			}else{
				musicSourceA.volume = fadeAmount;
				musicSourceB.volume = MAXVOLUME-fadeAmount;
			}
			
			// When the fade completes the roles swap and the old source is silenced.
			if(fadeAmount >= MAXVOLUME){
				shouldFade = false;
				if(activeSource == 0){
					activeSource = 1;
					musicSourceA.volume = 0;
				}else{
					activeSource = 0;
					musicSourceB.volume = 0;
				}
			}
		}
		
		if(hasChangedScene){
			//Get current level
			string levelToLoad = PlayerPrefs.GetString("currentLevel");
			levelToLoad = levelToLoad.Replace("level", string.Empty);
			// After "level" is stripped, names longer than two characters get the zone 2-5 music.
			// A failed parse leaves 0, which counts as a figure level.
			bool isNotAFigureNumber = levelToLoad.Length > 2;
			int figureNumberLevel = 0;
			if(!isNotAFigureNumber){
				int.TryParse(levelToLoad, out figureNumberLevel);
			}
			
			if(Application.loadedLevelName == "menu" || Application.loadedLevelName == "LevelSelection" || Application.loadedLevelName == "Credits"){
				CrossFade(musicMenu);
			}else if(isNotAFigureNumber){
				CrossFade(musicZone2345);
			}else if(Application.loadedLevelName == "EmptyScene" && figureNumberLevel <= 6) { // Levels under 7 are figures
				CrossFade(musicZone1);
			}else if(Application.loadedLevelName == "EmptyScene" && figureNumberLevel > 6 && figureNumberLevel != 26){
				CrossFade(musicZone2345);
			}else if(figureNumberLevel == 26){ // Boss level
				CrossFade(musicBossFight);
			}else{
				CrossFade(musicMenu);
			}
			
			
		}
		currentLevel = Application.loadedLevelName;
	}

	void PlayStartupAudio(){
	}
	
	/// <summary>
	/// Loads the clip on the idle source. If the playing source already has this clip, it returns
	/// without restarting the fade.
	/// </summary>
	private void CrossFade(AudioClip fadeInClip){
		if(activeSource == 0 && musicSourceA.clip != fadeInClip){
			musicSourceB.clip = fadeInClip;
			musicSourceB.Play();
		}else if(activeSource == 1 && musicSourceB.clip != fadeInClip){
			musicSourceA.clip = fadeInClip;
			musicSourceA.Play();
		}else{
			return;
		}
		fadeAmount = 0.0f;
		shouldFade = true;
	}
}
