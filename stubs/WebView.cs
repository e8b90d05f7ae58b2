// Stand-in for the web view plug-ins (WebViewObject, UniWebView): no page is rendered; what the view
// is told to do is printed as one line.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    public void Init(Action<string> cb, bool transparent, string ua, Action<string> err, Action<string> ld, bool enableWKWebView)
    {
    }

    public void SetVisibility(bool visible) => Engine.Print("webview " + (visible ? "shown" : "hidden"));

    public void SetMargins(int left, int top, int right, int bottom) =>
        Engine.Print("webview margins " + left + " " + top + " " + right + " " + bottom);

    public void LoadURLWithData(string url) => Engine.Print("webview loads " + url);
}

public class UniWebView : MonoBehaviour
{
}

public class UniWebViewEdgeInsets
{
}
