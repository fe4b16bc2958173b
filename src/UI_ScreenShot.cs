/*
 * Runs a photo mode. The UI camera and this panel move up to y 20000, the main camera narrows its
 * view, and the last saved screenshot is loaded as a preview. ScreenShot switches the decoration
 * to a stamped frame and renders the main camera to a 400x640 image. It saves that image twice and
 * asks Android's media scanner to index the gallery copy. ScreenShotFinish then reloads the
 * preview and restores the normal UI. showImg is the shared flag that ViewScreenShot flips between
 * a zoomed preview and a corner thumbnail.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TalvoLio;
using System.IO;
using EvvafenStd;

public class UI_ScreenShot : MonoBehaviour
{
    private Transform uiCam;

    private Cha_Control_House script_cha;

    private Transform myTransform;
    public Transform set_deco;
    public GameObject logo;

    private bool showImg;

    private byte[] bytes;

    private Texture2D loadedShot;

    public Transform img_shot;

    // Use this for initialization
    void Awake()
    {
        myTransform = transform;

        script_cha = GameObject.FindWithTag("Player").GetComponent<Cha_Control_House>();

        uiCam = GameObject.FindWithTag("pack_ui").transform.GetChild(0);
    }

    void OnStartUI()
    {
        // Field of view is 60 here and 80 in OnCloseUI and SnapOff; both exits also put the UI
        // camera back at y 0.
        Camera.main.fieldOfView = 60;
        uiCam.localPosition = new Vector3(0, 20000, -300);
        myTransform.localPosition = new Vector3(0, 20000, 0);

        StartCoroutine(LoadScreenShot());

        // Set true so that the ViewScreenShot call below flips it to false, which opens on the
        // small thumbnail.
        showImg = true;

        ViewScreenShot();

        set_deco.GetChild(0).gameObject.SetActive(true);
        set_deco.GetChild(1).gameObject.SetActive(false);
    }

    void OnCloseUI()
    {
        Camera.main.fieldOfView = 80;
        uiCam.localPosition = new Vector3(0, 0, -300);

    }

    void SetUI(bool _shot)
    {
        if(_shot)
        {
            set_deco.GetChild(0).gameObject.SetActive(false);
            set_deco.GetChild(1).gameObject.SetActive(true);

            // The stamped frame shows the current local time and the user's nickname.
            set_deco.GetChild(1).Find("txt_time").GetComponent<UILabel>().text = System.DateTime.Now.ToString();
            set_deco.GetChild(1).Find("txt_guildName").GetComponent<UILabel>().text = UserManager.Instance.NickName;
        }
        else
        {
            set_deco.GetChild(0).gameObject.SetActive(true);
            set_deco.GetChild(1).gameObject.SetActive(false);

            set_deco.GetChild(0).Find("bt_screenShot").gameObject.SetActive(false);
        }
    }

    public void SnapOff()
    {
        Camera.main.fieldOfView = 80;
        uiCam.localPosition = new Vector3(0, 0, -300);

        gameObject.SetActive(false);
    }

    public void ScreenShot()
    {
        SetUI(true);

        string _name = "screenshot";

        // Width and height match the Rect read below; 24 is the depth buffer bit count.
        RenderTexture rt = new RenderTexture(400, 640, 24);
        Texture2D screenShot = new Texture2D(400, 640, TextureFormat.RGB24, false);

        Camera cam = Camera.main;
        cam.targetTexture = rt;
        cam.Render();
        // ReadPixels copies from the active render texture. It must be set before the read and
        // reset afterwards, together with the camera target.
        RenderTexture.active = rt;

        screenShot.ReadPixels(new Rect(0, 0, 400, 640), 0, 0);

        RenderTexture.active = null;
        cam.targetTexture = null;
        Destroy(rt);


        byte[] bytes = screenShot.EncodeToPNG();

        string modelFileDir = Application.persistentDataPath + "/ScreenShot";
        if (!Directory.Exists(modelFileDir))
            Directory.CreateDirectory(modelFileDir);

        // The file name is fixed, so each shot overwrites the preview copy that LoadScreenShot
        // reads.
        string filename = Application.persistentDataPath + "/ScreenShot/" + _name + ".png";

        File.WriteAllBytes(filename, bytes);

        filename = "mnt/sdcard/DCIM/RogueLife/";
        // The gallery copy is named by time of day to the second, so two shots in the same second
        // share a name.
        string _addFilename = "ScreenShot_" + System.DateTime.Now.ToString("HH_mm_ss") + ".png";
        if (!Directory.Exists(filename))
            Directory.CreateDirectory(filename);

        File.WriteAllBytes(filename + _addFilename, bytes);

        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass Uri = new AndroidJavaClass("android.net.Uri");
        // Broadcasting MEDIA_SCANNER_SCAN_FILE with the file URI makes Android index the new image
        // so gallery apps can list it.
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent", new object[2] { "android.intent.action.MEDIA_SCANNER_SCAN_FILE", Uri.CallStatic<AndroidJavaObject>("parse", "file://" + filename + _addFilename) });
        currentActivity.Call("sendBroadcast", intentObject);

        GameManager.Instance.SimpleError_PosY(Localization.Get("screenshot_success") + "\n[sub]" + filename + _addFilename + "[/sub]",20000);

        Destroy(screenShot);

        StartCoroutine(ScreenShotFinish());
    }

    public void ViewScreenShot()
    {
        showImg = !showImg;
        if (showImg)
        {
            img_shot.localPosition = Vector3.zero;
            StartCoroutine(ViewScreenShotZoom());
            myTransform.Find("bt_img_on").gameObject.SetActive(false);
            myTransform.Find("bt_img_off").gameObject.SetActive(true);
        }
        else
        {
            img_shot.localScale = Vector3.one;
            img_shot.localPosition = new Vector3(-270, -490, 0);
            myTransform.Find("bt_img_on").gameObject.SetActive(true);
            myTransform.Find("bt_img_off").gameObject.SetActive(false);
            set_deco.GetChild(0).Find("bt_screenShot").gameObject.SetActive(true);
            myTransform.Find("bt_facebook").gameObject.SetActive(false);
        }
    }

    IEnumerator ViewScreenShotZoom()
    {
        if(showImg)
        {
            // Grows the image toward scale 5 at 50 units per second. From scale 1 the distance is
            // about 6.9, so this takes roughly 0.14 s. MoveTowards lands exactly on the target,
            // which ends the loop.
            while(img_shot.localScale != Vector3.one*5)
            {
                img_shot.localScale = Vector3.MoveTowards(img_shot.localScale, Vector3.one*5, Time.deltaTime * 50);
                yield return null;
            }
        }
        
    }

    IEnumerator LoadScreenShot()
    {
        if (File.Exists(Application.persistentDataPath + "/ScreenShot/screenshot.png"))
        {
            img_shot.gameObject.SetActive(true);
            WWW www = new WWW("file://" + Application.persistentDataPath + "/ScreenShot/" + "/screenshot.png");
            yield return www;

            if (string.IsNullOrEmpty(www.error))
            {
                // The previous texture is destroyed before the new one replaces it, so repeated
                // loads do not keep old textures.
                if (loadedShot != null)
                    Destroy(loadedShot);
                loadedShot = www.texture;
                img_shot.GetComponent<UITexture>().mainTexture = loadedShot;
            }    
        }
        else
        {
            img_shot.gameObject.SetActive(false);
        }
        
    }

    IEnumerator ScreenShotFinish()
    {
        // Waits one frame before reloading the preview. Then it plays a white-out flash and waits
        // another frame. Finally it returns to the normal decoration and flips showImg.
        yield return null;

        StartCoroutine(LoadScreenShot());

        script_cha.WhiteOut(0.3f);

        yield return null;

        SetUI(false);

        ViewScreenShot();
    }

    public void FacebookFeed()
    {
    }
}
