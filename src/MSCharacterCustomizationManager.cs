/*
 * Runs the character customization page for the sport named in m_requestedGameMode. It shows that
 * sport's male and female models, using the photo-face variant where a photo is stored. It
 * restores skin and clothing values from the mode's profile into the models' materials and the
 * gender toggles, and writes slider, gender and photo changes back into the shared GameProfile.
 * Each enable runs SeekMatchingModel, SeekRendererAndFaceTexture, SeekMaterialsIndex and
 * RestoreCharacterOptions in that order, because each step uses fields the one before it set. The
 * ready button saves the profile and loads the sport.
 */
using System;
using UnityEngine;
using Core;

public class MSCharacterCustomizationManager : BasePanel
{
	#region Public Variables
	/// <summary>
	/// skinSlider drives _vSkin and secondarySlider drives _vCloth on the skin material of the
	/// gender being shown.
	/// </summary>
	public UISlider skinSlider;
	public UISlider secondarySlider;
    public UIToggle maleToggle;
    public UIToggle femaleToggle;
	public UISprite photoButtonSprite;
	/// <summary>
	/// Each sport has four models: a plain variant and a photo-face variant for each gender.
	/// </summary>
	public GameObject poolMaleModel;
	public GameObject poolFemaleModel;
	public GameObject poolMalePhotoModel;
	public GameObject poolFemalePhotoModel;
	public GameObject runMaleModel;
	public GameObject runFemaleModel;
	public GameObject runMalePhotoModel;
	public GameObject runFemalePhotoModel;
	public GameObject footMaleModel;
	public GameObject footFemaleModel;
	public GameObject footMalePhotoModel;
	public GameObject footFemalePhotoModel;
	public GameObject skiMaleModel;
	public GameObject skiFemaleModel;
	public GameObject skiMalePhotoModel;
	public GameObject skiFemalePhotoModel;
	#endregion

	#region Private Variables
    /// <summary>
    /// The four models of the requested sport, picked by SeekMatchingModel. The renderers below
    /// come from whichever variant of each gender is left active.
    /// </summary>
    private GameObject malePrefabApplicationModel;
    private GameObject malePrefabApplicationPhotoModel;
    private GameObject femalePrefabApplicationModel;
    private GameObject femalePrefabApplicationPhotoModel;
	private Renderer maleRenderer;
	private Renderer femaleRenderer;
	/// <summary>
	/// Working copies of each gender's values. The slider handlers update them, and StoreOptions
	/// copies them into the profile.
	/// </summary>
	private float maleSkin;
	private float maleCloth;
	private float femaleSkin;
	private float femaleCloth;
    /// <summary>
    /// Fetched once in Awake. Every lookup indexes ModeProfiles by the requested mode name, so that
    /// name has to be one of the dictionary's keys.
    /// </summary>
    private GameProfile profileHistory;
    /// <summary>
    /// Indices into each renderer's materials array, found by SeekMaterialsIndex.
    /// </summary>
    private int maleSkinMat, femaleSkinMat;
    private Texture2D maleFaceTexture;
    private Texture2D femaleFaceTexture;
	/// <summary>
	/// The gender currently shown. OnGenderSwitch flips it, and every slider and photo handler
	/// reads it.
	/// </summary>
	private bool isMale = true;
    /// <summary>
    /// False only between a restore changing a toggle and the next OnGenderSwitchWithSound call.
    /// </summary>
    private bool switchedByUser = true;
    /// <summary>
    /// These stay at 1 when SeekMaterialsIndex finds no facial material.
    /// </summary>
    private int maleFaceMat = 1;
    private int femaleFaceMat = 1;
	#endregion

	#region Getters and Setters
	private string GetRequestedGameMode()
	{
		// MSMenuGameSelectionButton sets this before LoadNextGameMode opens this page.
		return Singleton<GameServices>.Instance.SceneService.m_requestedGameMode;
	}
	#endregion

