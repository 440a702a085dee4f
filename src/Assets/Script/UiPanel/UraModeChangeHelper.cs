/*
 * Flips a panel between a normal side and a dark side using a "RotateY" animation on this object
 * and on the illust object's "character" child. ChangePanel plays the rotation forward, toggles
 * bDark and switches which message boxes are visible. Update then waits for this object's
 * animation to finish, swaps the illustration, and plays the same clip backwards. OnEnable and
 * Reset return everything to the normal side.
 */
using UnityEngine;

public class UraModeChangeHelper : MonoBehaviour {

    public UISprite windowSprite;

    public GameObject illustObject;

    private bool bRotatePanel = false;

    private bool bDark = false;

    private string originalCharacterName = null;

    private float checkTime;

    public GameObject yamiTextBox_1;
    public GameObject yamiTextBox_2;
    public GameObject basicMessageBox;

    public UICenterOnChild _centerGrid;

    public UILabel[] TextLabelArray;

    private void Update ()
    {
        if(bRotatePanel)
        {
            // Polled every frame while bRotatePanel is set; only this object's animation is
            // checked, not the character's.
            if(!animation.IsPlaying("RotateY"))
            {
                windowSprite.gameObject.SetActive(false);
                windowSprite.gameObject.SetActive(true);

                illustObject.GetComponent<BoatItem>().ChangeCharacterIllust(bDark);

                ChangeTextColor(bDark);

                StartRevertAnimation(animation);
                StartRevertAnimation(illustObject.transform.FindChild("character").animation);

                bRotatePanel = false;
            }
        }
    }

    public void ChangePanel()
    {
        StartAnimation(animation);
        StartAnimation(illustObject.transform.FindChild("character").animation);

        bRotatePanel = true;
        bDark = !bDark;

        if(bDark)
        {
            yamiTextBox_1.SetActive( true );
            yamiTextBox_2.SetActive( false );
            basicMessageBox.SetActive( false );
        }
        else
        {
            yamiTextBox_1.SetActive( false );
            yamiTextBox_2.SetActive( false );
            basicMessageBox.SetActive( true );
        }

        Debug.Log("chage pane");
   }

    private void StartAnimation(Animation anim)
    {
        anim["RotateY"].speed = 2f;
        // Rewinding to 0 before Stop and Play restarts the clip from the beginning even if a
        // rotation is already running.
        anim["RotateY"].time = 0;
        anim.Stop();
        anim.Play("RotateY");
    }

    private void StartRevertAnimation( Animation anim )
    {
        // A negative speed with time set to the clip length plays the clip from its end to its
        // start at the same doubled rate, undoing the forward rotation.
        anim["RotateY"].speed = -2f;
        anim["RotateY"].time = anim["RotateY"].length;
        anim.Play("RotateY");
    }

    private void ChangeTextColor( bool _bDark )
    {
    }

    public void Reset(BoatItem.BOAT_ITEM stage)
    {
        illustObject.GetComponent<BoatItem>().Reset();
        bDark  = false;
        ChangeTextColor(bDark);

        // 表（初期値）に
        yamiTextBox_1.SetActive( false );
        yamiTextBox_2.SetActive( false );
        basicMessageBox.SetActive( true );
    }

    /// <summary>
    /// Moves from the first dark text box to the second; it does not touch basicMessageBox or
    /// bDark.
    /// </summary>
    public void UraNext()
    {
        yamiTextBox_1.SetActive( false );
        yamiTextBox_2.SetActive( true );
    }

    private void OnEnable()
    {
        // Falls back to STAGE_0 when the centering grid has no centered object yet.
        if ( _centerGrid.centeredObject )
        {
            Reset( _centerGrid.centeredObject.GetComponent<BoatItem>().boatIndex );
        }
        else
        {
            Reset( BoatItem.BOAT_ITEM.STAGE_0 );
        }
    }
}
