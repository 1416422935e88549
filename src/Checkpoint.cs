/*
 * Handles the player entering a checkpoint. It plays a sound, sets static flags and spawns barrier
 * effects at both balls. It then marks the current level's checkpoint as unlocked and updates the
 * level's orb counts in PlayerPrefs, and finally calls GameplayManager.Checkpoint(true).
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour {
	AudioClip clipNormal = Resources.Load("SoundEffects/Checkpoint_activated") as AudioClip;
	AudioClip clipActivated = Resources.Load("SoundEffects/Checkpoint_activated") as AudioClip;
	
	// Check Point Indicator
	public static bool CheckpointInfo = false;
	public static bool CheckpointInfo2 = false;
	
	void OnTriggerEnter (Collider col) {		
		Debug.Log ("Checkpoint Collision " + col.tag);
		if(col.tag == "Player"){
			CheckpointActivated();
		}
	}

	public void CheckpointActivated () {		
		// The first pass on a level plays the sound and sets CheckpointInfo; later passes do so
		// only when GameplayManager allows the animation.
		if ((PlayerPrefs.GetString ("Checkpoint"+PlayerPrefs.GetString("currentLevel")+"Unlocked") != "True")) {
			audio.clip = clipActivated;
			audio.Play();
			CheckpointInfo = true;
		} else if (GameplayManager.AllowCheckpointAnimation)
		{
			audio.clip = clipNormal;
			audio.Play();
			CheckpointInfo2 = true;
		}
		
		/* if AllowCheckpointAnimation is false, that means this is a
		   checkpoint that has reset player orbs, revert collected orbs
		   to what it was at the previous checkpoint */
		if (!GameplayManager.AllowCheckpointAnimation) 
		{
			// Sets the live orb count back to the highest count saved at a checkpoint.
			PlayerPrefs.SetInt ("new" + PlayerPrefs.GetString ("currentLevel") + "_Orb",
				PlayerPrefs.GetInt("oldCheckPoint" + PlayerPrefs.GetString ("currentLevel") + "_Orb"));
		}
		
		Object wall = Resources.Load ("Particles/CheckpointBarrierEffect");
		if (wall != null && GameplayManager.AllowCheckpointAnimation) {
			GameObject barrier = Instantiate (wall) as GameObject;
			barrier.transform.position = LoadLevel.balls.right.transform.position;
			GameObject barrier2 = Instantiate (wall) as GameObject;
			barrier2.transform.position = LoadLevel.balls.left.transform.position;
		}
		
		PlayerPrefs.SetString ("Checkpoint"+PlayerPrefs.GetString("currentLevel")+"Unlocked", "True");
		
		if(PlayerPrefs.GetString("tempCheckpoint"+PlayerPrefs.GetString ("currentLevel")) == "True"){
			PlayerPrefs.SetString("tempCheckpoint"+PlayerPrefs.GetString ("currentLevel"), "False");
		}
		
		// newCheckPoint records the orbs held at this pass, and oldCheckPoint only ever rises. For
		// example, old 3 and new 5 set old to 5, while new 2 leaves it at 3.
		PlayerPrefs.SetInt("newCheckPoint" + PlayerPrefs.GetString ("currentLevel") + "_Orb", 
			PlayerPrefs.GetInt("new" + PlayerPrefs.GetString ("currentLevel") + "_Orb"));

		if (PlayerPrefs.GetInt("oldCheckPoint" + PlayerPrefs.GetString ("currentLevel") + "_Orb") <
			PlayerPrefs.GetInt("newCheckPoint" + PlayerPrefs.GetString ("currentLevel") + "_Orb")) {
			PlayerPrefs.SetInt("oldCheckPoint" + PlayerPrefs.GetString ("currentLevel") + "_Orb", 
				PlayerPrefs.GetInt("newCheckPoint" + PlayerPrefs.GetString ("currentLevel") + "_Orb"));
		}
		
		GameplayManager.Checkpoint(true);

	}
}
