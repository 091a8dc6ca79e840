// Stand-in for the Google Universal Analytics plugin's Analytics holder: Analytics.gua, the tracker the
// game sends its hits through.
public static class Analytics
{
	public static GoogleUniversalAnalytics gua = new GoogleUniversalAnalytics();
}