	#region Monobehaviors
	// Use this for initialization
	protected override void Awake ()
	{
		// Base call
		base.Awake();
		// Grab the stored player profile
        profileHistory = Singleton<GameServices>.Instance.profileService.GetGameProfile ();
	}
	#endregion

	#region Functions
	/// <summary>
	/// All sixteen models are hidden first, so only the requested sport's four stay active even if
	/// the page last showed a different sport.
	/// </summary>
	private void SeekMatchingModel()
	{
		poolMaleModel.SetActive(false);
		poolFemaleModel.SetActive(false);
		poolMalePhotoModel.SetActive(false);
		poolFemalePhotoModel.SetActive(false);

		runMaleModel.SetActive(false);
		runFemaleModel.SetActive(false);
		runMalePhotoModel.SetActive(false);
		runFemalePhotoModel.SetActive(false);

		footMaleModel.SetActive(false);
		footFemaleModel.SetActive(false);
		footMalePhotoModel.SetActive(false);
		footFemalePhotoModel.SetActive(false);

		skiMaleModel.SetActive(false);
		skiFemaleModel.SetActive(false);
		skiMalePhotoModel.SetActive(false);
		skiFemalePhotoModel.SetActive(false);

		if (GetRequestedGameMode().Equals("PoolGameMode"))
		{
			malePrefabApplicationModel = poolMaleModel;
			femalePrefabApplicationModel = poolFemaleModel;
			malePrefabApplicationPhotoModel = poolMalePhotoModel;
			femalePrefabApplicationPhotoModel = poolFemalePhotoModel;
		}
		else if (GetRequestedGameMode().Equals("FootGameMode"))
		{
			malePrefabApplicationModel = footMaleModel;
			femalePrefabApplicationModel = footFemaleModel;
			malePrefabApplicationPhotoModel = footMalePhotoModel;
			femalePrefabApplicationPhotoModel = footFemalePhotoModel;
		}
		else if (GetRequestedGameMode().Equals("RunGameMode"))
		{
			malePrefabApplicationModel = runMaleModel;
			femalePrefabApplicationModel = runFemaleModel;
			malePrefabApplicationPhotoModel = runMalePhotoModel;
			femalePrefabApplicationPhotoModel = runFemalePhotoModel;
		}
		else if (GetRequestedGameMode().Equals("SkiGameMode"))
		{
			malePrefabApplicationModel = skiMaleModel;
			femalePrefabApplicationModel = skiFemaleModel;
			malePrefabApplicationPhotoModel = skiMalePhotoModel;
			femalePrefabApplicationPhotoModel = skiFemalePhotoModel;
		}

		// Enable the objects for their display
		malePrefabApplicationModel.SetActive(true);
		femalePrefabApplicationModel.SetActive(true);
		malePrefabApplicationPhotoModel.SetActive(true);
		femalePrefabApplicationPhotoModel.SetActive(true);
	}

	// When a menu is enabled
	protected override void OnEnable ()
	{
		// Base call
		base.OnEnable();

        // Models are picked again on every enable because the requested sport or the stored photos
        // may have changed, for example after coming back from face capture.
        SeekAndLoadModels();
	}

	// Use this for initialization
	protected override void Start ()
	{
	}

    /// <summary>
    /// OnPhotoButtonPressed also calls this after deleting a photo, so the plain model takes the
    /// photo model's place.
    /// </summary>
    internal void SeekAndLoadModels()
    {
        SeekMatchingModel();
        SeekRendererAndFaceTexture();
        SeekMaterialsIndex();
        RestoreCharacterOptions();
    }

