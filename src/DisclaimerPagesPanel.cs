/*
 * Keeps exactly one entry of DisclaimerPages active, along with a progress label and sprites. It
 * offers forward and back stepping that stays within the array bounds. Enabling the object returns
 * it to the first page.
 */
using UnityEngine;

public class DisclaimerPagesPanel : MonoBehaviour
{
	public GameObject[] DisclaimerPages;
	public UILabel		progressLabel;
	public UISprite[]	spritesProgress;
	int currentlySelectedPage = 0;
	/// <summary>
	/// The setter does nothing. The index changes only through OnEnable, GoToNextPage and
	/// GoToPreviousPage.
	/// </summary>
	public int CurrentlySelectedPage
	{
		get
		{
			return currentlySelectedPage;
		}
		
		private set
		{

		}
	}

	public bool NextPageAvailable
	{
		get
		{
			return currentlySelectedPage < DisclaimerPages.Length - 1;
		}
	}
	
	public bool PreviousPageAvailable
	{
		get
		{
			return currentlySelectedPage > 0;
		}
	}
	
	private void OnEnable()
	{
		currentlySelectedPage = 0;
		DisplayPage(currentlySelectedPage);
	}
	
	private void DisplayPage(int Index)
	{
		for(int i = 0; i < DisclaimerPages.Length; i++)
		{
			DisclaimerPages[i].SetActive(i == Index);
		}

		// Every progress sprite is reset to bouton-ON. Only the sprite at the current index, if
		// one exists, is set to bouton-OFF.
		for(int i = 0; i < spritesProgress.Length; i++)
		{
			spritesProgress[i].spriteName="bouton-ON";
		}
		if(Index<spritesProgress.Length)
		{
			spritesProgress[Index].spriteName="bouton-OFF";
		}

		if(progressLabel!=null)
		{
			// Shows a one-based position. For example, index 2 with 5 pages gives "3/5".
			progressLabel.text = "" + (Index+1) + "/" + DisclaimerPages.Length;
		}
	}

	
	public void GoToNextPage()
	{
		if(currentlySelectedPage < DisclaimerPages.Length - 1)	{
			currentlySelectedPage++;
			DisplayPage(currentlySelectedPage);
		}
	}
	
	public void GoToPreviousPage()
	{
		if(currentlySelectedPage > 0)	{
			currentlySelectedPage--;
			DisplayPage(currentlySelectedPage);
		}
	}
}
