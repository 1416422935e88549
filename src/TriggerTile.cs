/*
 * Switches a target tile when a collider enters: entry toggles this tile and spawns an effect.
 * While toggled, each Update looks up the target by triggerKey until found, then toggles it, plays
 * the sound and clears the flag.
 */
using UnityEngine;

public class TriggerTile : InteractiveTile {

	private InteractiveTile triggerTarget;
	public string triggerKey;	

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (interactionToggled) {
			TriggerAction();
		}
	}

	/// <summary>
	/// There is no tag check, so any collider toggles it; a second entry before the target is found
	/// switches it back off.
	/// </summary>
	void OnTriggerEnter(Collider other) {

		ToggleAction ();

		Object clone = Resources.Load ("Particles/SwitchEffect");
		
		if (clone != null) {
			GameObject thisClone = (GameObject)Instantiate (clone);
			thisClone.transform.position = transform.position;
		}

	}



	public new void ToggleAction () {
		interactionToggled = !interactionToggled;
	}

	void TriggerAction() {
		triggerTarget = GameplayManager.GetGameObjectForTriggerKey(triggerKey);
		if (triggerTarget) {
			audio.Play();
			triggerTarget.ToggleAction();
			interactionToggled = false;
		}
	}
}