    /// <summary>
    /// For each gender, a stored photo selects the photo-face model and keeps its texture for
    /// RestoreCharacterOptions. Otherwise the plain model stays. The renderer is taken from the
    /// model left active.
    /// </summary>
    internal void SeekRendererAndFaceTexture()
    {
        // Get the male CharacterMaterials, changes based on game mode
        if (profileHistory.ModeProfiles[GetRequestedGameMode()].MaleFace != null && profileHistory.ModeProfiles[GetRequestedGameMode()].MaleFace.HasPhoto)
        {
            // Hiding the other variant leaves exactly one model of this gender visible.
            malePrefabApplicationModel.SetActive(false);
            maleRenderer = malePrefabApplicationPhotoModel.GetComponentInChildren<SkinnedMeshRenderer>();
            maleFaceTexture = profileHistory.ModeProfiles[GetRequestedGameMode()].MaleFace.PhotoTexture;
        }
        else
        {
            malePrefabApplicationPhotoModel.SetActive(false);
            maleRenderer = malePrefabApplicationModel.GetComponentInChildren<SkinnedMeshRenderer>();
        }
        
        if (profileHistory.ModeProfiles[GetRequestedGameMode()].FemaleFace != null && profileHistory.ModeProfiles[GetRequestedGameMode()].FemaleFace.HasPhoto)
        {
            femalePrefabApplicationModel.SetActive(false);
            femaleRenderer = femalePrefabApplicationPhotoModel.GetComponentInChildren<SkinnedMeshRenderer>();
            femaleFaceTexture = profileHistory.ModeProfiles[GetRequestedGameMode()].FemaleFace.PhotoTexture;
        }
        else
        {
            femalePrefabApplicationPhotoModel.SetActive(false);
            femaleRenderer = femalePrefabApplicationModel.GetComponentInChildren<SkinnedMeshRenderer>();
        }
    }

    /// <summary>
    /// Renderer.materials returns instantiated copies whose names may carry the " (Instance)"
    /// suffix, which is why both names are checked. Later matches overwrite earlier ones, so with
    /// several skin materials the last one that has _vSkin wins.
    /// </summary>
    private void SeekMaterialsIndex()
    {
        // seek for male skin and face materials index
        for (int i = 0; i < maleRenderer.materials.Length; i++)
        {
            if (!maleRenderer.materials[i].name.Equals("FacialMaterial (Instance)") &&
                !maleRenderer.materials[i].name.Equals("FacialMaterial"))
            {
                if (maleRenderer.materials[i].HasProperty("_vSkin"))
                {
                    maleSkinMat = i;
                }
            }
            else
            {
                maleFaceMat = i;
            }
        }
        for (int i = 0; i < femaleRenderer.materials.Length; i++)
        {
            if (!femaleRenderer.materials[i].name.Equals("FacialMaterial (Instance)") &&
                !femaleRenderer.materials[i].name.Equals("FacialMaterial"))
            {
                if (femaleRenderer.materials[i].HasProperty("_vSkin"))
                {
                    femaleSkinMat = i;
                }
            }
            else
            {
                femaleFaceMat = i;
            }
        }
    }

