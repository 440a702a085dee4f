/*
 * Runs the opening logo sequence frame by frame. It fades the logo in, holds it for TargetTime
 * seconds, and fades it out. Once the logo is hidden it activates orenoMinato, destroys the logo
 * and frees memory. bShow picks the fade direction, CurTime counts the hold, and bLogoAnimation
 * stops all work once the sequence ends.
 */
using UnityEngine;

public class LogoManager : MonoBehaviour {

    public MainCamara mainCamera;
    private float CurTime;
    public UITexture pelritiaLogo;
    public GameObject background;
    public GameObject orenoMinato;

    private const float ALPHA_SPEED = 10.0f;
    public float TargetTime = 2.0f;

    private bool bLogoAnimation = true;

    private bool bShow = true;
	void Awake() {
        pelritiaLogo.alpha = 1.0f;
	}
    void Start () {
        pelritiaLogo.alpha = 1.0f;
	}

    public void SkipDisplayTitle()
    {
        if (!bLogoAnimation)
        {
            return;
        }
        // Skipping while the logo is visible hides it, and Update then needs two frames to finish.
        // If the logo is already hidden, the next frame finishes.
        if (pelritiaLogo.gameObject.activeSelf)
        {
            pelritiaLogo.gameObject.SetActive(false);
            bShow = true;
        }
        else
        {
            bShow = false;
        }
    }

	void Update () {
        if (!bLogoAnimation)
        {
            return;
        }
        if (pelritiaLogo.gameObject.activeSelf)
        {
            if (bShow)
            {
                pelritiaLogo.alpha += Time.deltaTime * 0.6f;
                if (pelritiaLogo.alpha > 1.0f)
                {
                    pelritiaLogo.alpha = 1.0f;
                }
                // The alpha starts at 1, so the hold begins at once. With TargetTime 2 the logo
                // stays for about 2 seconds, then fades out at 1 per second.
                if (pelritiaLogo.alpha == 1.0f)
                {
                    CurTime += Time.deltaTime;
                    if (CurTime > TargetTime)
                    {
                        CurTime = 0.0f;
                        bShow = false;
                    }
                }
            }
            else
            {
                pelritiaLogo.alpha -= Time.deltaTime;
                if (pelritiaLogo.alpha < 0.0f)
                {
                    pelritiaLogo.alpha = 0.0f;
                }
                if (pelritiaLogo.alpha == 0.0f)
                {
                    bShow = true;
                    pelritiaLogo.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            // With bShow still true, one frame is spent clearing it; the following frame does the
            // teardown.
            if (bShow)
            {
                CurTime = 0.0f;
                bShow = false;
            }
            else
            {
                CurTime = 0.0f;
                bShow = false;
                bLogoAnimation = false;

                orenoMinato.SetActive(true);
                Destroy(pelritiaLogo.gameObject);
                Resources.UnloadUnusedAssets();
                System.GC.Collect();
            }
        }
	}


}
