/*
 * Plays a scripted story scene over black letterbox covers. CheckStory gathers the GuildStory rows
 * for the current story index and, if there are any, turns the cover on and starts ShowStory,
 * which steps through the rows one by one, driving the house camera, image, labels and character.
 * SetCoverOn slides the covers in or out through CoverShowOn and CoverShowOff, and both coroutines
 * re-check cinemaOn every frame and quit if it flips mid-slide. After the last row, ShowStory
 * finishes the story and calls Skip, which hides the labels and slides the covers out, restoring
 * UI and player control.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameAsset;

public class CinematicShow : MonoBehaviour
{
    public Transform bg_black;

    private Cha_Control_House script_cha;
    private bool cinemaOn = false;
    private UI_House script_ui;

    /// <summary>
    /// Overwritten with each row's _chaPosX before the camera is moved.
    /// </summary>
    private float dx = 115;

    /// <summary>
    /// Cover slide speed in local units per second, passed to MoveTowards.
    /// </summary>
    private int coverSpeed = 1000;

    private void Awake()
    {
        script_cha = GameObject.FindWithTag("Player").GetComponent<Cha_Control_House>();
        script_ui = GameObject.FindWithTag("ui").GetComponent<UI_House>();
    }
    private void ShowSkipButton(bool _on)
    {
        bg_black.Find("bt_skip").gameObject.SetActive(_on);
    }

    public bool CheckStory()
    {
        int storyIndex = GameManager.Instance.GetStoryIndex();
        // Negative indexes return false without touching the scene.
        if (storyIndex < 0) return false;

		int _max = EvvafenStd.Singleton<AssetManager>.Instance.GuildStory.GetCount();
        List<GameAsset.AssetStory> assetStoryList = new List<GameAsset.AssetStory>();
        for (int i = 0; i < _max; ++i)
        {
            GameAsset.AssetStory story = EvvafenStd.Singleton<AssetManager>.Instance.GuildStory[i];
            if (story._index == storyIndex)
            {
                assetStoryList.Add(story);
            }
        }
        // With no matching rows nothing is shown and the cover is left as it was.
        if (assetStoryList.Count == 0) return false;

        this.SetCoverOn(true);

        // Passes the row count as _subIndex, so ShowStory plays every collected row in list order.
        StartCoroutine(ShowStory(assetStoryList, storyIndex, assetStoryList.Count));

        return true;
    }

    private IEnumerator ShowStory(List<GameAsset.AssetStory> _assetStory, int _mainIndex, int _subIndex)
    {
        // Defers the first row by one frame after CheckStory returns.
        yield return null;

        Transform txt_story = bg_black.Find("txt_story");
        Transform txt_speech = bg_black.Find("txt_speech");

        Transform img = bg_black.Find("img");

        Camera_Main_House script_cam = Camera.main.GetComponent<Camera_Main_House>();
        for (int i = 0; i < _subIndex; ++i)
        {
            dx = _assetStory[i]._chaPosX;
            script_cam.SetPosX_Direct(dx);

            float duration = _assetStory[i]._duration;
            // Skipping unlocks once 0.8 seconds have passed. A 3-second row counts down from 3,
            // any key advances it only after duration drops below 2.2, and otherwise it ends when
            // duration goes negative.
            float skipDuration = duration - 0.8f;
            bool next = false;

            // Rows with an image fade it in toward white starting at 1.3 scale, which the wait
            // loop eases toward 1. Rows without one tween it to clear.
            if (_assetStory[i]._imgName != string.Empty)
            {
                img.gameObject.SetActive(true);
                img.GetComponent<UITexture>().mainTexture = Resources.Load("story/" + _assetStory[i]._imgName) as Texture;
                img.GetComponent<TweenColor>().tweenFactor = 0;
                img.GetComponent<TweenColor>().to = Color.white;
                img.localScale = Vector3.one * 1.3f;
            }
            else
            {
                img.GetComponent<TweenColor>().to = Color.clear;
            }
            img.GetComponent<TweenColor>().PlayForward();

            // Localization key per row, for example story2_0 for the first row of story 2.
            string txt = "story" + _mainIndex + "_" + i;
            // _cha selects the mode: positive drives the character's speech bubble, negative fills
            // the speech label, and zero fills the narration label.
            if (_assetStory[i]._cha > 0)
            {
                txt_speech.gameObject.SetActive(false);
                script_cha.StorySpeech((short)_assetStory[i]._cha, txt, (eEmotionKind)_assetStory[i]._emotion);
                if (_assetStory[i]._motion >= 0)
                {
                    script_cha.RndMotionReady(_assetStory[i]._motion);
                }
                // Holds the row until the character change finishes, so the row timer starts only
                // afterward.
                while (script_cha.IsChangingCha())
                {
                    yield return null;
                }
            }
            else if (_assetStory[i]._cha < 0)   // 대사
            {
                txt_speech.gameObject.SetActive(true);
                txt_story.gameObject.SetActive(false);
                txt_speech.GetComponent<UILabel>().text = Localization.Get(txt);
                txt_speech.GetComponent<UILabel>().fontSize = _assetStory[i]._fontSize;
                Vector3 pos = txt_speech.localPosition;
                pos.x = _assetStory[i]._txtPosX;
                txt_speech.localPosition = pos;
                script_cha.MainKnightEmotion((eEmotionKind)_assetStory[i]._emotion);
            }
            else
            {
                // 해설
                txt_speech.gameObject.SetActive(false);
                txt_story.gameObject.SetActive(true);
                txt_story.GetComponent<UILabel>().text = Localization.Get(txt);
                txt_story.GetComponent<UILabel>().fontSize = _assetStory[i]._fontSize;
                txt_story.GetComponent<TweenColor>().tweenFactor = 0;
                txt_story.GetComponent<TweenColor>().PlayForward();
            }
            // Motion and look position are applied for every mode, after the mode-specific setup.
            script_cha.RndMotionReady(_assetStory[i]._motion);
            script_cha.SetLookPos(_assetStory[i]._lookX);

            while (next == false)
            {
                if (duration < 0) next = true;
                else if(duration < skipDuration && Input.anyKeyDown) next = true;
                // The image zoom eases toward scale 1 by a fraction of Time.deltaTime each frame,
                // so it slows as it nears 1.
                if (img.gameObject.activeInHierarchy)
                {
                    img.localScale = Vector3.Lerp(img.localScale, Vector3.one, Time.deltaTime);
                }
                duration -= Time.deltaTime;
                yield return null;
            }

            
            
            // Fades the outgoing row's narration and image over a fixed 0.4 seconds before the
            // next row starts, while the zoom keeps easing.
            txt_story.GetComponent<TweenColor>().PlayReverse();
            if (_assetStory[i]._imgName != string.Empty)
            {
                img.GetComponent<TweenColor>().PlayReverse();
            }
            duration = 0.4f;
            while (duration > 0)
            {
                yield return null;
                duration -= Time.deltaTime;
                img.localScale = Vector3.Lerp(img.localScale, Vector3.one, Time.deltaTime);
            }
        }
        // Both finish calls run before Skip hides the labels and retracts the covers.
        GameManager.Instance.FinishStory();
        script_cha.FinishStory();

        Skip();
    }
    /// <summary>
    /// Hides the story labels and image, then turns the cover off, which starts CoverShowOff when
    /// the object is active.
    /// </summary>
    public void Skip()
    {
        bg_black.Find("txt_story").gameObject.SetActive(false);
        bg_black.Find("txt_speech").gameObject.SetActive(false);
        bg_black.Find("img").gameObject.SetActive(false);
        SetCoverOn(false);
    }
    public void SetCoverOn(bool _on)
    {
        // A call with the current state is ignored, so each slide coroutine starts at most once
        // per change.
        if (cinemaOn == _on) return;
        cinemaOn = _on;
        
        bg_black.Find("txt_story").gameObject.SetActive(false);
        bg_black.Find("txt_speech").gameObject.SetActive(false);
        bg_black.Find("img").gameObject.SetActive(false);
        // Activated first because Unity cannot start a coroutine on an inactive GameObject.
        this.gameObject.SetActive(true);

        if (_on)
        {
            EvvafenStd.Singleton<UI_Control>.Instance.CloseAllUI();
            script_ui.UnuseUIOff(true);
            script_ui.HideTopBar(true);
            script_cha.SetStopControl(true);
            StartCoroutine(CoverShowOn());
        }
        else
        {
            // If the object is inactive no slide-out runs, and with it the UI and control restore
            // in CoverShowOff is skipped.
            if (this.gameObject.activeInHierarchy)
            {
                StartCoroutine(CoverShowOff());
            }
        }
    }

    private IEnumerator CoverShowOn()
    {
        Transform cover_top = bg_black.Find("bg_h");
        Transform cover_bottom = bg_black.Find("bg_b");
        bg_black.gameObject.SetActive(true);
        cover_top.localPosition = Vector3.up * (-1200);
        cover_bottom.localPosition = Vector3.up * (1200);
        // Each cover starts 400 units from its target and moves at coverSpeed, so at the default
        // 1000 both arrive after 0.4 seconds. MoveTowards lands exactly on the target, which ends
        // the exact-equality loop.
        while (cover_top.localPosition.y != -800 && cover_bottom.localPosition.y != 800)
        {
            // Stops sliding in if the cover was turned off in the meantime.
            if (cinemaOn== false) yield break;
            cover_top.localPosition = Vector3.MoveTowards(cover_top.localPosition, Vector3.up * (-800), Time.deltaTime * coverSpeed);
            cover_bottom.localPosition = Vector3.MoveTowards(cover_bottom.localPosition, Vector3.up * (800), Time.deltaTime * coverSpeed);
            yield return null;
        }
    }

    private IEnumerator CoverShowOff()
    {
        Transform cover_top = bg_black.Find("bg_h");
        Transform cover_bottom = bg_black.Find("bg_b");

		// Runs before the slide, so the area index is refreshed even if the slide-out is cut
		// short.
		script_ui.RefreshAreaIndex();

		while (cover_top.localPosition.y != -1200 && cover_bottom.localPosition.y != 1200)
        {
            // Aborts if the cover is turned back on, leaving the hidden UI and stopped control in
            // place.
            if (cinemaOn == true) yield break;
            cover_top.localPosition = Vector3.MoveTowards(cover_top.localPosition, Vector3.up * (-1200), Time.deltaTime * coverSpeed);
            cover_bottom.localPosition = Vector3.MoveTowards(cover_bottom.localPosition, Vector3.up * (1200), Time.deltaTime * coverSpeed);
            yield return null;
        }
        // UI and control come back only after both covers are fully out.
        bg_black.gameObject.SetActive(false);

        script_ui.UnuseUIOff(false);
        script_ui.HideTopBar(false);
        script_cha.SetStopControl(false);

        this.gameObject.SetActive(false);

		// The main character is released only when the UI is not in battle-ready state.
		if (!script_ui.IsBattleReady()) script_cha.ReleaseMainCha();
    }

    public void SetCoverOn_Delay(float _delay, GameObject _callBackTarget)
    {
        // Activated here too, because the coroutine below is started on this object before
        // SetCoverOn runs.
        this.gameObject.SetActive(true);
        StartCoroutine(SetCoverOn_DelayCoroutine(_delay, _callBackTarget));
    }

    /// <summary>
    /// Shows the cover for _delay seconds. The off call then slides it out if the object is still
    /// active.
    /// </summary>
    public IEnumerator SetCoverOn_DelayCoroutine(float _delay, GameObject _callBackTarget)
    {
        SetCoverOn(true);
        yield return new WaitForSeconds(_delay);
        SetCoverOn(false);
    }
}
