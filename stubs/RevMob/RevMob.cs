/*
 * Stand-in for the RevMob ads plugin, which is not rebuilt: there is no ad network here, so a
 * full-screen ad is never received and the RevMob object reports AdDidFail to its listener at
 * once, and a banner's Show displays nothing.
 */

public interface IRevMobListener {
	void AdDidReceive(string revMobAdType);
	void AdDidFail(string revMobAdType);
	void AdDisplayed(string revMobAdType);
	void UserClickedInTheAd(string revMobAdType);
	void UserClosedTheAd(string revMobAdType);
	void InstallDidReceive(string revMobAdType);
	void InstallDidFail(string revMobAdType);
}

public class RevMob {
	private IRevMobListener listener;

	public RevMob(IRevMobListener listener) {
		this.listener = listener;
	}

	public void ShowFullscreen() {
		listener.AdDidFail("Fullscreen");
	}

	public RevMobBanner CreateBanner() {
		return new RevMobBanner();
	}
}

public class RevMobBanner {
	public void Show() {
	}
}
