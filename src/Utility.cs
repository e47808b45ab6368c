using UnityEngine;
using System;

[Serializable]
public class Utility : MonoBehaviour {
	public static bool isPhone;

	public static bool isTablet;

	public static float xScale = 1;

	public static float yScale = 1;

	private static Utility instance;

	public static void Init()
	{
		if (instance == null)
		{
			instance = new GameObject("Utility").AddComponent<Utility>();
		}
	}

	public static Utility Instance()
	{
		return instance;
	}

	public virtual void PlayVideo()
	{
		VideoAds.Play();
	}

	public static void determineDeviceByDimensions()
	{
		// The GUI layout is made for a 480 x 320 screen. A screen whose long side is less than 1.5 times its short
		// side (4:3) is a tablet.
		xScale = Screen.width / 480f;
		yScale = Screen.height / 320f;
		isTablet = Math.Max(Screen.width, Screen.height) < 1.5f * Math.Min(Screen.width, Screen.height);
		isPhone = !isTablet;
	}

	public static Rect scaledRectAtCenter(float x, float y, float width, float height)
	{
		return new Rect((x - width / 2) * xScale, (y - height / 2) * yScale, width * xScale, height * yScale);
	}

	public static void dprint(string message)
	{
		Debug.Log(message);
	}

	public virtual void Main()
	{
	}

}
