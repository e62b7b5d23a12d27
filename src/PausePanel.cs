/*
 * While enabled, hides one layer from the HUDCamera-tagged camera and deactivates every camera in
 * camerasToDeactive. Disabling the panel restores both.
 */
using UnityEngine;
using System.Collections.Generic;

public class PausePanel : HUDPanel
{
 	public List<Camera> 	camerasToDeactive;
	public string			layerToDeactive;
	
	Camera OverlayCamera;
	
	protected override void Awake ()
	{
		base.Awake ();
		
		GameObject HUDCameraTag = GameObject.FindGameObjectWithTag("HUDCamera");
		if(HUDCameraTag != null){
			OverlayCamera = HUDCameraTag.GetComponent<Camera>();
		}
	}
	
	// Deactivation of all camera components except the HUD and active Game One
	protected override void OnEnable()
	{
		base.OnEnable();
		
		// XOR flips the layer bit, so enable and disable calls must stay paired. An unpaired call
		// leaves the layer in the opposite state.
		OverlayCamera.cullingMask ^= 1 << (LayerMask.NameToLayer(layerToDeactive));
			
		foreach(Camera camera in camerasToDeactive)
		{
			camera.gameObject.SetActive(false);
		}
	}
	
	// Reactivation of all cameras
	void OnDisable()
	{
		OverlayCamera.cullingMask ^= 1 << (LayerMask.NameToLayer(layerToDeactive));
		
		foreach(Camera camera in camerasToDeactive)
		{
			camera.gameObject.SetActive(true);
		}
	}
}
