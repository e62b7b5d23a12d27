/*
 * Configures itself on enable from MessageBox.CurrentData: it picks the button layout by type,
 * sets button label keys with stock keys replacing the "Default" marker, and blocks MenuRoot's
 * back button until it is destroyed. Update polls the static flags for text refresh and close
 * requests and maps Android Escape to an answer. Every answer passes through ResultSelected, and
 * the fade-out that follows ends in ForwardTweenFinished.
 */
using UnityEngine;
using Core;

/// <summary>
/// Shows the box described by MessageBox.CurrentData. After an answer it fades out, then reports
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

	/// <summary>
	/// Stays MBR_None until an answer arrives; it also tells ForwardTweenFinished whether the tween
	/// that ended was the fade-in or the fade-out.
	/// </summary>
	private MessageBoxResult mResult = MessageBoxResult.MBR_None;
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
			// The fade lasts half of FadeDuration, which is 0.1 s with the default 0.2.
			ForwardTweener.duration = Singleton<GameSettings>.Instance.FadeDuration / 2.0f;
		}
		if( ForwardTweener )
		{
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
			// Restores the back button that OnEnable disabled.
			MRInstance.ActivateBack = true;
		}
	}

	// Use this for initialization
	void Start () {
		ForwardTweener.Play( true );
	}

	void OnEnable()
	{
		switch( MessageBox.CurrentData.Type )
		{
		case MessageBoxType.MBT_NoButton:
			NoButtonPanel.SetActive( true );
			OneButtonPanel.SetActive( false );
			TwoButtonsPanel.SetActive( false );
			break;
		case MessageBoxType.MBT_OK:
			NoButtonPanel.SetActive( false );
			OneButtonPanel.SetActive( true );
			TwoButtonsPanel.SetActive( false );
			break;
		case MessageBoxType.MBT_YesNo:
			NoButtonPanel.SetActive( false );
			OneButtonPanel.SetActive( false );
			TwoButtonsPanel.SetActive( true );
			break;
		};

		// "Default" is the MessageBoxData marker for stock labels; Button1Text feeds the OK and
		// Yes labels alike.
		if( MessageBox.CurrentData.Button1Text != "Default" )
		{
			if( OKButtonLabel )
			{
				OKButtonLabel.key = MessageBox.CurrentData.Button1Text;
				OKButtonLabel.Localize();
			}
			if( YesButtonLabel )
			{
				YesButtonLabel.key = MessageBox.CurrentData.Button1Text;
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

		if( MessageBox.CurrentData.Button2Text != "Default" )
		{
			if( NoButtonLabel )
			{
				NoButtonLabel.key = MessageBox.CurrentData.Button2Text;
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
		// ShouldUpdate starts true, so the first frame refreshes the text again; because of the
		// else-if, a close request waits until no refresh is pending.
		if( MessageBox.CurrentData.ShouldUpdate )
		{
			UpdateText();
			MessageBox.CurrentData.ShouldUpdate = false;
		}
		else if( MessageBox.CurrentData.NeedToClose )
		{
			if( !ClosingStarted )
			{
				ResultSelected( MessageBoxResult.MBR_Close );
				MessageBox.CurrentData.NeedToClose = false;
				// ClosingStarted stops the close request from being handled twice.
				ClosingStarted = true;
			}
		}

		if( Application.platform == RuntimePlatform.Android )
		{
			if( Input.GetKeyDown( KeyCode.Escape ) )
			{
				MessageBoxType type = MessageBox.CurrentData.Type;

				// Boxes without buttons ignore Escape; a Yes/No box treats it as No.
				switch( type )
				{
				case MessageBoxType.MBT_OK:
					ResultSelected( MessageBoxResult.MBR_OK );
					break;
				case MessageBoxType.MBT_YesNo:
					ResultSelected( MessageBoxResult.MBR_No );
					break;
				}
			}
		}
	}

	private void UpdateText()
	{
		MessageBoxLabel.key = MessageBox.CurrentData.MessageBoxText;
		MessageBoxLabel.Localize();
	}

	void ForwardTweenFinished()
	{
		// The fade-in ends with no result, so only the end of the fade-out reports upwards.
		if( mResult != MessageBoxResult.MBR_None )
		{
			SendMessageUpwards( "ShouldDestroyMessageBox", mResult );
		}
	}

	private void OnOK()
	{
		ResultSelected( MessageBoxResult.MBR_OK );
	}

	private void OnYes()
	{
		ResultSelected( MessageBoxResult.MBR_Yes );
	}

	private void OnNo()
	{
		ResultSelected( MessageBoxResult.MBR_No );
	}

	private void ResultSelected( MessageBoxResult Result )
	{
		// Once an answer is chosen, later ones are ignored and the fade-out is not restarted.
		if( mResult == MessageBoxResult.MBR_None )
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
