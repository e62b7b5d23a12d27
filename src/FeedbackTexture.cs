/*
 * On Start, sets the crop and pixel size of a UITexture. A click then switches the object between
 * its normal placement and a full-screen layout, and a second click restores the saved scales and
 * position. Clicks have effect only when Stretchable is true and DebugMgr reports that its
 * full-screen preview is displayed.
 */
using UnityEngine;

public class FeedbackTexture : MonoBehaviour
{
    private bool visible = true; //initial visibility
	private bool bIsInFullscreenMode = false;
	private Vector3 oldParentScale;
	private Vector3 oldScale;
	private Vector3 oldPosition;
	
	public Material TextureMaterial;
	
    public Vector2 TextureSize = new Vector2 (0.608f, 0.9f);
    public Vector2 TextureOffset = new Vector2 (0.005f, 0.055f);


	public bool 	Stretchable = true;
	
	//in order to see the mesh in the Inspector, you need to put dimensions of the feedback Texture here
	public Vector2 Dimensions = new Vector2 (256, 192);
	
    

    void Start()
    {

		visible = true;
        gameObject.SetActive (visible);
		
		// The UV rect crops the source texture to a sub-region. Dimensions sets the widget's pixel
		// size, truncated to int.
		UITexture r = GetComponent<UITexture>();	
		if(r!=null){
			r.uvRect = new Rect(0.004f, 0.055f, 0.609f, 0.905f);
			r.width=(int)Dimensions.x;
			r.height=(int)Dimensions.y;
		}

		bIsInFullscreenMode = false;
		
    }
    
	public void Update()
	{
		UITexture r = GetComponent<UITexture>();

	}
	
    public Vector2 GetMainGameViewSize()
    {
		return new Vector2(Screen.width, Screen.height);
    }
    
	void OnEnable() { 
	
	}
	
	
	void OnClick()
	{
		if(!Stretchable) return;
		
		bool canClick = false;
		// canClick starts false, so the click is ignored unless the lambda runs and sets it.
		DebugMgr.Instance.NullSafe( (DebugMgr d) => {  canClick = d.IsFullscreenPreviewDisplayed();  } );
		if(!canClick) return;
		
		if(!bIsInFullscreenMode)
		{
			// The parent's scale and this object's scale and local position are saved before they
			// are overwritten, so the second click can put them back. The parent is then set to
			// unit scale so the values below apply as given.
			oldParentScale = gameObject.transform.parent.localScale;
			oldScale 		= transform.localScale;
			oldPosition		= transform.localPosition;
			
			gameObject.transform.parent.localScale =  new Vector3(1f, 1f, 1f);
			
			Vector2 mainview = GetMainGameViewSize();
			// Ratio of the screen aspect to 4:3. For example, a 1920x1080 screen gives 1.778 /
			// 1.333 = 1.333.
			float ratio = (mainview.x/mainview.y)/ (1280.0f/960.0f);
			
			// ortho camera take the Screen size so we set 768 in our HUD context.
			transform.localScale = new Vector3(mainview.x*768.0f/mainview.y, 768.0f, 1.0f);
			// The left edge moves with the aspect: at 4:3 the ratio is 1, so x is -512, and at
			// 16:9 x is about -683.
			transform.localPosition = new Vector3(-ratio*512f, 384f, -6.0f);
			bIsInFullscreenMode = true;
		}
		else
		{
			gameObject.transform.parent.localScale 	=  oldParentScale;
			transform.localScale 					= oldScale;
			transform.localPosition					= oldPosition;
			
			bIsInFullscreenMode = false;
		}
	}
}
