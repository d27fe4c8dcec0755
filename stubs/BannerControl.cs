// Plain stand-in for the banner-ad service: no ad is fetched, it only says when the banner shows.
using System;

public static class BannerControl
{
	public static bool CanShowBannerAd;

	public static void ShowBannerAd()
	{
		if (CanShowBannerAd)
			Console.WriteLine("banner: shown");
	}
}
