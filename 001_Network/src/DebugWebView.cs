/*
 * Debug screen that loads URLs into one shared native web view. Awake writes a local test page to
 * the temporary cache once per run, guarded by a static flag. The webView property creates the
 * WebViewObject on first use. LoadUrl and LoadUrlFromTextField both go through loadUrl, which
 * turns a path without a scheme into a file URL under the temporary cache, where the test page
 * lives.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// WebViewサンプル
/// </summary>
public class DebugWebView : MonoBehaviour {

	private static string LOCAL_CONTENT_PATH;
	private static string LOCAL_CONTENT;

	public string       Url;
	public InputField   UrlField;
	private static bool s_isInitialized;

	private static WebViewObject s_webView;

	private static bool TRANSPARENT = false;

	/// <summary>
	/// 初期化
	/// </summary>
	/// <remarks>
	/// AndroidではExternalResourceを使うため、
	/// アプリ起動ごとに遅延初期化しています。
	/// </remarks>
	private static WebViewObject webView {
		// The static reference compares equal to null once Unity destroys its GameObject, so the
		// view is rebuilt on next use. Margins are 5 pixels except the bottom, which is one fifth
		// of the screen height: 384 on a 1920-pixel-high screen.
		get {
			if (s_webView == null) {
				var container = new GameObject("WebViewObject");
				s_webView = container.AddComponent<WebViewObject>();
				s_webView.Init(
					cb: (msg) => {
						Debug.LogFormat("CallFromJS[{0}]", msg);
					},
					transparent: true);

				s_webView.SetMargins(5, 5, 5, Screen.height / 5);
				s_webView.SetVisibility(true);
			}
			return s_webView;
		}
	}

	/// <summary>
	/// WebView目視確認用のダミーコンテンツ作成（Android端末向け）
	/// </summary>
	static void prepareLocalContent() {
		var temporaryCachePath = Application.temporaryCachePath;
		var file               = Path.Combine(temporaryCachePath, "bellevo-webview-test.html");

		Debug.Log("local content path = " + file);

		// Overwrites the file on each call; Awake's static flag limits this to once per run.
		File.WriteAllText(file, @"
<html>
  <meta http-equiv=""Content-Type"" content=""text/html; charset=utf-8"" />
  <body>
    <ul>
      <li><a href=""https://webview.news.example/news_view/campaign/?region_id=1&language_id=1&client_type=2"">[https] spro本番</a></li>
      <li><a href=""https://debug04-webview.dev.example/news_view/campaign/?region_id=1&language_id=1&client_type=2"">[https] debug04</a></li>
      <li><a href=""https://www.google.com/"">[https] Google</a></li>
      <li><a href=""http://www.unicode.org/"">[http] unicode.org</a></li>
      <li><a href=""http://www.publisher.example/service/barcode-footballer/"">[http] BFB1</a></li>
      <li><a href=""http://www.whoishostingthis.com/tools/user-agent/"">[http] WhoIsHostingThis?</a></li>
      <li><a href=""http://webview.news.example/news_view/campaign/?region_id=1&language_id=1&client_type=2"">[http] spro本番</a></li>
      <li><a href=""http://debug04-webview.dev.example/news_view/campaign/?region_id=1&language_id=1&client_type=2"">[http] debug04</a></li>
      <li><a href=""http://www.google.com/"">[http] Google</a></li>
    </ul>
  </body>
</html>
");
	}

	/// <summary>
	/// 初期処理
	/// </summary>
	public void Awake() {

		if (!s_isInitialized) {
			s_isInitialized = true;

			prepareLocalContent();
		}
	}

	/// <summary>
	/// URLテキストフィールドのURLを読み込む
	/// </summary>
	public void LoadUrlFromTextField() {

		loadUrl(UrlField.text);
	}

	/// <summary>
	/// URLを読み込む
	/// </summary>
	public void LoadUrl() {

		UrlField.text = Url;
		loadUrl(Url);
	}

	/// <summary>
	/// URLを読み込む
	/// </summary>
	private void loadUrl(string url) {

		// スキームを含まないURLは一時キャッシュパスのファイルとして読み込む
		// Unityの静的パスは製品版や端末ごとで異なるため
		if (!url.Contains("://")) {
			url = "file://" + Path.Combine(Application.temporaryCachePath, url);
			url = url.Replace(" ", "%20");
		}

		Debug.Log("loadURL: " + url);

		webView.LoadURL(url);
	}

}
