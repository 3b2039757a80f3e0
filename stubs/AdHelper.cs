// Stand-in for the ad service: shows no ad and calls back at once.
using System;

public static class AdHelper
{
	public static void ShowAd(Action callback)
	{
		callback();
	}
}
