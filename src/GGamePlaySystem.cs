/*
 * Tracks one play session of a block game: the remaining play time, score, coins, stage and kill
 * counts, plus the "record" values that are saved. It also holds a pocket of caught blocks that
 * all share one type. GBlockPocket lets a block type in through IsEnableAddBlock and records that
 * type. It shows one of ten pocket sprites for the type and removes blocks from the front.
 * GGamePlaySystem.Update counts the play time down each frame and ends the game through
 * GBlockManager when it reaches zero. ProcessCritical and ProcessNextStage turn block explosions
 * and stage changes into score, coins, time and saved records.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Diagnostics;

/*===========================
 * 현재 가지고 있는 블럭들..
 *==========================*/
public class GBlockPocket 
{
    /// <summary>
    /// Singleton slot, filled only by sCreateInstance and cleared by sRelease; ms_Inst returns null
    /// before creation and after release.
    /// </summary>
    private static GBlockPocket	ms_Instance			= null;

    // static member
    public static GBlockPocket	ms_Inst
    {   get{ return ms_Instance; } }

    // public
    public ArrayList            m_kBlockPocket;
    /// <summary>
    /// Scratch copy used in AllDeleteBlock, because a foreach iteration variable is read-only in C#
    /// and cannot be passed by ref to UnActiveCrowd.
    /// </summary>
    private GBlockManager.stBlock m_kwBlock;

    /// <summary>
    /// The single block type the pocket currently holds; eType_None means the pocket accepts any
    /// type next.
    /// </summary>
    public GBlockManager.eBlockType m_eCatchType        = GBlockManager.eBlockType.eType_None;
    /// <summary>
    /// Reads the list size; the setter is empty, so assignments are ignored.
    /// </summary>
    public int                  m_iBlockCount
    {   
        get{ return m_kBlockPocket.Count ; } 
        set{}
    }


    // static function
    public static bool sCreateInstance()
    {
        // A second call returns false and keeps the existing instance.
        if ( ms_Instance != null )
            return false;

        ms_Instance = new GBlockPocket();
        ms_Instance.Create();

        return true;
    }

    /// <summary>
    /// Safe to call repeatedly; only the first call after creation releases anything.
    /// </summary>
    public static void sRelease()
    {
        if (ms_Instance == null)
            return ;
        ms_Instance.Release();
        ms_Instance = null;
    }

    // public interface..
    public void Create()
    {
        // Must run before any add, read or delete, because every other member dereferences this
        // list.
        m_kBlockPocket = new ArrayList();
    }

    /// <summary>
    /// After this the list is null, so the instance cannot be used again without calling Create.
    /// </summary>
    public void Release()
    {
        m_kBlockPocket.Clear();
        m_kBlockPocket = null;
    }

    /// <summary>
    /// No type check happens here; callers are expected to pass IsEnableAddBlock for the block's
    /// type first.
    /// </summary>
    public void AddBlock( GBlockManager.stBlock kBlock )
    {
        m_kBlockPocket.Add( kBlock );
    }

