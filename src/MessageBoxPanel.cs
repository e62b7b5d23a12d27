using UnityEngine;
using Core;

/// <summary>
/// Shows the box described by BKMessageBox.CurrentData. After an answer it fades out, then reports
/// the answer upwards.
/// </summary>
public class MessageBoxPanel : MonoBehaviour {
	public GameObject NoButtonPanel;
	public GameObject OneButtonPanel;
	public GameObject TwoButtonsPanel;

	public UILocalize MessageBoxLabel;
	public UILocalize OKButtonLabel;
	public UILocalize YesButtonLabel;
	public UILocalize NoButtonLabel;

	private BKMessageBoxResult mResult = BKMessageBoxResult.MBR_None;
	private UITweener ForwardTweener;
	private bool ClosingStarted = false;
	private MenuRoot MRInstance;

	private void Awake()
	{
		if( ForwardTweener == null )
		{
			TweenAlpha alpha = gameObject.AddComponent<TweenAlpha>();
			ForwardTweener = GetComponent<TweenAlpha>();
			(ForwardTweener as TweenAlpha).from = 0.0f;
			// Half of FadeDuration: 0.1 s with the default 0.2.
			ForwardTweener.duration = Singleton<GameSettings>.Instance.FadeDuration / 2.0f;
		}
		if( ForwardTweener )
		{
			// One tweener handles both fades. The finish handler acts only after a result is set,
			// which means only at the end of the fade-out.
			ForwardTweener.onFinished.Add( new EventDelegate( () => { ForwardTweenFinished(); } ) );
		}
	}

	void OnDestroy()
	{
		if( ForwardTweener )
		{
			ForwardTweener.onFinished.Clear();
		}

		if( MRInstance != null )
		{
			// Re-enables the menu back button that OnEnable disabled while the box was up.
			MRInstance.ActivateBack = true;
		}
	}

	// Use this for initialization
	void Start () {
		ForwardTweener.Play( true );
	}

	void OnEnable()
	{
		switch( BKMessageBox.CurrentData.Type )
		{
		case BKMessageBoxType.MBT_NoButton:
			NoButtonPanel.SetActive( true );
			OneButtonPanel.SetActive( false );
			TwoButtonsPanel.SetActive( false );
			break;
		case BKMessageBoxType.MBT_OK:
			NoButtonPanel.SetActive( false );
			OneButtonPanel.SetActive( true );
			TwoButtonsPanel.SetActive( false );
			break;
		case BKMessageBoxType.MBT_YesNo:
			NoButtonPanel.SetActive( false );
			OneButtonPanel.SetActive( false );
			TwoButtonsPanel.SetActive( true );
			break;
		};

		// "Default" selects the stock key. Button1Text labels both the OK and the Yes button.
		if( BKMessageBox.CurrentData.Button1Text != "Default" )
		{
			if( OKButtonLabel )
			{
				OKButtonLabel.key = BKMessageBox.CurrentData.Button1Text;
				OKButtonLabel.Localize();
			}
			if( YesButtonLabel )
			{
				YesButtonLabel.key = BKMessageBox.CurrentData.Button1Text;
				YesButtonLabel.Localize();
			}
		}
		else
		{
			if( OKButtonLabel )
			{
				OKButtonLabel.key = "MENU_POPUP_OK";
				OKButtonLabel.Localize();
			}
			if( YesButtonLabel )
			{
				YesButtonLabel.key = "MENU_POPUP_YES";
				YesButtonLabel.Localize();
			}
		}

		if( BKMessageBox.CurrentData.Button2Text != "Default" )
		{
			if( NoButtonLabel )
			{
				NoButtonLabel.key = BKMessageBox.CurrentData.Button2Text;
				NoButtonLabel.Localize();
			}
		}
		else if( NoButtonLabel )
		{
			NoButtonLabel.key = "MENU_POPUP_NO";
			NoButtonLabel.Localize();
		}

		
		MRInstance = null;
		GameObject MenuRootObject = GameObject.Find( "MenuRoot" );
		if( MenuRootObject != null )
		{
			MRInstance = MenuRootObject.GetComponent<MenuRoot>();
		}
		if( MRInstance != null )
		{
			MRInstance.ActivateBack = false;
		}

		UpdateText();
		ForwardTweener.Play( true );
	}

	// Update is called once per frame
	void Update () {
		if( BKMessageBox.CurrentData.ShouldUpdate )
		{
			UpdateText();
			BKMessageBox.CurrentData.ShouldUpdate = false;
		}
		else if( BKMessageBox.CurrentData.NeedToClose )
		{
			// ClosingStarted makes a close request be handled only once.
			if( !ClosingStarted )
			{
				ResultSelected( BKMessageBoxResult.MBR_Close );
				BKMessageBox.CurrentData.NeedToClose = false;
				ClosingStarted = true;
			}
		}

		// Android back answers OK on an OK box and No on a Yes/No box. Boxes without buttons
		// ignore it.
		if( Application.platform == RuntimePlatform.Android )
		{
			if( Input.GetKeyDown( KeyCode.Escape ) )
			{
				BKMessageBoxType type = BKMessageBox.CurrentData.Type;

				switch( type )
				{
				case BKMessageBoxType.MBT_OK:
					ResultSelected( BKMessageBoxResult.MBR_OK );
					break;
				case BKMessageBoxType.MBT_YesNo:
					ResultSelected( BKMessageBoxResult.MBR_No );
					break;
				}
			}
		}
	}

	private void UpdateText()
	{
		MessageBoxLabel.key = BKMessageBox.CurrentData.MessageBoxText;
		MessageBoxLabel.Localize();
	}

	void ForwardTweenFinished()
	{
		if( mResult != BKMessageBoxResult.MBR_None )
		{
			// ShouldDestroyMessageBox must be on this object or an ancestor.
			SendMessageUpwards( "ShouldDestroyMessageBox", mResult );
		}
	}

	private void OnOK()
	{
		ResultSelected( BKMessageBoxResult.MBR_OK );
	}

	private void OnYes()
	{
		ResultSelected( BKMessageBoxResult.MBR_Yes );
	}

	private void OnNo()
	{
		ResultSelected( BKMessageBoxResult.MBR_No );
	}

	/// <summary>
	/// The first answer wins; later clicks during the fade-out are ignored.
	/// </summary>
	private void ResultSelected( BKMessageBoxResult Result )
	{
		if( mResult == BKMessageBoxResult.MBR_None )
		{
			mResult = Result;

			ForwardTweener.Play( false );
		}
	}

	public void PlaySound( string Sound )
	{
		if( MRInstance != null )
		{
			MRInstance.gameObject.SendMessage( "PlaySound", Sound );
		}
	}
}
