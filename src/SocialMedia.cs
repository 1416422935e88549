/*
 * Shares a message and a file on Android by calling the static ShareWithMessage method of a Java
 * SocialMedia class with the message, Unity's current activity and the file path.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class SocialMedia : MonoBehaviour {

	[DllImport ("__Internal", EntryPoint="_ShareWithMessage")]
	static extern void _ShareWithMessage (string message);

	public static void ShareWithMessage (string message, string filePath) {

		AndroidJavaClass sc = new AndroidJavaClass("com.meltera.android.SocialMedia");
		AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");
		sc.CallStatic<string>("ShareWithMessage", message, activity, filePath);

	}
}
