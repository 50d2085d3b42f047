/*
 * Shows the RevMob ads of the wrap-up screen: the full-screen ad after game over or a win, and the
 * banner made ready beforehand to show during the score tally. What the ad did comes back to the
 * RevMob object's listener (CameraScript).
 */
public static class RevMobHelper {
	public static void ShowFullScreenAdv(RevMob revmob) {
		revmob.ShowFullscreen();
	}

	public static RevMobBanner CreateBannerAd(RevMob revmob) {
		return revmob.CreateBanner();
	}
}