	/// <summary>
	/// Customized faces push their stored values, and any photo, into the materials. Uncustomized
	/// faces read the shader's current values instead and store them as a customized record, so
	/// later visits restore those values. Last, the toggles are brought in line with the stored
	/// gender.
	/// </summary>
	internal void RestoreCharacterOptions ()
	{
        // Set before UpdatePhotoButtonIcon so the icon matches the stored gender.
        isMale = profileHistory.ModeProfiles[GetRequestedGameMode()].Gender == EGender.Male;

        UpdatePhotoButtonIcon();
        FaceRecord maleProfile = profileHistory.ModeProfiles[GetRequestedGameMode()].MaleFace;
        FaceRecord femaleProfile = profileHistory.ModeProfiles[GetRequestedGameMode()].FemaleFace;
        
		// If not available, set to default
        if(maleProfile.IsCustomized)
		{
            maleSkin = maleProfile.SkinValue;
			maleCloth = maleProfile.ClothValue;

            maleRenderer.materials[maleSkinMat].SetFloat("_vSkin", maleSkin);
            maleRenderer.materials[maleSkinMat].SetFloat("_vCloth", maleCloth);

            if(maleProfile.HasPhoto)
            {
                // On the device model named in this check, _Level is left as it is. Everywhere
                // else it is set to 2 together with the face texture.
                if (!SystemInfo.deviceModel.Contains("Kurio7S"))                    
                    maleRenderer.materials[maleFaceMat].SetFloat("_Level", 2f);

                // The face material gets the same _vSkin as the body so the photo's tint follows
                // the skin slider.
                maleRenderer.materials[maleFaceMat].SetFloat("_vSkin", maleSkin);
                maleRenderer.materials[maleFaceMat].mainTexture = maleFaceTexture;
            }
		}
		else
		{
			// Store the male values
			maleSkin = maleRenderer.materials[maleSkinMat].GetFloat("_vSkin");
			maleCloth = maleRenderer.materials[maleSkinMat].GetFloat("_vCloth");
			
			// The new record counts as customized and has no photo, so the next restore takes the
			// first branch.
			profileHistory.ModeProfiles[GetRequestedGameMode()].MaleFace = new FaceRecord(maleSkin, maleCloth);
		}
		
		// If not available, set to default
		if (femaleProfile.IsCustomized)
		{
            femaleSkin = femaleProfile.SkinValue;
			femaleCloth = femaleProfile.ClothValue;

            femaleRenderer.materials[femaleSkinMat].SetFloat("_vSkin", femaleSkin);
            femaleRenderer.materials[femaleSkinMat].SetFloat("_vCloth", femaleCloth);

            if (femaleProfile.HasPhoto)
            {
                if (!SystemInfo.deviceModel.Contains("Kurio7S"))
                    femaleRenderer.materials[femaleFaceMat].SetFloat("_Level", 2f);

                femaleRenderer.materials[femaleFaceMat].SetFloat("_vSkin", femaleSkin);
                femaleRenderer.materials[femaleFaceMat].mainTexture = femaleFaceTexture;
            }
		}
		else
		{
			femaleSkin = femaleRenderer.materials[femaleSkinMat].GetFloat("_vSkin");
			femaleCloth = femaleRenderer.materials[femaleSkinMat].GetFloat("_vCloth");
			
			profileHistory.ModeProfiles[GetRequestedGameMode()].FemaleFace = new FaceRecord(femaleSkin, femaleCloth);
		}

        // set the toggle correctly
        // set male last used, male selected
        if (isMale && maleToggle.value == false)
        {
            switchedByUser = false;
            isMale = false;
            maleToggle.value = true;
        }
        // set male last used, female selected
        else if (!isMale && femaleToggle.value == false)
        {
            switchedByUser = false;
            isMale = true;
            femaleToggle.value = true;

        }
        // set female last used, female selected
        else if (isMale && femaleToggle.value == true && maleToggle.value == true)
        {
            switchedByUser = false;
            isMale = false;
            femaleToggle.value = false;
            maleToggle.value = true;
        }
        // set female last used, male selected
        else if (!isMale && femaleToggle.value == true && maleToggle.value == true)
        {
            switchedByUser = false;
            isMale = true;
            maleToggle.value = false;
            femaleToggle.value = true;
        }
    }
	#endregion

	#region Public Callbacks
    /// <summary>
    /// When switchedByUser is false, the switch came from a restore, so the flag is reset and no
    /// sound plays. User-driven switches find it true.
    /// </summary>
    public void OnGenderSwitchWithSound()
    {
        if(switchedByUser)
        {
            // Play the confirm sound
            int confirmSoundID = Singleton<GameServices>.Instance.musicPlayer.PlaySound("SFX_Valid");
        }
        else
        {
            switchedByUser = true;
        }

        OnGenderSwitch();
    }

	// When the gender switch occurs
	private void OnGenderSwitch ()
	{
		// Change the gender
		if (isMale == true)
		{
			// isMale is flipped before the sliders change. If setting a slider fires its change
			// handler, the handler writes into the gender now shown.
			isMale = false;
			skinSlider.value = femaleSkin;
			secondarySlider.value = femaleCloth;
		}
		else
		{
			isMale = true;
			skinSlider.value = maleSkin;
			secondarySlider.value = maleCloth;
		}
		
		// Update the photo button icon
		UpdatePhotoButtonIcon();

		// Store the options
		StoreOptions(false);
	}

