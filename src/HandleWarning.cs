using UnityEngine;

public class HandleWarning : MonoBehaviour {
	
	/// <summary>
	/// Nothing in this class reads or assigns this field.
	/// </summary>
	Transform Warning;
	
	// Update is called once per frame
	void Update () {
	}
}
