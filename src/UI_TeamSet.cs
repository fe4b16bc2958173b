/*
 * Lets the player pick a knight team for whichever of the PvP or Defense mode windows is open. An
 * upper grid of twelve owned-knight portraits is indexed by KnightManager's knight list. Clicking
 * one appends that knight to teamKnightPlayer, clicking a team slot removes its member, and both
 * grids are then fully redrawn. Team size is max, set to the knight count when the window opens,
 * and slots at or beyond it are drawn locked. The team is written back to GuildManager or
 * KnightManager only by SaveTeam, which needs exactly max members, or by AutoSet.
 */
using UnityEngine;
using System.Collections.Generic;

using TalvoLio;
using EvvafenStd;

public class UI_TeamSet : MonoBehaviour 
{
    public GameObject icon_portrait;
    public GameObject icon_portrait_num;

    Transform set_knightPosess = null;
    Transform set_cha_ready    = null;

    /// <summary>
    /// Twelve owned-knight portraits; team_portrait holds the twelve team slots.
    /// </summary>
    Transform[] c_portrait      = new Transform[ 12 ];
    Transform[] team_portrait   = new Transform[ 12 ];

    /// <summary>
    /// Chosen knights in slot order, without duplicates; list position is the team slot number.
    /// </summary>
    List<KnightPlayer> teamKnightPlayer   = new List<KnightPlayer>();

    Transform myTransform = null;
    /// <summary>
    /// Team size; 2 until OnStartUI replaces it with the knight count.
    /// </summary>
    int max = 2;
    
    void Awake()
    {
        myTransform = transform;
        set_knightPosess    = myTransform.Find( "set_knightPosess" );
        set_cha_ready       = myTransform.Find( "set_cha_ready" );

        int iconRow         = 4;
        GameObject general  = set_knightPosess.GetChild(0).gameObject;        
        for( int i=0; i<12; ++i ) {
            c_portrait[ i ]                 = NGUITools.AddChild( general, icon_portrait ).transform;
            // Four-column grid: x = -150 + (i%4)*100, y = 100 - 100*(i/4); i=5 gives (-50, 0).
            c_portrait[ i ].localPosition   = new Vector3( (iconRow-1)*-50 + (i % iconRow)*100, 100 - 100*(i /iconRow) );
            
            EventDelegate.Add( c_portrait[ i ].GetComponent <UIButton>().onClick, AddKnight );
        }

        GameObject slot     = set_cha_ready.GetChild(0).gameObject;
        for( int j=0; j<12; ++j ) {
            team_portrait[ j ]          = NGUITools.AddChild( slot, icon_portrait_num ).transform;
            team_portrait[ j ].localPosition    = GameManager.Instance.SetIconArrayPosXY( 12, iconRow, j, 100, 100 );
            // Team slot number read back by RemoveKnight.
            team_portrait[ j ].GetComponent <ButtonHelper>().index   = j;
            
            EventDelegate.Add( team_portrait[ j ].GetComponent <UIButton>().onClick, RemoveKnight );
        }
    }
    
    
    void Start()
    {
    }


    void AddKnight()
    {
        // The index is the knight list position written by DrawKnightSlot. Positions at or above
        // max, a full team, empty entries and knights already chosen are all ignored.
        int slotIndex       = UIButton.current.transform.GetComponent <ButtonHelper>().index;
        if( max <= slotIndex ) return;
        
        if( teamKnightPlayer.Count >= 12 ) return;

        var knightPlayer    = KnightManager.Instance.ltKnightPlayer[ slotIndex ];
        if( knightPlayer == null ) return;

        if( teamKnightPlayer.Contains( knightPlayer ) ) return;

        // Appending puts the new knight into the first free team slot.
        teamKnightPlayer.Add( knightPlayer );
        for( int i=0; i<12; ++i ) {
            DrawTeamSlot( i );
        }

        DrawPossessKnight();
    }


