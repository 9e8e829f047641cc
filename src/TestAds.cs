/*
 * Debug hooks that preload, show or open the test view for replayLevel, end and AdBox ads; each
 * does nothing when AdsManager is absent.
 */
using UnityEngine;

public class TestAds : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    public void LoadAds()
    {
        if (AdsManager.Instance != null)
        {
            // Preload reaches every provider, and AdsYomob also registers its callbacks here, so
            // run this before showing to see its state events.
            AdsManager.Instance.PreloadAd();
        }
    }

    public void ShowAd()
    {
        if (AdsManager.Instance != null)
        {
            AdsManager.Instance.ShowAd(AdsType.replayLevel);
        }
    }

    public void ShowTestAd()
    {
        if (AdsManager.Instance != null)
        {
            // Test views bypass readiness; AdsManager forwards them to the first ready provider,
            // or else to the first one.
            AdsManager.Instance.ShowTestView(AdsType.replayLevel);
        }
    }

    public void ShowAd1()
    {
        if (AdsManager.Instance != null)
        {
            AdsManager.Instance.ShowAd(AdsType.end);
        }
    }

    public void ShowTestAd1()
    {
        if (AdsManager.Instance != null)
        {
            AdsManager.Instance.ShowTestView(AdsType.end);
        }
    }

    public void ShowAd2()
    {
        if (AdsManager.Instance != null)
        {
            AdsManager.Instance.ShowAd(AdsType.AdBox);
        }
    }

    public void ShowTestAd2()
    {
        if (AdsManager.Instance != null)
        {
            AdsManager.Instance.ShowTestView(AdsType.AdBox);
        }
    }
}