	// Update the photo button sprite
	private void UpdatePhotoButtonIcon ()
	{
        // If it's male
        if (isMale == true)
        {
            // A stored photo shows the delete-photo icon. No photo, or no record, shows the
            // take-photo icon.
            if (profileHistory.ModeProfiles[GetRequestedGameMode()].MaleFace != null)
            {
                if (profileHistory.ModeProfiles[GetRequestedGameMode()].MaleFace.HasPhoto)
                {
                    photoButtonSprite.spriteName = "MotionSport_suppphoto";
                }
                else
                {
                    photoButtonSprite.spriteName = "MotionSport_takephoto";
                }
            }
            else
            {
                photoButtonSprite.spriteName = "MotionSport_takephoto";
            }
        }
        // If it's female
        else
        {
            if (profileHistory.ModeProfiles[GetRequestedGameMode()].FemaleFace != null)
            {
                if (profileHistory.ModeProfiles[GetRequestedGameMode()].FemaleFace.HasPhoto)
                {
                    photoButtonSprite.spriteName = "MotionSport_suppphoto";
                }
                else
                {
                    photoButtonSprite.spriteName = "MotionSport_takephoto";
                }
            }
            else
            {
                photoButtonSprite.spriteName = "MotionSport_takephoto";
            }
        }	
	}

	/// <summary>
	/// With a photo, the press deletes it and reloads the models. Without one, it stores the gender
	/// in memory first, because the face capture panel reads Gender to decide which face gets the
	/// picture.
	/// </summary>
	public void OnPhotoButtonPressed ()
	{
		// If it's male
		if (isMale == true)
		{
            // If it's male and already customised, delete the texture
            if (profileHistory.ModeProfiles[GetRequestedGameMode()].MaleFace.HasPhoto)
            {
                // Erase the saved face texture

                float idleTime = malePrefabApplicationPhotoModel.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime % 1f;

                // The modulo keeps the fraction through the current loop, e.g. a normalizedTime of
                // 3.25 gives 0.25, so the idle animations can restart in phase.
                profileHistory.ModeProfiles[GetRequestedGameMode()].MaleFace.DisableFaceImage();
                // This is the same path GameProfile builds for the photo file, so the next profile
                // load finds no photo.
                System.IO.File.Delete(Application.persistentDataPath + EGender.Male.ToString() + profileHistory.Name);

                // The reload hides the male photo model, so only the other three models are
                // replayed at the saved phase.
                SeekAndLoadModels();

                malePrefabApplicationModel.GetComponent<Animator>().Play("Idle", -1, idleTime);
                femalePrefabApplicationModel.GetComponent<Animator>().Play("Idle", -1, idleTime);
                femalePrefabApplicationPhotoModel.GetComponent<Animator>().Play("Idle", -1, idleTime);
            }
            // If it's male and not yet customised
            else
            {
				// Store the options
				StoreOptions(false);
			    // Load the face capture panel
		    	GoToNextPage("MenuFaceCapture");
            }
		}
        // If it's female
        else
        {
            // The female case mirrors the male one: the female photo model is hidden by the reload
            // and the other three are replayed.
            if (profileHistory.ModeProfiles[GetRequestedGameMode()].FemaleFace.HasPhoto)
            {
                // Erase the saved face texture

                float idleTime = femalePrefabApplicationPhotoModel.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime % 1f;

                profileHistory.ModeProfiles[GetRequestedGameMode()].FemaleFace.DisableFaceImage();
                System.IO.File.Delete(Application.persistentDataPath + EGender.Female.ToString() + profileHistory.Name);

                SeekAndLoadModels();

                malePrefabApplicationModel.GetComponent<Animator>().Play("Idle", -1, idleTime);
                malePrefabApplicationPhotoModel.GetComponent<Animator>().Play("Idle", -1, idleTime);
                femalePrefabApplicationModel.GetComponent<Animator>().Play("Idle", -1, idleTime);
            }
            else
            {
                 // Store the options
				StoreOptions(false);
			    // Load the face capture panel
		    	GoToNextPage("MenuFaceCapture");
            }
        }

        
	}

