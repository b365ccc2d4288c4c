/// <summary>
/// Ad placements, display results, and an ad service interface that caches, checks and shows ads
/// per placement.
/// </summary>
public enum AdPlacement
{
	Default,
	Startup,
	Preroll,
	CoinGuy
}

public enum AdDisplayResult
{
	Fail,
	NormalShown,
	IncentivizedShown
}

public interface IAdService
{
	string getName();
	void init();
	bool hasAdReady(AdPlacement _placement);
	void cacheAd(AdPlacement _placement);
	void showAd(AdPlacement _placement);
}
