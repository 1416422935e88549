/*
 * Fades this renderer's material alpha by fadeSpeed each frame: up to 0.9 (1 on level26) while
 * static Faded is false, and down toward 0 while it is true. Start sets Faded true and the alpha
 * to 0.
 */
using UnityEngine;

public class EndscreenFade : MonoBehaviour
{
	private Color fadeColor;
	public static float fadeSpeed = 0.005F;
	public static bool Faded;

	void Start()
	{
		Faded = true;
		fadeColor = renderer.material.color;
		fadeColor.a = 0.0F;
	}

	void Update()
	{
		if(Faded == false)
		{
			if(fadeColor.a < 0.9f || (PlayerPrefs.GetString("currentLevel") == "level26" && fadeColor.a < 1))
			{
				fadeColor.a = fadeColor.a + fadeSpeed;
			}
		}
		if(Faded == true && fadeColor.a > 0)
		{
			fadeColor.a = fadeColor.a - fadeSpeed;
		}
		renderer.material.color = fadeColor;
	}
}
