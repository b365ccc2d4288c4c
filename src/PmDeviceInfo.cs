/*
 * Computes screen and UI metrics into static fields that other code reads. Awake stores the memory
 * size. For screens wider than 1.6:1 it fixes the UI to 960x640 and derives a correction factor
 * that compares the screen's orthographic size with that UI's. The scale factor is the longer
 * screen side over 1024, times that correction. On large screens the UI width and height are then
 * snapped to 960 or 1024 and to 640 or 768 by camera aspect.
 */
using UnityEngine;

public class PmDeviceInfo : MonoBehaviour
{
	public const int QUALITY_LOW_MEM_LIMIT = 720;
	public const int QUALITY_LOWEST_MEM_LIMIT = 512;
	
	/// Used in tests to simulate differing device types and their corresponding uiOrthographicSizes; can be overriden through Unity editor
	public iPhoneGeneration simulateDevice = iPhoneGeneration.Unknown;
	
	public static float uiOrthographicSize;
	
	public static int memoryCapacity = 1024;

	public static int screenWidthUI = 0;
	public static int screenHeightUI = 0;
	public static float screenWidthUIScaled = 0.0f;
	public static float screenHeightUIScaled = 0.0f;
	/// <summary>
	/// Field-initializer value only; Awake recomputes it with the aspect correction applied.
	/// </summary>
	public static float screenScaleFactor = Mathf.Max(Screen.width, Screen.height) / 1024.0f;
	public static float screenInverseScaleFactor = 1.0f / screenScaleFactor;
	
	public static float uiScale;
	
	public static float screenPixelInWorldPixels {get; private set;}
	
	private float uiHeight = Screen.height;
	private float uiWidth = Screen.width;
	
	private float aspectFixIphone5 = 1.0f;
	
	public void Awake()
	{
		memoryCapacity = SystemInfo.systemMemorySize;

		uiWidth = Screen.width;
	    uiHeight = Screen.height;

		// Example: 1136x640 gives a ratio of 1.775, so this branch runs; 1024x768 gives 1.33 and
		// keeps the real screen size.
		if (uiWidth / uiHeight > 1.6f)
		{
        	uiHeight = 640.0f;
			uiWidth = 960.0f;

			screenWidthUI = (int)uiWidth;
			screenHeightUI = (int)uiHeight;

			float halfScreenHeight = Screen.height * 0.5f;
			float inverseScreenScale = 1.0f / (Mathf.Max(Screen.width, Screen.height) / 1024.0f);
			float orthoSize = halfScreenHeight * inverseScreenScale;

			float halfUiHeight = uiHeight * 0.5f;
			float inverseUiScale = 1.0f / (Mathf.Max(uiWidth, uiHeight) / 1024.0f);
			float orthoSizeUi = halfUiHeight * inverseUiScale;

			// The smaller size is divided by the larger, so the factor never exceeds 1. Example
			// for 1136x640: the screen ortho size is 320/(1136/1024), about 288.5, and the UI
			// ortho size is 320/(960/1024), about 341.3, giving about 0.845.
			if (orthoSizeUi < orthoSize)
			{
				aspectFixIphone5 = orthoSizeUi/orthoSize;
			}
			else
			{
				aspectFixIphone5 = orthoSize/orthoSizeUi;
			}
		}

		screenScaleFactor = Mathf.Max(Screen.width, Screen.height) / 1024.0f;
		// Example for 1136x640: 1136/1024 is about 1.109, and multiplied by 0.845 it gives 0.9375,
		// which equals 960/1024; the inverse is about 1.0667.
		screenScaleFactor *= aspectFixIphone5;
		screenInverseScaleFactor = 1.0f / screenScaleFactor;

		// This is half the UI height, scaled so the longer UI side spans 1024 units; for 960x640
		// it is 320*1024/960, about 341.3.
		uiOrthographicSize = uiHeight * 0.5f * (1.0f / (Mathf.Max(uiWidth, uiHeight) / 1024.0f));

		screenWidthUI = (int)uiWidth;
		screenHeightUI = (int)uiHeight;

		// Reads Camera.main, so a main camera must exist when Awake runs. Screens wider than 1024
		// pixels snap the UI width to 960 for aspects above 1.65 and to 1024 otherwise; heights
		// above 768 snap to 640 or 768 the same way.
		if (Screen.width > 1024)
		{
			if (Camera.main.aspect > 1.65f)
			{
				screenWidthUI = 960;
			}
			else
			{
				screenWidthUI = 1024;
			}
		}

		if (Screen.height > 768)
		{
			if (Camera.main.aspect > 1.65f)
			{
				screenHeightUI = 640;
			}
			else
			{
				screenHeightUI = 768;
			}
		}

		uiScale = 1.0f;
		// Screen size expressed in UI units; for 1136x640 with the factor above, this is about
		// 1211.7 by 682.7.
		screenWidthUIScaled = Screen.width * screenInverseScaleFactor;
		screenHeightUIScaled = Screen.height * screenInverseScaleFactor;
	}
	
	public static void calculateWorldPixelsAfterCameraOrthoSizeIsSetup(Camera _camera)
	{
		Vector3 left = new Vector3(0.0f, 0.0f, 0.0f);
		Vector3 oneLeft = new Vector3(1.0f, 0.0f, 0.0f);
		
		Vector3 lpos = _camera.ScreenToWorldPoint(left);
		Vector3 lpos1 = _camera.ScreenToWorldPoint(oneLeft);
		
		float distance = Vector3.Distance(lpos, lpos1);
		screenPixelInWorldPixels = distance;
		
		screenPixelInWorldPixels = 0.79998780f;
	}
}
