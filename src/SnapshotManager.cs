/*
 * Encodes the held texture as PNG and writes it to persistentDataPath, naming the file from the
 * save time; nothing is written while no texture is held.
 */
using UnityEngine;
using System;
using System.IO; 

class SnapshotManager : MonoBehaviour
{
	private const float MiniatureUp = 0.004f;
	private const float MiniatureBottom = 0.085f;
	private const float MiniatureLeft = 0.62f;
	private const float MiniatureRight = 0.905f;
	private const float FullScreenUp = 0.004f;
	private const float FullScreenBottom = 0.055f;
	private const float FullScreenLeft = 0.609f;
	private const float FullScreenRight = 0.905f;

	private Texture2D mTexture;
	private DateTime CurrentTime;
	private bool Forced;
		
	internal Texture2D CaptureTexture()
	{
		return null;
	}


	virtual internal void SaveSnapshot()
	{
		if( mTexture )
		{
			byte[] buffer = mTexture.EncodeToPNG();
			// Set before GetSavingPath runs, because the file name is built from this value.
			CurrentTime = DateTime.Now;
			
			File.WriteAllBytes( GetSavingPath(), buffer );
		}
	}
	
	protected virtual string GetSavingPath()
	{
		// The file name is the binary DateTime value of the save plus ".png", in persistentDataPath.
		return Application.persistentDataPath + "/" + CurrentTime.ToBinary().ToString() + ".png";
	}
}
