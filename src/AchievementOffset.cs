/*
 * Each frame, offsets this object's texture and tints its first child, hiding that child once the
 * ThisAchievement preference reads Complete.
 */
using UnityEngine;

public class AchievementOffset : MonoBehaviour {

	public float OffsetX;
	public float OffsetY;

	public string ThisAchievement;

	Transform AchievementLock;

	Color fadeColor;

	void Start () {
		AchievementLock = this.transform.GetChild (0);
		// Only alpha is set, so the tint stays black at 75% opacity.
		fadeColor.a	= 0.75f;
	}

	void Update () {

		if (PlayerPrefs.GetString ("" + ThisAchievement) == "Complete")
			AchievementLock.renderer.enabled = false;

		this.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (OffsetX, OffsetY));
		AchievementLock.renderer.material.color = fadeColor;
	}
}