    /// <summary>
    /// Uses foreach to reach the first element, so it returns false and leaves kOutBlock untouched
    /// when the pocket is empty.
    /// </summary>
    public bool GetHeadBlock( ref GBlockManager.stBlock kOutBlock )
    {
        foreach ( GBlockManager.stBlock kBlock in m_kBlockPocket )
        {
            kOutBlock = kBlock;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Removes the oldest entry, the same one GetHeadBlock returned; it does nothing on an empty
    /// pocket.
    /// </summary>
    public void DeleteHeadBlock()
    {
        if ( m_kBlockPocket.Count <= 0 )
            return ;

        m_kBlockPocket.RemoveAt( 0 );

        // When the last block leaves, the type lock is dropped and all ten pocket sprites are
        // hidden, so any type may be caught next.
        if ( m_kBlockPocket.Count <= 0 )
        {
            m_eCatchType = GBlockManager.eBlockType.eType_None ;
            AllSetActiveBlockSprite( false );
        }
    }

    /// <summary>
    /// Hides only the sprite for the current type, and only when the scene resource component
    /// exists. It then drops the type lock and deactivates the crowd object of every block before
    /// emptying the list.
    /// </summary>
    public void AllDeleteBlock()
    {
        // bg block update..
        // m_kBlockPocket 에 있는 모든 블럭의 크라우드를 Diactive 한다.
        if ( GGameSceneResComp.ms_Inst != null )
            SetActiveBlockSprite( (int)m_eCatchType, false );
        
        m_eCatchType = GBlockManager.eBlockType.eType_None ;

        foreach ( GBlockManager.stBlock kBlock in m_kBlockPocket )
        {
            m_kwBlock = kBlock ;
            GCrowdSystem.ms_Inst.UnActiveCrowd( ref m_kwBlock.m_kCrow, false, true );
        }

        // Crowd cleanup above has already run for every entry; an empty list just skips Clear.
        if ( m_kBlockPocket.Count <= 0 )
            return ;

        m_kBlockPocket.Clear();
    }

    /// <summary>
    /// Appends every pocket entry to kOutList in head-to-tail order; the pocket keeps its own
    /// entries.
    /// </summary>
    public void AllMovePocketBlockToOutList( ref ArrayList kOutList )
    {
        kOutList.AddRange( m_kBlockPocket );
    }

    /// <summary>
    /// Unlocks the type and hides every sprite, but leaves the block list as it is.
    /// </summary>
    public void ResetData()
    {
        m_eCatchType = GBlockManager.eBlockType.eType_None ;
        AllSetActiveBlockSprite( false );
    }

    public void DeleteData()
    {
        AllDeleteBlock();
    }

    /// <summary>
    /// First caller on an unlocked pocket sets the type and shows that type's sprite. For example,
    /// adding PlayB while empty locks to PlayB and returns true; PlayB again returns true; PlayC
    /// then returns false until the pocket is emptied.
    /// </summary>
    public bool IsEnableAddBlock( GBlockManager.eBlockType eAddType )
    {
        if ( m_eCatchType == GBlockManager.eBlockType.eType_None )
        {
            m_eCatchType = eAddType;
            SetActiveBlockSprite( (int)eAddType, true );
            return true ;
        }
        else if ( m_eCatchType == eAddType )
        {
            return true ;
        }

        return false;
    }

    /// <summary>
    /// Index range 0..9 matches the clamp in SetActiveBlockSprite, so all ten pocket sprites are
    /// visited.
    /// </summary>
    public void AllSetActiveBlockSprite( bool bAct )
    {
        for ( int i = 0; i < 10 ; ++i )
            SetActiveBlockSprite( i, bAct );
    }

    public void SetActiveBlockSprite( int iType, bool bAct )
    {
        // Out-of-range type values are forced to the nearest end, so -1 maps to sprite 0 and 12
        // maps to sprite 9.
        iType = Mathf.Clamp( iType, 0, 9 );
        GGameSceneResComp.ms_Inst.akPocketBlock[iType].SetActive( bAct );
    }
}


/// <summary>
/// Singleton for one play session. The session runs ResetData, then InitGameData, then SetNewGame
/// or SetContinueGame; Update is called each frame until SetGameOver or CompleteGame sets an end
/// type.
/// </summary>
public class GGamePlaySystem 
{
    public const int    eMaxStageCNT    = 11 ;
    public const int    eMaxCoin        = 999999999 ;
    public const long   eMaxScore       = 9999999999999L ;

    public const float  eStartCanPlayTime    = 90f ;
    /// <summary>
    /// Upper bound for the remaining play time; AddPlayTime clamps to it, and its reciprocal scales
    /// m_fPlaytimeRate.
    /// </summary>
    public const float  eMaxCanPlayTime      = 90f ;

    public enum GameEndType
    {
        eGameEnd_None,
        eGameEnd_AllClear,
        eGameEnd_PlayerDie,
        eGameEnd_UserStop,
    }

    public enum GameStartType
    {
        eNewGame,
        Continue,
    }

    private static GGamePlaySystem	ms_Instance			= null;

    // static member
    public static GGamePlaySystem	ms_Inst
    {   get{ return ms_Instance; } }

    /// <summary>
    /// Read-only view of the end state; the empty setter discards writes, so use SetGameEndType to
    /// change it.
    /// </summary>
    public GameEndType      eGameEndType
    {
        get { return m_eGameEndType ; } 
        set {}
    }

    // public
    public long             m_lCoin                      ;
    public long             m_lTotalScore                ;
    /// <summary>
    /// Holds the score snapshot taken by StartCalPoint; EndCalPoint turns it into the gained amount
    /// and zeroes it.
    /// </summary>
    private long            m_lGainPoint                 ;
    private long            m_lGainCoinInStage           ;
    /// <summary>
    /// Per-call coin gain inside ProcessCritical; it is zeroed at the end of each call, so a gain
    /// never carries into the next explosion.
    /// </summary>
    private long            m_lGainCoin                  ;

    public int              m_iStageCNT                  = 1 ;

    public int              m_iMaxMonsterKill            ;
    public int              m_iMonsterKill               ;
    public int              m_iTotalMonsterKill           ;

    public int              m_iRank;//추가전투력(일종의 보너스 전투력)

    /// <summary>
    /// Record values are what gets saved and submitted to leaderboards; they are updated at stage
    /// advance, game over and full clear.
    /// </summary>
    public long             m_lRecordCoin               ;
    public int              m_iRecordStage;
    public long             m_lRecordScore;
    public long				m_lRecordKill;
    public float			m_fRecordPlayTime;

    /// <summary>
    /// Start values are copied from the records by InitGameData, so CheckMaxStage and CheckMaxScore
    /// report progress made during this session.
    /// </summary>
    private int				m_iStartStage				;
    private long			m_lStartScore				;
    private GameStartType   m_eGameStartType            ;
    private GameEndType     m_eGameEndType              ;

    /// <summary>
    /// Measures wall-clock play time; it is started by SetNewGame or SetContinueGame and stopped at
    /// game over or full clear.
    /// </summary>
    public Stopwatch        m_kPlayDateTime             ;
    private TimeSpan        m_kPlayTimeSpan             ;

    // 타이머기능..
    private float			m_fExoBlockDivDeno			= 1f ;
    /// <summary>
    /// Fraction of the explosion-block goal reached, computed as current count times the reciprocal
    /// stored in m_fExoBlockDivDeno.
    /// </summary>
    public float			m_fExoBlocktimeRate			;
    // 게임기능..
    public float			m_fPlaytimeRate				= 1f ;
    /// <summary>
    /// Precomputed 1/90, so the play time rate is a multiply rather than a divide each frame.
    /// </summary>
    private float			m_fPlaytimeDivDeno			= (1f / eMaxCanPlayTime) ;
    /// <summary>
    /// Seconds left to play; it falls each frame in GameUpdate and is refilled by AddPlayTime up to
    /// the cap.
    /// </summary>
    private float			m_fCanPlayTime              ;

    public GInfoStringBox	m_kGameStageBox             ;
    public GInfoStringBox	m_kInfoGameStatusBox        ;
    public GGameNumberEffectComp m_kBlockHitComp        ;
    public GGameNumberEffectComp m_kAddCoinComp         ;
    public GGameNumberEffectComp m_kAddFreeItemComp     ;
    /// <summary>
    /// Bomb item that critical explosions can grant; Create fills it with entry 0 of the weapon
    /// table.
    /// </summary>
    public GSaveGameData.GBuyItemNode  m_kFreeBombItemNode ;

    public GInfoStringBox   m_kClearGameStringBox       ;

    // static function
    public static bool sCreateInstance()
    {
        if ( ms_Instance != null )
            return false;

        ms_Instance = new GGamePlaySystem();
        ms_Instance.Create();

        return true;
    }

    public static void sRelease()
    {
        if (ms_Instance == null)
            return ;
        ms_Instance.Release();
        ms_Instance = null;
    }

    // public interface..
    public void Create()
    {
        // Needs the GSaveGameData and GGameDataDB singletons to exist already, since it builds the
        // free item through them.
        m_kGameStageBox = new GInfoStringBox();
        m_kInfoGameStatusBox = new GInfoStringBox();
        
        m_kPlayDateTime = new Stopwatch() ;

        GSaveGameData.ms_Inst.CreateBuyItemNode( out m_kFreeBombItemNode );
        m_kFreeBombItemNode.m_kGameItem.eItemType = GGameDataDB.eItemType.eType_Weapon ;
        m_kFreeBombItemNode.m_kGameItem.m_kWeapon = (GGameDataDB.stWeaponItem)GGameDataDB.ms_Inst.m_kWeaponDB[0];

        m_kClearGameStringBox = new GInfoStringBox();
    }

    /// <summary>
    /// Only the string boxes get their own Release; the other references are just cleared, and the
    /// instance is unusable afterwards.
    /// </summary>
    public void Release()
    {
        m_kGameStageBox.Release();
        m_kGameStageBox = null;
        m_kInfoGameStatusBox.Release();
        m_kInfoGameStatusBox = null;
        m_kPlayDateTime = null;
        m_kFreeBombItemNode = null;
        m_kBlockHitComp = null;
        m_kAddCoinComp = null;
        m_kAddFreeItemComp = null;
        m_kClearGameStringBox.Release();
        m_kClearGameStringBox = null;
    }

    /// <summary>
    /// Puts the session back to stage 1 with a full 90 seconds, zero score and kills, and a fresh
    /// stopwatch. It also restyles the stage banner using the GUI skin.
    /// </summary>
    public void ResetData()
    {
        m_eGameEndType = GameEndType.eGameEnd_None ;
        m_fCanPlayTime = eMaxCanPlayTime ;
        m_iStageCNT = 1 ;
        m_iMaxMonsterKill = 1 ;
        m_lTotalScore = 0 ;
        m_iMonsterKill = 0 ;
        m_iTotalMonsterKill = 0 ;
        m_iRank = 0 ;
        // A zero add only applies the time cap to the value set just above.
        AddPlayTime( 0 );
        m_kPlayDateTime.Reset();
        m_kGameStageBox.Reset();
        m_kGameStageBox.SetGUIStyleAndBeep( GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("GameStageStr"), 
                                            GDataLinkSys.ms_Inst.kGuiSkin.GetStyle("GameStageStrShadow"), 
                                            null );
        // Banner rectangle spans the full screen width, 80 pixels tall, starting 320 pixels down.
        m_kGameStageBox.m_strInfoRC.Set( 0, 320, Screen.width, 80f );
    }

    public void SetGameStartType( GameStartType eGameType )
    {
        m_eGameStartType = eGameType ;
    }

    public bool CheckGameStartType( GameStartType eGameType )
    {
        return ( m_eGameStartType == eGameType );
    }

    public void SetGameEndType( GameEndType eGameType )
    {
        m_eGameEndType = eGameType ;
    }

    public bool CheckGameEndType( GameEndType eGameType )
    {
        return ( m_eGameEndType == eGameType );
    }
    
    /// <summary>
    /// Only a full clear or a player death counts as over; a user stop or no end type returns
    /// false.
    /// </summary>
    public bool CheckGameOver()
    {
        switch( ms_Inst.eGameEndType )
        {
            case GameEndType.eGameEnd_AllClear:
            case GameEndType.eGameEnd_PlayerDie:
                return true ;
            default:
                break ;
        }
        return false;
    }

    /// <summary>
    /// Caps the total score at eMaxScore; there is no lower bound for negative points.
    /// </summary>
    public void AddGameScore( long lPoint )
    {
        m_lTotalScore += lPoint ;

        if ( m_lTotalScore > eMaxScore )
            m_lTotalScore = eMaxScore ;
    }

    /// <summary>
    /// Caps the coins at eMaxCoin; negative amounts are applied with no lower bound.
    /// </summary>
    public void AddGameCoin( long lAdd )
    {
        m_lCoin += lAdd ;
        if ( m_lCoin > eMaxCoin )
            m_lCoin = eMaxCoin ;
    }

    public void AddGameRecordCoin( long lAdd )
    {
        m_lRecordCoin += lAdd ;
        if ( m_lRecordCoin > eMaxCoin )
            m_lRecordCoin = eMaxCoin ;
    }

    /// <summary>
    /// True only when the record stage is above the stage held when InitGameData ran.
    /// </summary>
    public bool CheckMaxStage()
    {
        if ( m_iRecordStage > m_iStartStage )
            return true ;

        return false;
    }

    public bool CheckMaxScore()
    {
        if ( m_lRecordScore > m_lStartScore )
            return true ;

        return false;
    }

	/// <summary>
	/// Besides answering, this raises the record kill count to the session total when it is beaten,
	/// so a second call with no new kills returns false.
	/// </summary>
	public bool CheckMaxKill()
	{
		if(m_iTotalMonsterKill >m_lRecordKill )
		{
			m_lRecordKill = m_iTotalMonsterKill;
			return true ;
		}

		return false;
	}

    /// <summary>
    /// Formats the stopwatch's hour, minute and second parts as two digits each, for example 1 h 5
    /// min 3 s becomes "01:05:03".
    /// </summary>
    public void GenPlaytimeToString( ref string strTime )
    {
        m_kPlayTimeSpan = ms_Inst.m_kPlayDateTime.Elapsed ;
        strTime = string.Format( "{0:00}:{1:00}:{2:00}", m_kPlayTimeSpan.Hours, m_kPlayTimeSpan.Minutes, m_kPlayTimeSpan.Seconds );
    }

    /// <summary>
    /// Truncates toward zero, so 12.8 seconds left shows as "12".
    /// </summary>
    public void GenCanPlaytimeToString( ref string strTime )
    {
        strTime = string.Format( "{0:d}", (int)m_fCanPlayTime );
    }

    public void CtrlGameTime()
    {
    }

    public void Update()
    {
        GameUpdate();
    }

    /// <summary>
    /// Must run before CheckMaxStage or CheckMaxScore, since it fixes the baseline they compare
    /// against.
    /// </summary>
    public void InitGameData()
    {
        // 출력용 코인값..사용시 진짜 코인값에서 이값을 뺀다.
        m_lCoin = m_lRecordCoin ;
        // 시작 스테이지..
        m_iStartStage = m_iRecordStage ;
        // 시작 스코어..
        m_lStartScore = m_lRecordScore ;
    }

    public void DeleteGameData()
    {
    }

    /// <summary>
    /// Copies the current stage from GBlockManager into the stage record, and the coins into the
    /// coin record. It also shows screen effect 0 and stops the stopwatch.
    /// </summary>
    public void SetGameOver()
    {
        m_eGameEndType = GameEndType.eGameEnd_PlayerDie ;

        GGame_App.ms_Inst.m_kGameMusic.NowStopMusic();

        m_iStageCNT = GBlockManager.ms_Inst.m_kGameLevelInfo.m_iCurStage ;
        m_iRecordStage = m_iStageCNT ;          // 게임 오버시 다시 배정..( 이유는 죽기 전에 데이터를 확보해야 하기 때문에..)
        m_lRecordCoin = m_lCoin ;              // 게임 오버시 다시 배정..( 이유는 죽기 전에 데이터를 확보해야 하기 때문에..)

        GGameSceneResComp.ms_Inst.akScreenEffect[0].SetActive( true ); // 게임오버..

        m_kPlayDateTime.Stop();
    }

    /// <summary>
    /// Hides the ad view through the Java-side call and marks the session as fully cleared. It
    /// saves stage, coin and score records, shows the clear image with GoResultFrame as its
    /// callback, and unlocks the achievement for the final stage.
    /// </summary>
    public void CompleteGame()
    {
        GGame_App.ms_kJavaObject.Call( "SetAdmobVisible", 0 );
        m_eGameEndType = GameEndType.eGameEnd_AllClear ;
        GGame_App.ms_Inst.m_kGameMusic.NowStopMusic();
        m_iRecordStage = GBlockManager.eMaxStage ;      // 모두 클리어 하였을때 배정..( 이유는 죽기 전에 데이터를 확보해야 하기 때문에..)
        m_lRecordCoin = m_lCoin ;                      // 모두 클리어 하였을때 배정..( 이유는 죽기 전에 데이터를 확보해야 하기 때문에..)
        m_lRecordScore = m_lTotalScore ;                // 모두 클리어 하였을때 배정..( 이유는 죽기 전에 데이터를 확보해야 하기 때문에..)

        m_kClearGameStringBox.Reset();
        m_kClearGameStringBox.SetImage( GDataLinkSys.ms_Inst.akGuiTexture[1], new Rect( 0, 0, 480, 800 ), 
                                        8f, new GProcessTimeWorkSys.Callback_WorkFunc( this.GoResultFrame ) );
        GDataLinkSys.ms_Inst.PlayGuiSound( (int)GDataLinkSys.GUISOUND.eCheerSound );
        UpdateChallengeToServer( GBlockManager.eMaxStage );
        m_kPlayDateTime.Stop();
    }

    /// <summary>
    /// Runs only while no end type is set, so the timer freezes once the game is over or cleared.
    /// </summary>
    private void GameUpdate()
    {
        if ( !CheckGameEndType( GameEndType.eGameEnd_None ) )
            return ;

        {
            m_fCanPlayTime -= Time.deltaTime ;
            
            // The time is clamped at zero and game over is requested from GBlockManager; that call
            // repeats on each frame until an end type is set.
            if ( m_fCanPlayTime <= 0 )
            {
                m_fCanPlayTime = 0 ;
                GBlockManager.ms_Inst.SetupGameOver();
            }

            // Danger level 0 to 1 fires once when time drops below the danger threshold, starting
            // the countdown sound a single time.
            if ( m_fCanPlayTime < GBlockManager.eDangerGameTime && GBlockManager.ms_Inst.m_iOutsideDangerLevel == 0 )
            {
                GBlockManager.ms_Inst.m_iOutsideDangerLevel = 1 ;
                GBlockManager.ms_Inst.PlayGameOverCountSound();
            }

            // Added time that lifts the value back to or above the threshold resets the level and
            // stops the sound, so a later drop can start it again.
            if ( m_fCanPlayTime >= GBlockManager.eDangerGameTime && GBlockManager.ms_Inst.m_iOutsideDangerLevel >= 1 )
            {
                GBlockManager.ms_Inst.m_iOutsideDangerLevel = 0 ;
                GBlockManager.ms_Inst.StopGameOverCountSound();
            }

            // Whole seconds times 1/90, for example 45.7 s gives 45/90 = 0.5.
            m_fPlaytimeRate = (int)m_fCanPlayTime * m_fPlaytimeDivDeno ;
        }
    }

    /// <summary>
    /// Base points depend on block type; types without a case score 0.
    /// </summary>
    public void AddGameScore( GBlockManager.eBlockType eBlockType )
    {
        long lNewScore = 0 ;

        switch( eBlockType )
        {
            case GBlockManager.eBlockType.eType_PlayA:
                lNewScore = 10 ;
                break;
            case GBlockManager.eBlockType.eType_PlayB:
                lNewScore = 20 ;
                break;
            case GBlockManager.eBlockType.eType_PlayC:
                lNewScore = 30 ;
                break;
            case GBlockManager.eBlockType.eType_PlayD:
                lNewScore = 40 ;
                break;
            case GBlockManager.eBlockType.eType_PlayE:
                lNewScore = 50 ;
                break;
            case GBlockManager.eBlockType.eType_PlayF:
                lNewScore = 60 ;
                break;
            case GBlockManager.eBlockType.eType_P1000:
                lNewScore = 1000 ;
                break;
            case GBlockManager.eBlockType.eType_P3000:
                lNewScore = 3000 ;
                break;
            case GBlockManager.eBlockType.eType_P5000:
                lNewScore = 5000 ;
                break;
            case GBlockManager.eBlockType.eType_P10000:
                lNewScore = 10000 ;
                break;
            case GBlockManager.eBlockType.eType_Unknow:
                lNewScore = 1000 ;
                break;
        }

        float fLevelDurRate = 1f ;
        // Only types ordered before eType_P1000 in the enum are scaled by the player level rate.
        // For example, PlayC's 30 points with a level rate of 0.4 becomes 30 × 0.7 = 21.
        if ( (int)eBlockType < (int)GBlockManager.eBlockType.eType_P1000 )
        {
            fLevelDurRate = 0.5f + ( 0.5f * GPlayerLevelMgr.ms_Inst.m_fLevelRate );
            lNewScore = (long)( (float)lNewScore * fLevelDurRate );
        }

        AddGameScore( lNewScore );
    }

    /// <summary>
    /// Call before an explosion's scoring and EndCalPoint after, so the difference is the score
    /// that explosion earned.
    /// </summary>
    public void StartCalPoint()
    {
        m_lGainPoint = m_lTotalScore ;
    }

    /// <summary>
    /// Handles one explosion of iexpBlockCount blocks: experience, gauge, bonus time, a bonus score
    /// and free item for 10 or more blocks, and a possible coin gain.
    /// </summary>
    public void ProcessCritical( int iexpBlockCount )
    {
        // A true result is treated as a level-up, which shows the level-up effect and plays a
        // sound with index eMaxStageCNT.
        if ( GPlayerLevelMgr.ms_Inst.AddExperiencePoint( (ulong)iexpBlockCount ) )
        {
            GGameSceneResComp.ms_Inst.akScreenEffect[(int)GGameSceneResComp.EFF_IMG.eCheer_LevelUp].SetActive( true );
            GDataLinkSys.ms_Inst.PlayGuiSound( eMaxStageCNT );
        }

        // For example, 6 blocks toward a goal of 20 gives 0.3.
        m_fExoBlocktimeRate = GBlockManager.ms_Inst.m_kGameLevelInfo.m_iCurExpBlockCount * m_fExoBlockDivDeno ;

        // Integer division first, so 7 blocks give 2 × 0.97 = 1.94 seconds, and 1 or 2 blocks give
        // none.
        AddPlayTime( ( iexpBlockCount / 3 ) * 0.97f );

        if ( iexpBlockCount >= 10 )
        {
            AddGameScore( 2000 );
            GGameSceneResComp.ms_Inst.akScreenEffect[(int)GGameSceneResComp.EFF_IMG.eAddScoreCritical].SetActive( true );
            GDataLinkSys.ms_Inst.PlayGuiSound( (int)GDataLinkSys.GUISOUND.eNyang2 );

            // Range(0, 99) yields 0 to 98, and 33 of those leave remainder 1, so about one big
            // explosion in three grants a free bomb.
            if ( UnityEngine.Random.Range( 0, 99 ) % 3 == 1 )
            {
                m_kFreeBombItemNode.IncreaseItem( 1 );
                
                GGameSceneResComp.ms_Inst.akScreenEffect[(int)GGameSceneResComp.EFF_IMG.eAddFreeItemCritical].SetActive( true );
                m_kAddFreeItemComp.GenNumberSprite( '+', 1 );
                GDataLinkSys.ms_Inst.PlayGuiSound( (int)GDataLinkSys.GUISOUND.eCrong );
            }
        }

        // Range(0, 2) yields 0 or 1, so this holds about half the time, and always for 10 or more
        // blocks.
        if ( UnityEngine.Random.Range( 0, 2 ) % 10 == 0 || iexpBlockCount >= 10 )
        {
            // For example, 7 blocks give (int)(2 × 1.1) = 2 coins, and 1 or 2 blocks give 0, so no
            // coin effect plays.
            m_lGainCoin = (long)( (iexpBlockCount / 3) * 1.1f );
        }
        if ( m_lGainCoin > 0 )
        {
            AddGameCoin( m_lGainCoin );

            GGameSceneResComp.ms_Inst.akScreenEffect[(int)GGameSceneResComp.EFF_IMG.eAddCoinCritical].SetActive( true );
            m_kAddCoinComp.GenNumberSprite( '+', m_lGainCoin );
            GDataLinkSys.ms_Inst.PlayGuiSound( (int)GDataLinkSys.GUISOUND.eGuide );
        }
        m_lGainCoin = 0;

        // 블럭들이 터지면서 나는 소리..
        GDataLinkSys.ms_Inst.PlayGuiSound( (int)GDataLinkSys.GUISOUND.eOpen );
	}

    /// <summary>
    /// Shows the gained score only when it is positive, then zeroes it so a stray second call shows
    /// nothing.
    /// </summary>
    public void EndCalPoint()
    {
        m_lGainPoint = m_lTotalScore - m_lGainPoint ;
        
        if ( m_lGainPoint > 0 )
        {
            GGameSceneResComp.ms_Inst.akScreenEffect[(int)GGameSceneResComp.EFF_IMG.eAddScore].SetActive( true );
            m_kBlockHitComp.GenNumberSprite( '+', m_lGainPoint );
        }

        m_lGainPoint = 0;
    }

    /// <summary>
    /// Shows the "N Stage" banner and resets the explosion gauge. For a later stage it also clears
    /// the board and unlocks the achievement for the stage just finished. It then adds 30 seconds,
    /// copies records and saves to cloud before placing the first blocks.
    /// </summary>
    public void ProcessNextStage( int iStageCNT, bool bFirstStart )
    {
        m_lGainCoinInStage = 0 ;
        m_iStageCNT = iStageCNT ;
        
        GCommonValues.swsValue = string.Format("{0:d} Stage", iStageCNT ) ;
        m_kGameStageBox.SetString( GCommonValues.swsValue, 3f, true, null );

        SetExplosionBlockGage( iStageCNT );
        if ( !bFirstStart )
        {
            // 1. 모든 블럭 폭파.
            GBlockManager.stApplyItem kApplyItem ;
            kApplyItem = new GBlockManager.stApplyItem();
            // Item area given as the rectangle 0, 0, 7, 7 for the all-explosion command.
            kApplyItem.m_kItemApplyRC.SetRect( 0, 0, 7, 7 );

            GBlockManager.ms_Inst.SetUseItemCommand( GBlockManager.eGameCommand.eCmd_OnlyAllExplosion,
                                                        ref kApplyItem );

            // The stage just completed is one below the new stage number.
            UpdateChallengeToServer( m_iStageCNT - 1 );

            AddPlayTime( 30f );
            // 죽기전에 현재 상태를 저장한다..
            m_lRecordCoin = ms_Inst.m_lCoin ;
            m_iRecordStage = iStageCNT ;
            m_lRecordScore = ms_Inst.m_lTotalScore ;
            // Records are written before the save, so the cloud copy holds the new stage's
            // starting state.
            GSaveGameData.ms_Inst.SaveDateToCloud();
        }
        GBlockManager.ms_Inst.SetFirstGameBlock();       

        GDataLinkSys.ms_Inst.PlayGuiSound( (int)GDataLinkSys.GUISOUND.eSlice02 );
    }

    public void ProcessCombo( int iexpBlockCount )
    {
        GGameSceneResComp.ms_Inst.akScreenEffect[(int)GGameSceneResComp.EFF_IMG.eCombo].SetActive( true );
    }

    public void OnlyAllExplosion()
    {
        GDataLinkSys.ms_Inst.PlayGuiSound( (int)GDataLinkSys.GUISOUND.eOpen );
    }

    public void AddPlayTime( float fAddTime )
    {
        m_fCanPlayTime += fAddTime ;
        if ( m_fCanPlayTime > eMaxCanPlayTime )
            m_fCanPlayTime = eMaxCanPlayTime ;
    }

    /// <summary>
    /// Values 0 to 3 trigger the big shake, 4 and 5 the small one, and anything else does nothing.
    /// </summary>
    public void SetActiveEffect( int iSel )
    {
        switch ( iSel )
        {
            case 0:
            case 1:
            case 2:
            case 3:
                GGameSceneResComp.ms_Inst.akScreenEffect[(int)GGameSceneResComp.EFF_IMG.eCameraTremble_Big].SetActive( true );
                break ;
            case 4:
            case 5:
                GGameSceneResComp.ms_Inst.akScreenEffect[(int)GGameSceneResComp.EFF_IMG.eCameraTremble_Small].SetActive( true );
                break ;
        }
    }

    // 새로운 게임을 시작.
    public void SetNewGame()
    {
        // Zeroes the records so a new run starts with no saved progress, then sets up level data
        // for stage 1 and starts timing.
        m_iRecordStage = 0 ;
        m_lRecordScore = 0 ;
		m_lRecordKill = 0;
		m_fRecordPlayTime = 0 ;

        SetExplosionBlockGage( 1 );

        GBlockManager.ms_Inst.m_kGameLevelInfo.CalculationRegenSpeed( 1 );
        GBlockManager.ms_Inst.m_kGameLevelInfo.CalculationStage( 1 );
        GBlockManager.ms_Inst.m_kGameLevelInfo.CalculationExpBlock( 1 );

        m_kPlayDateTime.Start();
    }

    // 이어하기 게임 시작.
    public void SetContinueGame()
    {
        // Resumes from the saved stage and score; coins come from InitGameData, which copies the
        // coin record.
        m_iStageCNT = m_iRecordStage ;
        m_lTotalScore = m_lRecordScore ;

        GBlockManager.ms_Inst.m_kGameLevelInfo.CalculationRegenSpeed( m_iRecordStage );
        GBlockManager.ms_Inst.m_kGameLevelInfo.CalculationStage( m_iRecordStage );
        GBlockManager.ms_Inst.m_kGameLevelInfo.CalculationExpBlock( m_iRecordStage );

        SetExplosionBlockGage( m_iRecordStage );
        m_kPlayDateTime.Start();
    }

    // Explosion Block 개수 구하기.. 
    public void SetExplosionBlockGage( int iStageCNT )
    {
        m_fExoBlocktimeRate = 0 ;

        // Stores the reciprocal of the stage's explosion-block goal for ProcessCritical; the goal
        // must already be computed by GBlockManager's level info.
        m_fExoBlockDivDeno = 1f / GBlockManager.ms_Inst.m_kGameLevelInfo.m_iExpBlockCount ;
    }

    public void UpdateChallengeToServer( int iStage )
    {
        // "no" marks stages without an achievement, and those return before any Java-side call.
        string sAchivement = "no";

        switch ( iStage )
        {
            case 2:
                sAchivement = "ACHIEVEMENT_ID_STAGE_2" ;
                break ;
            case 5:
                sAchivement = "ACHIEVEMENT_ID_STAGE_5" ;
                break ;
            case 10:
                sAchivement = "ACHIEVEMENT_ID_STAGE_10" ;
                break ;
            case 20:
                sAchivement = "ACHIEVEMENT_ID_STAGE_20" ;
                break ;
            case 25:
                sAchivement = "ACHIEVEMENT_ID_STAGE_25" ;
                break ;
            case 30:
                sAchivement = "ACHIEVEMENT_ID_STAGE_30" ;
                break ;
            case 35:
                sAchivement = "ACHIEVEMENT_ID_STAGE_35" ;
                break ;
            case 40:
                sAchivement = "ACHIEVEMENT_ID_STAGE_40" ;
                break ;
            case 50:
                sAchivement = "ACHIEVEMENT_ID_STAGE_50" ;
                break ;
            case 60:
                sAchivement = "ACHIEVEMENT_ID_STAGE_60" ;
                break ;
            case 70:
                sAchivement = "ACHIEVEMENT_ID_STAGE_70" ;
                break ;
            case 80:
                sAchivement = "ACHIEVEMENT_ID_STAGE_80" ;
                break ;
            case 90:
                sAchivement = "ACHIEVEMENT_ID_STAGE_90" ;
                break ;
            case 100:
                sAchivement = "ACHIEVEMENT_ID_STAGE_100" ;
                break ;
        }

        if ( sAchivement == "no" )
            return ;

        GGame_App.ms_kJavaObject.Call( "UnlockAchievements", sAchivement );
    }

    public void UpdateChallengeToServer_Accumulate()
    {
        // Replays every stage below the record, for example record 12 unlocks the ids for stages
        // 2, 5 and 10.
        for ( int i = 1; i < m_iRecordStage ; ++i )
        {
            UpdateChallengeToServer( i );
        }
    }

    public void UpdateRankToServer()
    {
        // Weighted sum. For example, level 10, score 50000, stage 5 and 20 coins give 9000 + 5000
        // + 10000 + 2000 = 26000.
        ulong ulRank = (ulong)( (GPlayerLevelMgr.ms_Inst.m_iCurrentLevel * 3000) * 0.3f + 
                                (ms_Inst.m_lRecordScore) * 0.1f + 
                                (ms_Inst.m_iRecordStage * 4000) * 0.5f + 
                                (ms_Inst.m_lRecordCoin * 1000) * 0.1f );
        GGame_App.ms_kJavaObject.Call( "SubmitScore", "LEADERBOARD_ID_RANK", ulRank.ToString() );
        GGame_App.ms_kJavaObject.Call( "SubmitScore", "LEADERBOARD_ID_EXP", GPlayerLevelMgr.ms_Inst.m_ulCurrentExpPoint.ToString() );
        GGame_App.ms_kJavaObject.Call( "SubmitScore", "LEADERBOARD_ID_SCORE", ms_Inst.m_lRecordScore.ToString() );
        GGame_App.ms_kJavaObject.Call( "SubmitScore", "LEADERBOARD_ID_STAGE", ms_Inst.m_iRecordStage.ToString() );
        GGame_App.ms_kJavaObject.Call( "SubmitScore", "LEADERBOARD_ID_COIN", ms_Inst.m_lRecordCoin.ToString() );
    }

    private void GoResultFrame()
    {
        GGame_App.ms_Inst.StartLoadding( (int)GCommonDefine.eGAME_FRAME.eFrm_Result, "Result", string.Empty );
    }

    public void GenExpBlockCountToString( ref string strOut )
    {
        // Produces "current/goal", for example "6/20".
        strOut = string.Format( "{0:d}/{1:d}",
            GBlockManager.ms_Inst.m_kGameLevelInfo.m_iCurExpBlockCount, GBlockManager.ms_Inst.m_kGameLevelInfo.m_iExpBlockCount );
    }
}
