/*
 * Static front end for a single message box. DisplayMessageBox stores the data and loads the
 * MessageBox scene additively, but only when no box is showing, which CurrentData.Type being
 * MBT_None marks. The panel in that scene reads CurrentData, and UpdateText and CloseMessageBox
 * set flags that it polls.
 */
using UnityEngine;

public class MessageBoxData {
	public bool NeedToClose = false;
	public string MessageBoxText = string.Empty;
	public MessageBoxType Type = MessageBoxType.MBT_None;
	public bool ShouldUpdate = true;

	public string Button1Text = "Default";
	public string Button2Text = "Default";
}

public class MessageBox : MonoBehaviour {
	public static MessageBoxData CurrentData = new MessageBoxData();
	public static MessageBoxResult LastResult = MessageBoxResult.MBR_None;
	public static float DisplayDelay = 0.6f;

	public static event MessageBoxResultHandler OnMessageBoxResult;

	public delegate void MessageBoxResultHandler( MessageBoxResult Result );

	private void Awake()
	{
		LastResult = MessageBoxResult.MBR_None;
	}

	public static void DisplayMessageBox( MessageBoxData Data )
	{
		if( CurrentData.Type == MessageBoxType.MBT_None )
		{
			LastResult = MessageBoxResult.MBR_None;
			CurrentData = Data;
			
			Application.LoadLevelAdditive( "MessageBox" );
		}
	}

	public static bool IsMessageBoxDisplayed()
	{
		return CurrentData.Type != MessageBoxType.MBT_None;
	}

	private void ShouldDestroyMessageBox( MessageBoxResult Result )
	{
		// CurrentData is reset before the event fires, so a handler can open a new box at once.
		CurrentData = new MessageBoxData();
		LastResult = Result;

		Destroy( gameObject );

		if( OnMessageBoxResult != null )
		{
			OnMessageBoxResult( LastResult );
		}
	}

	public static void UpdateText( string NewText )
	{
		CurrentData.MessageBoxText = NewText;
		CurrentData.ShouldUpdate = true;
	}

	public static void CloseMessageBox()
	{
		if( CurrentData.Type != MessageBoxType.MBT_None )
		{
			CurrentData.NeedToClose = true;
		}
	}
}
