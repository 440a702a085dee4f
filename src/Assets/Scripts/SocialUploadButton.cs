/*
 * Shares the texture and typed message to Facebook, Twitter and the device's camera folder,
 * depending on which checkboxes are ticked. Facebook and Twitter may need a login first, so
 * bWaitUpload marks a pending post that the callbacks registered in Start complete. Facebook
 * results reach completionHandler, which shows a success or failure popup, closes the wait panel
 * and destroys the parent panel. The album path writes a JPEG file directly.
 */
using UnityEngine;
using System;
using System.IO;

using System.Runtime.InteropServices;

public class SocialUploadButton : MonoBehaviour {
    public GameObject parentPanel;

    public UICheckbox facebookCheck;
    public UICheckbox twitterCheck;
    public UICheckbox albumCheck;

    public UIInput input;

    public UITexture uiTexture;

    /// <summary>
    /// True while a post is waiting on a login or permission callback.
    /// </summary>
    private bool bWaitUpload;
    private bool _hasPublishPermission;
    private bool _hasPublishActions;

    [DllImport("__Internal", EntryPoint = "_ScreenshotWriteToAlbum")]
    private static extern void _ScreenshotWriteToAlbum(string filename);

    void completionHandler(string error, object result)
    {
        GameObject newPanel = null;

        if (error != null && error != string.Empty)
        {
            newPanel = GameManager.Instance.GetUiPanelManager().PopupPanel(UiPanelManager.UI_PANEL.POPUP_MESSAGE);
            newPanel.GetComponent<PopupMessagePanel>().PopupMessage(PopupMessagePanel.SYSTEM_POPUP.SYSTEM_UPLOAD_FAIL, null);

            Debug.Log("upload error : " + error);

            GameManager.Instance.GetUiPanelManager().CloseWaitPanel();
            GameManager.Instance.GetUiPanelManager().NotifyAndDestroy(parentPanel);
        }
        else
        {
            Debug.Log("upload succeed");
            newPanel = GameManager.Instance.GetUiPanelManager().PopupPanel(UiPanelManager.UI_PANEL.POPUP_MESSAGE);
            newPanel.GetComponent<PopupMessagePanel>().PopupMessage(PopupMessagePanel.SYSTEM_POPUP.SYSTEM_UPLOAD_SUCCESS, null);

            // Only successful uploads count toward social statistics and missions.
            StatisticsManager.Instance.AddSocialCount();
            MissionManager.Instance.CheckMissionComplete();
            
            GameManager.Instance.GetUiPanelManager().CloseWaitPanel();
            GameManager.Instance.GetUiPanelManager().NotifyAndDestroy(parentPanel);
        }

    }

    void loginSucceeded(string username)
    {
        Debug.Log("Successfully logged in to Twitter: " + username);

        // Posts only when a Twitter upload was held back waiting for this login.
        if (bWaitUpload)
        {
            Texture2D tex = (Texture2D)uiTexture.mainTexture;
            byte[] pngData = tex.EncodeToPNG();

            TwitterAndroid.postStatusUpdate(input.label.text, pngData);

            bWaitUpload = false;
        }
    }
	
    void Start()
    {
        FacebookAndroid.init(true);

        // After publish permissions are granted, refresh both permission flags from the session
        // and send the pending image.
        FacebookManager.reauthorizationSucceededEvent += () =>
        {
            _hasPublishPermission = FacebookAndroid.getSessionPermissions().Contains("publish_stream");
            _hasPublishActions = FacebookAndroid.getSessionPermissions().Contains("publish_actions");

            if (bWaitUpload)
            {
                this.PostImage();
                bWaitUpload = false;
            }
        };

        FacebookManager.sessionOpenedEvent += () =>
        {
            // Without a recorded publish permission the image can't be posted, so publish
            // permissions are requested and the reauthorization handler above resumes the post.
            if (_hasPublishPermission && this.bWaitUpload)
            {
                this.PostImage();
            }
            else
            {
                string[] permissions = { "publish_actions", "publish_stream" };
                FacebookAndroid.reauthorizeWithPublishPermissions(permissions, FacebookSessionDefaultAudience.Everyone);
            }
        };
        
        TwitterAndroid.init("YOUR_TWITTER_CONSUMER_KEY", "YOUR_TWITTER_CONSUMER_SECRET");
        TwitterManager.loginSucceededEvent += loginSucceeded;

        
    }

