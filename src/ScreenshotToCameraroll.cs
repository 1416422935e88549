/*
 * Takes a screenshot with Application.CaptureScreenshot and stores, under "shareImagePath", a path
 * in the app's external files folder where the image is expected.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class ScreenshotToCameraroll{
	
	[DllImport("__Internal", EntryPoint = "_SaveScreenshot")]
	private static extern void _SaveScreenshot(string filePath);
	
	public static void CaptureScreenshot(string filename){

	  Application.CaptureScreenshot (filename);
	  
	  // Only the filename is added, so the stored path is relative and has no leading slash.
	  PlayerPrefs.SetString ("shareImagePath", "sdcard/Android/data/com.meltera.dualsurvivor/files/" + filename);
	}

}
