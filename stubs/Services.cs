// Stand-ins for the outside services: Lumos, the analytics service, and VideoAds, the video-ad service that
// Utility.PlayVideo hands on to. Neither sends anything: each prints what it would do.
using System;

public static class Lumos {
	public static void Event(string name, float value)
	{
		Console.WriteLine("analytics event " + name + " " + value);
	}
}

public static class VideoAds {
	// How many videos have been shown.
	public static int shown;

	public static void Play()
	{
		shown++;
		Console.WriteLine("video " + shown + " shown");
	}
}