    void RemoveKnight()
    {
        int slotIndex       = UIButton.current.transform.GetComponent <ButtonHelper>().index;
        // Clicks on empty slots are ignored. Removing shifts later members up one slot, so
        // removing slot 0 from [A,B,C] leaves [B,C].
        if( teamKnightPlayer.Count <= slotIndex ) return;
        if( teamKnightPlayer[ slotIndex ] == null ) return;

        teamKnightPlayer.Remove( teamKnightPlayer[ slotIndex ] );
        for( int i=0; i<12; ++i ) {
            DrawTeamSlot( i );
        }
        DrawPossessKnight();
    }


    void DrawTeamSlot( int slotIndex )
    {
        var pt              = team_portrait[ slotIndex ];

        // Slots below max show the member or an empty portrait numbered from 1 (slot 2 shows "3").
        // Slots at or beyond max have their details hidden and get a brown tint.
        if( slotIndex < max ) {
            if( teamKnightPlayer.Count > slotIndex ) {
                KnightPlayer knightPlayer       = teamKnightPlayer[ slotIndex ];
                GameManager.Instance.SetPortrait( knightPlayer, pt.GetChild(0), pt.GetChild(1), pt.GetChild(2) );
                pt.Find( "num_count" ).gameObject.SetActive( false );
            }
            else {
                GameManager.Instance.SetPortrait( null, pt.GetChild(0), pt.GetChild(1), pt.GetChild(2) );
                pt.Find( "num_count" ).GetComponent <UILabel>().text    = (slotIndex+1).ToString();
                pt.Find( "num_count" ).gameObject.SetActive( true );
            }
        }
        else {
            pt.GetChild(1).GetChild(0).gameObject.SetActive( false );
            pt.GetChild(2).gameObject.SetActive( false );

            pt.GetChild(1).GetComponent <UISprite>().color    = new Color( 0.8f, 0.5f, 0.2f );
        }
    }


    void DrawPossessKnight()
    {
        for( int i=0; i<12; ++i ) {
            DrawKnightSlot( i );
        }
    }


    void DrawKnightSlot( int slotIndex )
    {
        // Reads knight list entries 0 to 11, so that list must hold at least twelve entries, null
        // meaning none. Knights already in the team are drawn with an empty portrait.
        KnightPlayer knightPlayer       = KnightManager.Instance.ltKnightPlayer[ slotIndex ];
        var pt                          = c_portrait[ slotIndex ];

        if( knightPlayer != null ) {   
            pt.GetChild(0).gameObject.SetActive( true );

            if( teamKnightPlayer.Contains( knightPlayer ) ) {
                GameManager.Instance.SetPortrait( null, pt.GetChild(0), pt.GetChild(1), pt.GetChild(2) );
            }
            else {
                GameManager.Instance.SetPortrait( knightPlayer, pt.GetChild(0), pt.GetChild(1), pt.GetChild(2) );
            }

            pt.GetChild(1).GetChild(0).gameObject.SetActive( true );
            pt.GetChild(2).gameObject.SetActive( true );
        }
        else {
            pt.GetChild(0).gameObject.SetActive( false );
            pt.GetChild(1).GetChild(0).gameObject.SetActive( false );
            pt.GetChild(2).gameObject.SetActive( false );

            pt.GetChild(1).GetComponent <UISprite>().color    = new Color( 0.8f, 0.5f, 0.2f );
        }
        
        pt.GetComponent <ButtonHelper>().index  = slotIndex;
    }
    

