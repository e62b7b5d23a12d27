/*
 * Pages through tipCount localized tips in a pausable tutorial state. Entering activates a camera
 * and its mover animation, shows the first tip and sets the previous and next buttons; the button
 * callbacks then move the tip index within bounds. Closing only sets a flag: the next NextState
 * call returns 1001 once and clears it, otherwise the state stays on its own id 1011. Leaving
 * rewinds and stops the camera animation and deactivates the other camera.
 */
using UnityEngine;

public class MSTutorialState : AGameState
{
    public GameObject nextButton;
    public GameObject previousButton;
    public UILabel tipLabel;
    public GameObject cameraMover;
    public Camera cameraToActivate;
    public Camera cameraToDeactivate;

    private bool m_quitPause;
    private int m_tipIndex;

    public int tipCount					= 1;
    public string localization			= "HUD_YOURGAMEMODE_TUTO_DESC_";

    // -------------------------------------------------------------------
    // Intermediate functions (can be function group or state function)
    // -------------------------------------------------------------------

    override internal int StateId
    {
        get
        {
            return 1011;
        }
    }

    override internal void OnEnter()
    {
        base.OnEnter();
        this.IsPausable							= true;
        this.cameraToActivate.gameObject.SetActive(true);
        this.cameraMover.GetComponent<Animator>().enabled = true;
        m_tipIndex = 0;
        ShowNextButton();
        HidePreviousButton();
        // Without a HudManager, the panel and the first tip are not shown.
        if (HudManager != null)
        {
            this.HudManager.SetOverlayVisible(true);
            this.HudManager.ShowPanel(this.HudManager.TutorialPanel);
            this.SwitchTip();
        }
        
        // With one tip or fewer there is nothing to page to, so next is hidden again.
        if (this.tipCount <= 1)
        {
            this.nextButton.SetActive(false);
        }
    }
    
    override internal int NextState()
    {
        if (m_quitPause)
        {
            m_quitPause = false;
            return 1001;
        }
        return StateId;
    }
    
    override internal void OnExit()
    {
        base.OnExit();
        // Both references are needed; if either is missing, the animator keeps running and no
        // camera is deactivated.
        if (this.cameraMover != null)
        {
            if (this.cameraToDeactivate != null)
            {
                Animator lAnimator = this.cameraMover.GetComponent<Animator>();
                // Rewinds the current animator state to its start before the animator is disabled.
                lAnimator.Play(lAnimator.GetCurrentAnimatorStateInfo(0).nameHash, -1, 0f);
                lAnimator.enabled = false;
                this.cameraToDeactivate.gameObject.SetActive(false);
            }
        }
    }

    // -------------------------------------------------------------------
    // Any functions that needs to be boud using protocols can be placed
    // in callback section, if this is not the case, you should
    // change it to public in this section ...
    // -------------------------------------------------------------------
    // CallBack
    public void OnCloseTutorialButtonPressed()
    {
        this.m_quitPause = true;
    }

    public void OnNextButtonPressed()
    {
        this.m_tipIndex++;
        CheckIndex();
        SwitchTip();
        if (m_tipIndex > 0)
        {
            ShowPreviousButton();
        }
        // Example with tipCount 3: next from index 0 shows tip 2 and the previous button. Next
        // from 1 reaches the last tip and hides next, and further presses stay on it.
        if (m_tipIndex == this.tipCount - 1)
        {
            HideNextButton();
        }
        else
        {
            ShowNextButton();
        }
    }

    public void OnPreviousButtonPressed()
    {
        this.m_tipIndex--;
        CheckIndex();
        SwitchTip();
        if (m_tipIndex < this.tipCount - 1)
        {
            ShowNextButton();
        }
        if (m_tipIndex == 0)
        {
            HidePreviousButton();
        }
        else
        {
            ShowPreviousButton();
        }
    }

    // -------------------------------------------------------------------
    // Local functions (function that are used only in the state have to
    // be placed in this section and have to be private) :
    //   - separation should make easier organisation
    //   - we should use function group for require usage within GameState
    // -------------------------------------------------------------------
    private void CheckIndex()
    {
        // Keeps the index in 0 to tipCount - 1, so presses past either end leave it on the first
        // or last tip.
        if (m_tipIndex < 0)
        {
            m_tipIndex = 0;
        }
        else if (m_tipIndex >= this.tipCount)
        {
            m_tipIndex = this.tipCount - 1;
        }
    }

    private void SwitchTip()
    {
        // Keys are numbered from 1: index 0 reads HUD_YOURGAMEMODE_TUTO_DESC_1 with the default
        // prefix.
        this.tipLabel.text = Localization.instance.Get(localization + (m_tipIndex + 1));
    }

    private void HideNextButton()
    {
        this.nextButton.SetActive(false);
    }

    private void HidePreviousButton()
    {
        this.previousButton.SetActive(false);
    }

    private void ShowNextButton()
    {
        this.nextButton.SetActive(true);
    }

    private void ShowPreviousButton()
    {
        this.previousButton.SetActive(true);
    }
    
}
