/*
 * Shows a world map that toggles between worlds 1 and 2, with a localized title and info text
 * keyed by world number. Next and Prev start a slide animation and flip worldIndex, and moveOn
 * blocks further input until the slide ends. Entering world 1 closes this window, while world 2
 * shows an error message instead. Closing turns off the background pattern and opens stage
 * exploration on UI_House.
 */
using UnityEngine;
using System.Collections;
using EvvafenStd;

public class UI_World : MonoBehaviour
{
    UI_House script_UI_House = null;
    public Transform map;

    /// <summary>
    /// True while Slide runs; Next and Prev do nothing during that time.
    /// </summary>
    bool moveOn             = false;
    int worldIndex          = 1;

    void Awake()
    {
        script_UI_House = GameObject.FindWithTag( "ui" ).GetComponent <UI_House>();
    }


    void OnStartUI()
    {
        moveOn      = false;
        script_UI_House.SetBg_pattern( true, 1 );
        map.GetChild(0).Find( "txt_mapInfo" ).GetComponent <UILabel>().text     = Localization.Get( "World Map Info" + worldIndex );

        transform.Find( "txt_title" ).GetComponent <UILabel>().text             = Localization.Get( "World Map" + worldIndex );
    }

    void OnCloseUI()
    {
        script_UI_House.SetBg_pattern( false, 1 );
        script_UI_House.UIOn_StageExplore();
    }


    public void EnterWorld()
    {
        switch( worldIndex ) {
            case 1:
                UI_Control.Instance.CloseUI( eGUISetID.World );
                break;

            case 2:
                GameManager.Instance.SimpleError( "build_info16" );
                break;
        }
    }


    public void NextWorld()
    {
        if( moveOn ) return;
        StartCoroutine( Slide( 1 ) );

        // 1%2+1=2 and 2%2+1=1, so both directions just toggle. The index changes after Slide
        // yields its first frame, so labels set mid-slide already use the new world.
        worldIndex              = worldIndex%2 + 1;
    }


    public void PrevWorld()
    {
        if( moveOn ) return;
        StartCoroutine( Slide( -1 ) );

        worldIndex              = worldIndex%2 + 1;
    }



    IEnumerator Slide( int _dir )
    {
        moveOn = true;

        // The map eases toward 700*dir off-screen until past 600. It then jumps to the opposite
        // side (+600 for dir 1), so the new world enters from the other edge, and eases back until
        // within 10 of centre before snapping to zero.
        while( Mathf.Abs( map.localPosition.x ) < 600f ) {
            map.localPosition       = Vector3.Lerp( map.localPosition, Vector3.right * -700f * _dir, Time.deltaTime*10f );
            yield return null;
        }

        map.localPosition               = Vector3.right * 600f * _dir;

        map.GetComponent <UISprite>().spriteName                                = "image_stage" + worldIndex;
        map.GetChild(0).Find( "txt_mapInfo" ).GetComponent <UILabel>().text     = Localization.Get( "World Map Info" + worldIndex );
        transform.Find( "txt_title" ).GetComponent <UILabel>().text             = Localization.Get( "World Map" + worldIndex );

        while( Mathf.Abs( map.localPosition.x ) > 10f ) {
            map.localPosition       = Vector3.Lerp( map.localPosition, Vector3.zero, Time.deltaTime*10f );
            yield return null;
        }

        map.localPosition   = Vector3.zero;
        moveOn              = false;
    }
}
