/*
 * Saves a 128-pixel portrait of a knight. CaptureKnightImage starts a coroutine that clones the
 * knight's body, poses the clone in front of rdCam with captureMotion, renders it once into a
 * RenderTexture and writes the pixels as a PNG under persistentDataPath/knights, named by
 * GetCaptureImgName. The original body can then be destroyed, and for the player's own knight the
 * character slot is refreshed afterward.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using GameAsset;

public class RenderKnightImage : MonoBehaviour
{
    private int size = 128;
    public Camera rdCam;
    private Cha_Control_House script_cha;
    public RuntimeAnimatorController captureMotion;
    private void Awake()
    {
        script_cha = GameObject.FindWithTag("Player").GetComponent<Cha_Control_House>();
    }

    public void CaptureKnightImage(TalvoLio.KnightPlayer knightPlayer, bool _destroyBody)
    {
        StartCoroutine(CaptureImageAsync(knightPlayer, _destroyBody));
    }
    IEnumerator CaptureImageAsync(TalvoLio.KnightPlayer knightPlayer, bool _destroyBody)
    {
        yield return null;

        Transform bodyTrans = knightPlayer.body;
        if (bodyTrans == null) yield break;

        if (knightPlayer.playerType == eKnightPlayerType.MyKnight)
        {
            // Outdoor mode is switched off on the original before cloning, so the clone copies
            // that state.
            bodyTrans.GetComponent<Cha_AI_House>().SetOutDoor(false);
        }
        else if (knightPlayer.playerType == eKnightPlayerType.FriendKnight)
        {
            bodyTrans.GetComponent<Cha_AI_House_Friend>().SetOutDoor(false);
        }

        Transform captureKnight = (Transform)Instantiate(bodyTrans);

        // Strips the house AI component from the clone before it is posed.
        Destroy(captureKnight.GetComponent<Cha_AI_House>());

        string filename = knightPlayer.GetCaptureImgName();
        saveRenderTexture(filename, captureKnight, knightPlayer.assetData._sex);

        if (_destroyBody)
        {
            Destroy(bodyTrans.gameObject);
        }
        if (knightPlayer.playerType == eKnightPlayerType.MyKnight)
        {
            script_cha.RefreshCharacterSlot_Index(knightPlayer);
        }
    }

    private void saveRenderTexture(string filename, Transform _captureKnight, int _sex)
    {
        _captureKnight.GetComponent<Animator>().runtimeAnimatorController = captureMotion;
        // A _sex of 0 places the clone 0.1 units higher than any other value.
        if (_sex == 0)
        {
            _captureKnight.position = new Vector3(-10, 30.1F, 0);
        }
        else
        {
            _captureKnight.position = new Vector3(-10, 30, 0);
        }
        _captureKnight.rotation = Quaternion.Euler(0, -10, 0);

        RenderTexture rt = new RenderTexture(size, size, 24);
        Texture2D renderdTexture = new Texture2D(size, size, TextureFormat.ARGB32, false);
        // 랜더링 시작
        rdCam.gameObject.SetActive(true);
        rdCam.targetTexture = rt;
        // Render draws immediately into rt. ReadPixels then copies from the active RenderTexture,
        // which is reset to null afterward.
        rdCam.Render();
        RenderTexture.active = rt;
        renderdTexture.ReadPixels(new Rect(0, 0, size, size), 0, 0);
        RenderTexture.active = null;
        rdCam.targetTexture = null;
        rdCam.gameObject.SetActive(false);

        Destroy(rt);

        if (_captureKnight != null)
        {
            // Moved out of view because Destroy takes effect only at the end of the frame.
            _captureKnight.position = Vector3.up * 1000;
            Destroy(_captureKnight.gameObject);
        }
        
        byte[] bytes = renderdTexture.EncodeToPNG();

        // 폴더 없을때 예외처리
        if (!Directory.Exists(Application.persistentDataPath + "/knights"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/knights");
        }

        // Overwrites any existing file with the same name.
        File.WriteAllBytes(Application.persistentDataPath + "/knights/" + filename + ".png", bytes);

        Destroy(renderdTexture);
    }
}
