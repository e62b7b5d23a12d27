/*
 * Per-panel settings that HUDManager.ShowPanel reads to choose which shared overlays to show and
 * which sound to play.
 */
using UnityEngine;

public class HUDPanel : InputFreezer {
	//Menu button on or off
	public bool needMenuButton 		= true;
	public bool needMuteButton		= true;
	public bool needCameraPreview	= true;
	public bool needOverlayFeedbacks= true;
	public bool needCommonPanel= true;
	public string onEnableSound = string.Empty;
}