    /// <summary>
    /// The profile is written to disk before LoadGameMode unloads the current mode and loads the
    /// sport's scene.
    /// </summary>
    public void OnReadyButtonPressed()
    {
        // Store the options
        StoreOptions(true);

        // Go direct to game
        Singleton<GameServices>.Instance.SceneService.LoadGameMode(GetRequestedGameMode());
    }

	/// <summary>
	/// The active gender's skin value goes to the skin material, and also to the face material when
	/// there is a photo, and is saved at once.
	/// </summary>
	public void OnSkinValueChanged ()
	{
		if (isMale == true)
		{
            FaceRecord localProfile = profileHistory.ModeProfiles[GetRequestedGameMode()].MaleFace;

			maleSkin = skinSlider.value;
            maleRenderer.materials[maleSkinMat].SetFloat("_vSkin", maleSkin);

            if (localProfile.HasPhoto)
            {
                maleRenderer.materials[maleFaceMat].SetFloat("_vSkin", maleSkin);
            }
		}
		else
		{
            FaceRecord localProfile = profileHistory.ModeProfiles[GetRequestedGameMode()].FemaleFace;

            femaleSkin = skinSlider.value;
            femaleRenderer.materials[femaleSkinMat].SetFloat("_vSkin", femaleSkin);

            if (localProfile.HasPhoto)
            {
                femaleRenderer.materials[femaleFaceMat].SetFloat("_vSkin", femaleSkin);
            }
		}

        // Store the options
        StoreOptions(true);
	}

	/// <summary>
	/// Clothing affects only the skin material. The face material has no _vCloth set here.
	/// </summary>
	public void OnSecondaryValueChanged ()
	{
        if (isMale == true)
		{
			maleCloth = secondarySlider.value;
            maleRenderer.materials[maleSkinMat].SetFloat("_vCloth", maleCloth);
        }
        else
        {
            femaleCloth = secondarySlider.value;
            femaleRenderer.materials[femaleSkinMat].SetFloat("_vCloth", femaleCloth);
        }

		// Store the options
		StoreOptions(true);
	}

	/// <summary>
	/// Both genders' values are written and both records are marked customized on every call. A
	/// disk write happens only when a_saveNow is true; gender switches and the move to face capture
	/// leave that write to a later save.
	/// </summary>
	void StoreOptions (bool a_saveNow)
	{
		// Store the gender
		if (isMale == true)
		{
			profileHistory.ModeProfiles[GetRequestedGameMode()].Gender = EGender.Male;
		}
		else
		{
			profileHistory.ModeProfiles[GetRequestedGameMode()].Gender = EGender.Female;
		}

		profileHistory.ModeProfiles[GetRequestedGameMode()].MaleFace.SkinValue = maleSkin;
		profileHistory.ModeProfiles[GetRequestedGameMode()].MaleFace.ClothValue = maleCloth;
        profileHistory.ModeProfiles[GetRequestedGameMode()].MaleFace.IsCustomized = true;

		profileHistory.ModeProfiles[GetRequestedGameMode()].FemaleFace.SkinValue = femaleSkin;
		profileHistory.ModeProfiles[GetRequestedGameMode()].FemaleFace.ClothValue = femaleCloth;
        profileHistory.ModeProfiles[GetRequestedGameMode()].FemaleFace.IsCustomized = true;

        if (a_saveNow)
        {
            Singleton<GameServices>.Instance.profileService.SaveCurrentProfile();
        }
	}

	/// <summary>
	/// Saves the values still on screen when the application quits.
	/// </summary>
	void OnApplicationQuit()
	{
		// Store the options, save now
		StoreOptions(true);
	}

	#endregion
	
}
