/*
 * Face capture page. Its ready button cuts a fixed region out of the camera picture shown on
 * feedbackObject, gives it to the face of the gender stored for the requested mode, flashes, and
 * asks the menu root to go back. The photo lives only in memory until GameProfile saves it as a
 * PNG. A flag limits this to one capture each time the panel is enabled.
 */
using UnityEngine;
using Core;

public class MSFaceCapturePanel : BasePanel
{
	#region Public Variables
	public GameObject feedbackObject;
	#endregion

	#region Private Variables
	private Texture2D latestSnapshot;
	private bool updateSnapshot;

	/// <summary>
	/// Cast region as fractions of the picture's width and height, measured from the texture's
	/// lower-left corner, as GetPixels expects.
	/// </summary>
	private const float castPosX = 0.004f;
	private const float castPosY = 0.085f;
	private const float castWidth = 0.62f;
	private const float castHeight = 0.905f;

	private const float castPosX2 = 0.004f;
	private const float castPosY2 = 0.055f;
	private const float castWidth2 = 0.609f;
	private const float castHeight2 = 0.905f;
	#endregion

	#region Getters and Setters
	private string GetRequestedGameMode()
	{
		return Singleton<GameServices>.Instance.SceneService.m_requestedGameMode;
	}
	#endregion

	#region Function
	#endregion

	#region Monobehaviors
	// Use this for initialization
	protected override void Start()
	{
		// Base call
		base.Start();
	}
	#endregion
	
	#region Public Callbacks
	public void OnReadyButtonPressed ()
	{
		// updateSnapshot is cleared only in OnEnable, so repeated presses during one showing
		// capture just once.
		if(!updateSnapshot)
		{
			updateSnapshot = true;
			// The snapshot is taken and stored before going back, so the customization page, on
			// re-enable, finds HasPhoto set.
			TakeSnapshot();
			SetSnapshotForCurrentProfile();
	     	CameraFlash.Flash();
			MenuRootInstance.SendMessage ("GoBack");
		}

	}
	#endregion
	
	#region Internal Callbacks
	void Update()
	{
	}
	#endregion

	#region Overrides
	// When a menu is enabled
	protected override void OnEnable()
	{
		// Base call
		base.OnEnable();

		// Still need to take snapshot
		updateSnapshot = false;
	}
	#endregion

	#region Delegate Callbacks
	void OnDisable()
	{
    }

    private void TakeSnapshot()
    {
        // The cast region is given in fractions of the camera picture shown by the feedback object.
        Texture2D picture = (Texture2D)feedbackObject.GetComponent<UITexture>().mainTexture;
        latestSnapshot = null;
        if (!picture)
            return;
        // For a 640x480 picture: x = 2, y = 40 (from 40.8), width = 396 (from 396.8), height = 434
        // (from 434.4), so the region ends at 398 and 474, inside the picture.
        int x = (int)(castPosX * picture.width);
        int y = (int)(castPosY * picture.height);
        int width = (int)(castWidth * picture.width);
        int height = (int)(castHeight * picture.height);

        latestSnapshot = new Texture2D(width, height);
        latestSnapshot.SetPixels(picture.GetPixels(x, y, width, height));
        // Apply uploads the copied pixels to the texture.
        latestSnapshot.Apply();
    }


    private void SetSnapshotForCurrentProfile()
    {
        // A disabled panel leaves the profile unchanged even if a snapshot was taken.
        if (enabled == false)
    		return;

        // Unity's object truthiness: a destroyed texture also counts as absent.
        if (latestSnapshot)
        {
            var profileHistory = Singleton<GameServices>.Instance.profileService.GetGameProfile ();

            // The gender comes from the profile, which the customization page stored before
            // opening this page.
            if (profileHistory.ModeProfiles[GetRequestedGameMode()].Gender == EGender.Male)
            {
                profileHistory.ModeProfiles[GetRequestedGameMode()].MaleFace.SetFaceImage(latestSnapshot);
            }
            else
            {
                profileHistory.ModeProfiles[GetRequestedGameMode()].FemaleFace.SetFaceImage(latestSnapshot);
           }
        }
    }


    #endregion
}
