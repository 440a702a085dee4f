/*
 * A click hides the preview texture object if it is showing. Otherwise it closes the panel, hides
 * the ingame UI, flashes the camera, captures a screenshot and plays a sound.
 */
using UnityEngine;

public class ScreenShotCameraButton : MonoBehaviour {
	
	public GameObject uiTexutreOB;
	public CloseDestroyButton closeButton;
	
	void OnClick()
	{
		if( uiTexutreOB.activeSelf )
		{
			uiTexutreOB.SetActive(false);
		}
		else
		{
			closeButton.ForceDestroyPanel();
			GameManager.Instance.HideIngameUI();
			GameManager.Instance.GetMainCamera().GetComponent<MainCamara>().Flash();
			GameManager.Instance.CaptureScreenShot();
			GameManager.Instance.GetSoundManager().PlaySE(SoundManager.SE_SOUND_TYPE.SE_CAMERA);
		}
	}
}
