/*
 * Shows the disclaimer one page at a time. A countdown moves DisclaimerPagesPanel to the next page
 * every DelayBeforeNextPage seconds, and the Back button appears only when there is a previous
 * page. Stepping past the last page calls EntryPoint.OnNotifyNextBootScene.
 */
using UnityEngine;

public class DisclaimerHUDPanel : MonoBehaviour
{
	public GameObject BackButton;
	public GameObject NextButton;
	public DisclaimerPagesPanel PagesPanel;
	public float DelayBeforeNextPage = 5.0f;
	/// <summary>
	/// A value of zero or below stops the countdown. OnEnable, OnCameraReady and each page turn
	/// restart it.
	/// </summary>
	float timer = -1;
	
	void OnEnable()
	{
		UpdateDisplay();
		timer = DelayBeforeNextPage;
	}
	
	void OnCameraReady()
	{
		timer = DelayBeforeNextPage;
	}
	
	void OnDisable()
	{
		
	}
	
	void UpdateDisplay()
	{
		if(PagesPanel == null)	return;
		
		if(NextButton)	NextButton.SetActive(true);
		
		if(BackButton)
			BackButton.SetActive(PagesPanel.PreviousPageAvailable);
	}
	
	protected void GoBack()
	{
		if(PagesPanel)	{
			PagesPanel.GoToPreviousPage();
			UpdateDisplay();
		}
	}
	
	protected void GoNext()
	{
		if(PagesPanel)	{
			if(PagesPanel.NextPageAvailable)	{
				timer = DelayBeforeNextPage;
				PagesPanel.GoToNextPage();
				UpdateDisplay();
			} else {
				// On the last page, the boot object's EntryPoint moves on to the next boot scene.
				((EntryPoint)FindObjectOfType(typeof(EntryPoint))).OnNotifyNextBootScene();
			}
		}
	}
	
	void Update()
	{
		if(timer>0)	{
			timer-=Time.deltaTime;
			// On the last page, GoNext does not reset the timer, so the countdown notifies
			// EntryPoint only once.
			if(timer <= 0) GoNext();
		}

		// On Android, the back key skips to the next page.
		if (Application.platform == RuntimePlatform.Android )
		{
			if (Input.GetKeyDown (KeyCode.Escape))
			{
				GoNext();
			}
		}
	}
}
