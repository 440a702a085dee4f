/*
 * Shows full-screen colour overlays on the game view through OnGUI by stretching one 1x1 texture
 * across the screen. A Flash call starts a timed flash whose alpha FlashUpdate ramps up and then
 * down each frame. BackgroundOn instead holds a fixed colour until BackgroundOff is called. Awake
 * also hands this object's Camera to GameManager.
 */
using UnityEngine;

public class MainCamara : MonoBehaviour
{

    // 카메라
    private Camera mainCamera = null;

    private float flashCurTime = 0f;
    private float flashTargetTime = 1f;
    private bool bFlash = false;

    private Texture2D flashTexture = null;
    private Color flashColor;


    // Background Mode
    private bool bBackgroundMode = false;


    // Flash픽셀 그림
    private Rect flashDrawRect;


    void Awake()
    {

        mainCamera = GetComponent<Camera>();

        // When no Camera is found, Awake returns here, before the texture is built and before
        // anything is registered with GameManager.
        if (mainCamera == null)
        {
            Debug.LogError("MainCamera is null");
            return;
        }

        if (flashTexture == null)
        {
            flashTexture = new Texture2D(1, 1, TextureFormat.RGBA32, false);
            flashColor = Color.white;
            flashTexture.SetPixel(1, 1, flashColor);

            flashDrawRect = new Rect(1, 1, Screen.width, Screen.height);
        }

        GameManager.Instance.SetMainCamera(mainCamera);
    }

    /// <summary>
    /// Each Flash overload restarts the timer at 0.01 and sets bFlash, so a call made during a
    /// running flash starts it over with the new colour and length.
    /// </summary>
    public void Flash(Color _color, float _time)
    {
        flashColor = _color;
        flashTexture.SetPixel(1, 1, flashColor);

        flashTargetTime = _time;
        flashCurTime = 0.01f;
        bFlash = true;

    }


    public void Flash()
    {
        flashColor = Color.white;
        flashTexture.SetPixel(1, 1, flashColor);

        flashTargetTime = 0.5f;

        flashCurTime = 0.01f;
        bFlash = true;

    }

    public void Flash(float targetTime)
    {
        flashColor = Color.white;
        flashTexture.SetPixel(1, 1, flashColor);

        flashTargetTime = targetTime;

        flashCurTime = 0.01f;
        bFlash = true;

    }

    void Update()
    {
        FlashUpdate();
    }

    void FlashUpdate()
    {
        if (bFlash == false)
            return;

        flashCurTime += Time.deltaTime;

        // Alpha rises linearly over the first half of the flash and falls over the second. With a
        // 1 second target, 0.25 s gives 0.25/0.5 = 0.5 and 0.75 s gives (1 - 0.75)/0.5 = 0.5.
        if (flashCurTime < flashTargetTime * 0.5f)
        {
            flashColor.a =  (flashCurTime) / (flashTargetTime * 0.5f);
        }
        else
        {
            flashColor.a = (flashTargetTime - flashCurTime) / (flashTargetTime * 0.5f);
        }

        // Once elapsed time reaches the target, bFlash is cleared and OnGUI stops drawing the
        // flash.
        if(flashTargetTime <= flashCurTime)
        {
            bFlash = false;
            flashCurTime = 0.01f;
        }

        flashTexture.SetPixel(1, 1, flashColor);
        flashTexture.Apply();

    }

    private void OnGUI()
    {
        if(bFlash)
        {
            GUI.DrawTexture(flashDrawRect, flashTexture, ScaleMode.StretchToFill, true);
        }

        // Background mode draws the same texture as the flash, so it shows whatever colour was
        // last written to that pixel.
        if(bBackgroundMode)
        {
            GUI.DrawTexture(flashDrawRect, flashTexture, ScaleMode.StretchToFill, true);
        }
    }

    /// <summary>
    /// Builds the texture here too, so this works even if it is called before Awake has created it.
    /// </summary>
    public void BackgroundOn(Color color)
    {
        if (flashTexture == null)
        {
            flashTexture = new Texture2D(1, 1, TextureFormat.RGBA32, false);
            flashColor = Color.white;
            flashTexture.SetPixel(1, 1, flashColor);

            flashDrawRect = new Rect(1, 1, Screen.width, Screen.height);
        }

        flashTexture.SetPixel(1, 1, color);
        flashTexture.Apply();
        bBackgroundMode = true;
    }


    public void BackgroundOff()
    {
        bBackgroundMode = false;
    }
}
