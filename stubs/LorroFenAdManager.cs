// Stand-in for the banner, toast and exit-prompt ad SDK (not that SDK): it prints what would show.
using UnityEngine;

public class LorroFenAdManager
{
    public static LorroFenAdManager Instance = new LorroFenAdManager();

    public void ShowToast(string text)
    {
        Debug.Log("LorroFenAdManager: toast " + text);
    }

    public void ShowExit()
    {
        Debug.Log("LorroFenAdManager: exit prompt");
    }

    public void ShowBanner(int position, string placement)
    {
        Debug.Log("LorroFenAdManager: banner " + placement);
    }

    public void HideBanner()
    {
        Debug.Log("LorroFenAdManager: banner hidden");
    }
}