    void OnClick()
    {
        // Tracks whether a networked upload started, which decides between showing the wait panel
        // and closing right away.
        bool bSwitch = false;
        if (facebookCheck.isChecked)
        {
            FacebookUpload();
            bSwitch = true;
        }

        if (twitterCheck.isChecked)
        {
            TwitterUpload();
            bSwitch = true;            
        }

        if (albumCheck.isChecked)
        {
            AlbumUpload();
            
        }

        // An album-only save finishes synchronously, so the panel closes at once; with nothing
        // ticked nothing happens.
        if (bSwitch)
        {
            GameManager.Instance.GetUiPanelManager().PopupPanel(UiPanelManager.UI_PANEL.WAIT);
        }
        else if (albumCheck.isChecked)
        {
            GameManager.Instance.GetUiPanelManager().NotifyAndDestroy(parentPanel);
        }


        
    }

    void FacebookUpload()
    {
        // Without a valid session, log in first and let the session and reauthorization handlers
        // post once ready.
        if (!FacebookAndroid.isSessionValid())
        {
            string[] permissions = { "email" };
            FacebookAndroid.loginWithReadPermissions(permissions);

                bWaitUpload = true;
        }
        else
        {
            PostImage();
        }

       
    }

    void PostImage()
    {
        Texture2D tex = (Texture2D)uiTexture.mainTexture;
        byte[] pngData = tex.EncodeToPNG();

        if (_hasPublishPermission)
        {
            Facebook.instance.postImage(pngData, input.label.text, completionHandler);
        }
    }

    void TwitterUpload()
    {
        
        if(!TwitterAndroid.isLoggedIn())
        {
            TwitterAndroid.showLoginDialog();
        }
        else
        {
            Texture2D tex = (Texture2D)uiTexture.mainTexture;
            byte[] pngData = tex.EncodeToPNG();

            TwitterAndroid.postStatusUpdate(input.label.text, pngData);

            bWaitUpload = true;
        }
    }

    /// <summary>
    /// For a dataPath of /a/App.app/Data, removing the last five characters gives /a/App.app,
    /// cutting at the last slash gives /a, and the result is /a/Documents/.
    /// </summary>
    string GetDocumentsPath()
    {

        string tPathAppData = Application.dataPath;
        tPathAppData = tPathAppData.Substring(0, tPathAppData.Length - 5);
        tPathAppData = tPathAppData.Substring(0, tPathAppData.LastIndexOf("/"));
        return tPathAppData + "/Documents/";
    }

    /// <summary>
    /// Builds a timestamped PNG path in that folder, e.g. width 640 and height 960 yield a name
    /// like screen_640x960_ followed by the current date and time.
    /// </summary>
    public string ScreenShotNameByDate(int width, int height)
    {
        return string.Format("{0}/screen_{1}x{2}_{3}.png",
                                GetDocumentsPath(), width, height, System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
    }

    public string ScreenShotName()
    {
        return string.Format("{0}/screenshot.png",
                                GetDocumentsPath());
    }


    /// <summary>
    /// Encodes the texture as JPEG with 75 passed to the encoder and writes it under DCIM/Camera.
    /// </summary>
    void AlbumUpload()
     {
        Texture2D tex = (Texture2D)uiTexture.mainTexture;

        JPGEncoder encoder = new JPGEncoder(tex, 75);

        string fileName = string.Format("ei_screenshot_{0}.jpg", System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
        // Goes four folders up from the persistent data path, then into DCIM/Camera.
        string path = Application.persistentDataPath + "/../../../../DCIM/Camera/" + fileName;

        System.IO.File.WriteAllBytes(path, encoder.GetBytes());
        
        GameManager.Instance.RefreshGallery();

        Debug.Log(fileName);
            
     }

    
}