    void OnStartUI()
    {
        // The team is rebuilt on every open from the PvP knight list or the Defense job indexes,
        // turning each job index into a knight with FindJob; if neither mode window is open it
        // starts empty.
        max = KnightManager.Instance.GetCount();
        teamKnightPlayer.Clear();

        List<int>   teamJob = new List<int>();
        if( UI_Control.Instance.IsOpenUI( eGUISetID.GameMode_Pvp ) ) {
            teamJob     = GuildManager.Instance.GetPvpKnightList();
        }
        else if( UI_Control.Instance.IsOpenUI( eGUISetID.GameMode_Defense ) ) {
            teamJob     = KnightManager.Instance.GetDefenceJobIndex();
        }

        for( int i=0; i<teamJob.Count; ++i ) {
            teamKnightPlayer.Add( KnightManager.Instance.FindJob((short)teamJob[i]) );
        }

        DrawPossessKnight();
        for( int i=0; i<12; ++i ) {
            DrawTeamSlot( i );
        } 
    }
    
    
    void OnCloseUI()
    {
        if( UI_Control.Instance.IsOpenUI( eGUISetID.GameMode_Pvp ) ) {
            var script_ui       = UI_Control.Instance.GetScriptObj( eGUISetID.GameMode_Pvp ).GetComponent <UIStage_Pvp>();
            script_ui.UIOff_TeamSet();
        }
        else if( UI_Control.Instance.IsOpenUI( eGUISetID.GameMode_Defense ) ) {
            var script_ui       = UI_Control.Instance.GetScriptObj( eGUISetID.GameMode_Defense ).GetComponent <UIStage_Defence>();
            script_ui.UIOff_TeamSet();
        }
    }

    
    public void SaveTeam()
    {
        // Saving needs exactly max members, otherwise errorMsg_032 is shown. PvP stores job
        // indexes as shorts in GuildManager, Defense as ints in KnightManager, and the window then
        // closes.
        if( teamKnightPlayer.Count != max ) {
            GameManager.Instance.SimpleError( "errorMsg_032" );
            return;
        }

        if( UI_Control.Instance.IsOpenUI( eGUISetID.GameMode_Pvp ) ) {
            List<short>     myTeam  = new List<short>();
            for( int i=0; i<max; ++i )  myTeam.Add( teamKnightPlayer[ i ].GetJobIndex() );

            GuildManager.Instance.SetPvpKnightList( myTeam );
        }

        else if( UI_Control.Instance.IsOpenUI( eGUISetID.GameMode_Defense ) ) {
            List<int>     myTeam    = new List<int>();
            for( int i=0; i<max; ++i )  myTeam.Add( (int)teamKnightPlayer[ i ].GetJobIndex() );
            KnightManager.Instance.SetDefenceJobIndex( myTeam );
        }

        UI_Control.Instance.CloseUI( eGUISetID.TeamSet );
    }
    

    public void AutoSet()
    {
        // Takes the first max knights in list order and saves them at once for the open mode,
        // unlike manual picks, which wait for SaveTeam.
        teamKnightPlayer.Clear();
        if( UI_Control.Instance.IsOpenUI( eGUISetID.GameMode_Pvp ) ) {
            List<short>     myTeam  = new List<short>();
            for( int i=0; i<max; ++i ) {
                teamKnightPlayer.Add( KnightManager.Instance.ltKnightPlayer[ i ] );
                myTeam.Add( KnightManager.Instance.ltKnightPlayer[ i ].GetJobIndex() );
            }
            GuildManager.Instance.SetPvpKnightList( myTeam );
        }
        
        if( UI_Control.Instance.IsOpenUI( eGUISetID.GameMode_Defense ) ) {
            List<int>       myTeam  = new List<int>();
            for( int i=0; i<max; ++i ) {
                teamKnightPlayer.Add( KnightManager.Instance.ltKnightPlayer[ i ] );
                myTeam.Add( (int)KnightManager.Instance.ltKnightPlayer[ i ].GetJobIndex() );
            }
            KnightManager.Instance.SetDefenceJobIndex( myTeam );
        }
        DrawPossessKnight();
        for( int i=0; i<12; ++i ) {
            DrawTeamSlot( i );
        }
    }


    public void ClearSet()
    {
        // Only the on-screen team is cleared; saved lists keep their values until SaveTeam or
        // AutoSet.
        teamKnightPlayer.Clear();

        DrawPossessKnight();
        for( int i=0; i<12; ++i ) {
            DrawTeamSlot( i );
        } 
    }
}
