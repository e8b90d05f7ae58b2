/*
 * Shows an in-game web panel inside a framed sprite area. Awake hides the frame and adds an
 * install checker and a web view. If EnableDisplay allows the panel, SetUniWebViewMargin fits the
 * web view to the sprite's on-screen collider and loads the page. Display and Close only act once
 * that load has started without error, and ViewStat keeps the frame and web-view visibility in
 * step.
 */
using UnityEngine;

using ActPackageAPI;
public class OsusumePack : MonoBehaviour
{
	[SerializeField]
	GameObject frame;
	[SerializeField]
	UIBasicSprite sprite;
	private bool view_stat;
	private bool autoshow;
	[SerializeField]
	private int rate;
	[SerializeField]
	private string installed;

	InstallCheckPlugin ic;
	WebViewObject webviewobj;
	UniWebView uniwebview;

	private string errmessage;
	private Collider2D spritecoll2d;
	public bool ViewStat
	{
		get 
		{ 
			return frame.activeSelf;
		}
		set
		{
			frame.SetActive(value);
			if(webviewobj != null)
			{
				webviewobj.SetVisibility(value);
			}
		}
	}
	public delegate void UniWebComplete(bool success);
	public UniWebComplete OnUniWebComplete;
	void Awake()
	{
		errmessage = string.Empty;
		if(frame.activeSelf)
		{
			frame.SetActive(false);
		}

		ic = gameObject.AddComponent<InstallCheckPlugin>();
		spritecoll2d = sprite.GetComponent<Collider2D>();

		if(webviewobj == null)
		{
			webviewobj = gameObject.AddComponent<WebViewObject>();
			webviewobj.Init(
				(msg) => {
					Debug.Log(string.Format("CallFromJS[{0}]", msg));
				},
				false,
				string.Empty,
				null,
				null,
				true
			);
		}


	}

	void Start ()
	{
	}
	public bool EnableDisplay()
	{
		// Integer Random.Range excludes its upper bound, so it yields 1 to 9; with rate 5, only
		// rolls 1 to 4 pass, a 4 in 9 chance.
		if(AdUtility.IsAd && !ic.isInstalled(installed) && Random.Range(1, 10) < rate )
		{
			SetUniWebViewMargin();
			Debug.Log("ActAd: Display OK");
			return true;
		}
		else
		{
			Debug.Log("ActAd: dont Displayed");
			// The collider ends up disabled on both paths; on the display path SetUniWebViewMargin
			// disables it after reading its bounds.
			spritecoll2d.enabled = false;
			return false;
		}
	}
	bool isinit;
	public void Display()
	{
		if(!isinit) return;
		Debug.Log("ActPackage--->Display start!!!!!!!");
		ViewStat = true;
	}
	public void Close()
	{
		if(!isinit) return;
		Debug.Log("ActPackage--->Close start!!!!!!!");
		ViewStat = false;
	}

	UniWebViewEdgeInsets insets;
	void SetUniWebViewMargin()
	{
		Vector3 lmin = UICamera.mainCamera.WorldToScreenPoint(spritecoll2d.bounds.min);
		Vector3 lmax = UICamera.mainCamera.WorldToScreenPoint(spritecoll2d.bounds.max);

		// Each margin is the distance from a screen edge to the collider's screen rectangle, so
		// the web view covers just that rectangle.
		int left = (int)lmin.x;
		int bottom = (int)lmin.y;
		int right = Screen.width - (int)lmax.x;
		int top = Screen.height - (int)lmax.y;

		spritecoll2d.enabled = false;

		webviewobj.SetMargins(left, top, right, bottom);

		try{
			webviewobj.LoadURLWithData(GetAccessURL());
			isinit = true;
		}
		catch(System.Exception)
		{
			isinit = false;
		}
	}

	private string GetAccessURL()
	{
		string actno = "10229"; //本番アクトNo
		string url = 
		PublicMethod.StringBuild(
			ServerExamination.BaseURL,"osusume/osusumepack.php","?fid=",
			actno,"&os=","android",
			"&version=","100","&unique_id=",
			Crypt.Decrypt(PlayerPrefs.GetString("クッキー")));
		
		Debug.Log("ActWebViewURL------>URL：" + url);
		return url;
	}

	public void LoadUniWebView()
	{
		ViewStat = true;
	}
	public void Reload()
	{
	}
}
