// Stand-in for the unity-webview plug-in (WebViewObject): there is no web view on this machine.
// It keeps the page address and visibility that the game sets, and shows nothing.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    public string Url { get; private set; }
    public bool Visibility { get; private set; }

    public void Init(Action<string> cb = null, bool transparent = false)
    {
    }

    public void LoadURL(string url)
    {
        Url = url;
        Debug.Log("WebViewObject: LoadURL " + url);
    }

    public void SetMargins(int left, int top, int right, int bottom)
    {
    }

    public void SetVisibility(bool v)
    {
        Visibility = v;
    }

    public bool GetVisibility()
    {
        return Visibility;
    }
}
