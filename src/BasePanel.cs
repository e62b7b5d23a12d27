using System.Collections;
using UnityEngine;
using Core;

/// <summary>
/// A page of the menu. It registers with the scene's MenuRoot (the object named "MenuRoot"), fades
/// in when shown and out when left, and reports both ends of the fade to MenuRoot.
/// </summary>
public class BasePanel : MonoBehaviour
{
	public bool CanGoBack = true;
	public bool StaysInStack = true;
	public bool NeedBackButton = true;
	public string TitleLocKey = string.Empty;
	public string BackButtonLocKey = "MENU_BACK";

	protected MenuRoot MenuRootInstance;

	private UITweener AppearTweener;
	private bool Disappearing;

	protected virtual void Awake()
	{
		TweenAlpha alpha = gameObject.AddComponent<TweenAlpha>();
		alpha.from = 0.0f;
		alpha.duration = Singleton<GameSettings>.Instance.FadeDuration * 0.8f;
		alpha.onFinished.Add(new EventDelegate(AppearTweenFinished));
		AppearTweener = alpha;

		GameObject MenuRootObject = GameObject.Find("MenuRoot");
		if (MenuRootObject != null)
		{
			MenuRootInstance = MenuRootObject.GetComponent<MenuRoot>();
			MenuRootInstance.AddMenuPageObject(gameObject);
		}
	}

	protected virtual void Start()
	{
	}

	protected virtual void OnEnable()
	{
		Disappearing = false;
		AppearTweener.Play(true);
	}

	/// <summary>
	/// Asks MenuRoot for the page as soon as it can navigate, then fades this page out.
	/// </summary>
	public void GoToNextPage(string MenuName)
	{
		if (MenuRootInstance != null)
		{
			StartCoroutine(GoToNextPageWhenIdle(MenuName));
		}
	}

	/// <summary>
	/// Called by MenuRoot when this page refuses to go back; the page stays as it is.
	/// </summary>
	internal void ClickedBack()
	{
	}

	private IEnumerator GoToNextPageWhenIdle(string MenuName)
	{
		while (!MenuRoot.CanNavigate)
		{
			yield return null;
		}
		MenuRootInstance.GoToNextPage(MenuName);
		Disappear();
	}

	/// <summary>
	/// Sent by MenuRoot when it goes back from this page.
	/// </summary>
	private void GoBack()
	{
		Disappear();
	}

	private void Disappear()
	{
		Disappearing = true;
		AppearTweener.Play(false);
	}

	private void AppearTweenFinished()
	{
		if (MenuRootInstance == null)
		{
			return;
		}
		if (Disappearing)
		{
			MenuRootInstance.SendMessage("PageDisappearenceFinished");
		}
		else
		{
			MenuRootInstance.TransitionFinished();
		}
	}
}
