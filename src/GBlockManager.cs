/*
 * Runs a block puzzle board in Unity: an 8-column grid of eight viewed rows plus row 8, where new
 * rows start before rising; blocks are caught from the top of a column into GBlockPocket, dropped
 * back into a column, and runs of three or more explode so the blocks above fall. Callers and the
 * timed "Regen Block" job queue stGameCommand entries, and Update starts the head only while no
 * phase runs, then animates that phase until no block moves. The grid, the freeup list,
 * m_kCurGameCmd and the pocket carry state between these steps, and sCreateInstance then ResetData
 * must run before Update.
 */
using UnityEngine;
using System.Collections;

public class GBlockManager
{
    /// <summary>
    /// Recomputed by CheckEnableCatchBlockStatus when phases end: false only while the pocket holds
    /// blocks and the top-most block of the selected column has another type than the pocket's
    /// catch type; an empty column leaves it true.
    /// </summary>
    public bool m_IsEnableCatch = true;
    /// <summary>
    /// Set by ExplosionFreeupBlock for eBlockLockTime seconds; while true Update only runs the lock
    /// timer and returns, so queued commands and the pending fall wait until ReleaseBlockLock
    /// clears it.
    /// </summary>
    public bool m_IsLock;
    /// <summary>
    /// While true, ProcessCmd_GenBlock returns without spawning, so spawn commands that reach the
    /// head of the queue are dropped; Update clears it when m_fFreezeBlockTime runs out.
    /// </summary>
    public bool m_IsFreezeBlock;

    /// <summary>
    /// Column 0..7 under the player's touch; CalSelectColumnTransform keeps m_fSelectRenderColumn
    /// equal to it times eBlockSize, and the rope drawing and the catch flag read this column.
    /// </summary>
    public int m_iSelectedColumn;
    public float m_fSelectRenderColumn;

    /// <summary>
    /// Units per second; each moving phase multiplies it by Time.deltaTime into
    /// m_fCurBlockMoveSpeed. Set to 400 for a spawn rise, 2500 for catches and drops, and 800 for
    /// falls after an explosion.
    /// </summary>
    float m_fBlockMoveSpeed;
    float m_fCurBlockMoveSpeed;
    /// <summary>
    /// Seconds of freeze left, counted down in Update even while m_IsLock holds.
    /// </summary>
    float m_fFreezeBlockTime;

    /// <summary>
    /// Touch x is clamped to 0..799 against this width; half of it and all of it also serve as move
    /// speeds.
    /// </summary>
    public const float eScreenWidth = 800.0f;
    /// <summary>
    /// Smallest run of same-type blocks that explodes; every match test compares its count with
    /// this value.
    /// </summary>
    public const int eBlockExpCount = 3;

    /// <summary>
    /// Stage progress: each explosion adds its block count to m_iCurExpBlockCount, and once that
    /// reaches m_iExpBlockCount the stage advances and level, required count and spawn interval are
    /// recomputed from the new stage.
    /// </summary>
    public struct stGameLevelInfo
    {
        public float m_fCurLevel;          // 게임레벨 0.45 ~ 0.99
        public int   m_iCurStage;
        public int   m_iCurGenBlock;
        public int   m_iCurExpBlockCount;  // 확장블럭 카운트 계산용
        public int   m_iExpBlockCount;     // 확장블럭  
        public float m_fIncrement;

        /// <summary>
        /// Puts the stage back at 1 with level eStartLevel and 32 exploded blocks required.
        /// </summary>
        public void ResetData()
        {
            m_fCurLevel          = eStartLevel;
            m_iCurStage          = 1;
            m_iCurGenBlock       = 0;
            m_iCurExpBlockCount  = 0;
            m_iExpBlockCount     = eHalfBlockCount;
            m_fIncrement         = 0.0054f;  // 45레벨 ~ 99레벨까지 100번 (99-45)/100 = 0.0054 : 100레벨이 끝이므로
        }

        /// <summary>
        /// Sets the manager's m_fRegenTime to eBaseRegenTime plus eBaseRegenTime times one minus
        /// the curve value of stage / eMaxStage, then reschedules spawning with it. It writes
        /// through ms_Inst, so it only works once the singleton exists.
        /// </summary>
        public void CalculationRegenSpeed(int iStage)
        {
            float fTempCalPersent = ((float)iStage / (float)eMaxStage);
            float fTempCal = GMath.CalX3FuctionValue(fTempCalPersent, 3);

            // 블럭 생성 속도만 체크 합니다.
            GBlockManager.ms_Inst.m_fRegenTime = eBaseRegenTime + (eBaseRegenTime * (1f - fTempCal));
            // The job is removed by name and inserted again, so its interval becomes the new
            // m_fRegenTime.
            GProcessTimeWorkSys.ms_Inst.DeleteWorkFunction("Regen Block");
            GProcessTimeWorkSys.ms_Inst.InsertWorkFunction(
                                        "Regen Block",
                                        GBlockManager.ms_Inst.m_fRegenTime,
                                        GBlockManager.ms_Inst.SetGenBlocCommand);
        }

        /// <summary>
        /// Level grows linearly with the stage: stage 2 gives 0.45 + 2 * 0.0054 = 0.4608, and stage
        /// 100 gives 0.99, which is eMaxLevel.
        /// </summary>
        public void CalculationStage(int iStage)
        {
            m_iCurStage = iStage;
            // 기본 0.45에서 Stage갯수(== 레벨) * 0.0054를 더함.
            m_fCurLevel = eStartLevel + ((float)iStage * m_fIncrement);
        }

        /// <summary>
        /// Required exploded blocks: eHalfBlockCount 32, plus eWholeBlockCount 64 scaled by the
        /// curve with argument 3, plus 300 scaled by the curve with argument 1, each part truncated
        /// to an int before adding.
        /// </summary>
        public void CalculationExpBlock(int iStage)
        {
            float fTempCalPersent = ((float)iStage / (float)eMaxStage);
            float fTempCal = GMath.CalX3FuctionValue(fTempCalPersent, 3);
            
            int iAddExpBlock = (int)(((float)eWholeBlockCount) * fTempCal);

            fTempCal = GMath.CalX3FuctionValue(fTempCalPersent, 1);

            int iAddExpBlock2 = (int)(300.0f * fTempCal);

            m_iExpBlockCount = eHalfBlockCount + iAddExpBlock + iAddExpBlock2;			
        }

        /// <summary>
        /// True once the blocks counted in this stage reach the required count; an equal count also
        /// advances.
        /// </summary>
        public bool IsNextStage()
        {
            if(m_iCurExpBlockCount < m_iExpBlockCount)
                return false;

            return true;
        }
    }

    /// <summary>
    /// Current stage state; reset by ResetData and ResetStart, advanced by ProcessNextStage.
    /// </summary>
    public stGameLevelInfo m_kGameLevelInfo;

    // 위험 상황 체크 (모든 블럭의 끝 row까지 차면 위험상황에 들어감.)
    public int m_iDangerLevel;
    /// <summary>
    /// Not raised by any method of this class; only ResetData sets it, to 0. IsCurrentDangerStatus
    /// and StopGameOverCountSound treat it like m_iDangerLevel.
    /// </summary>
    public int m_iOutsideDangerLevel;
    
    #region common Values
    /// <summary>
    /// SetupGameOverReady stops raising m_iDangerLevel at this value, so with 1 only the first call
    /// stops spawning and starts the count sound.
    /// </summary>
    public const int eMaxDangerLevel = 1;
    /// <summary>
    /// Seconds left in the danger window; CheckGameOverStatus counts it down and ends the round at
    /// zero, and it is refilled to eMaxDangerKeepTime whenever danger clears.
    /// </summary>
    public float m_fDangerKeepTime = 15.0f;
    /// <summary>
    /// Spawn interval in seconds used whenever the "Regen Block" job is scheduled; 4.0 until
    /// CalculationRegenSpeed first overwrites it.
    /// </summary>
    public float m_fRegenTime =	  4.0f;           

    public const float eMaxDangerKeepTime = 15.0f;
    public const int eMaxStage = 100;
    public const float eStartLevel          =  0.45f;
    public const float eMaxLevel            =  0.99f;
    #endregion

    #region Real Block Info
    // 실제 블럭 정보
    public const int  eMaxRow				= 9;
    /// <summary>
    /// The grid is indexed [row, col]. Row 8 is the spawn row below the eight viewed rows
    /// (eViewMaxRow), and eWorkRowIndex 7 is the lowest viewed row.
    /// </summary>
    public const int  eMaxCol				= 8;
    public const int  eViewMaxRow			= 8;
    public const int  eWorkRowIndex			= 7;
    /// <summary>
    /// Divided by eMaxCol it gives the viewed row count, 64 / 8 = 8, which several loops use as
    /// their row bound.
    /// </summary>
    public const int  eWholeBlockCount      = 64;
    public const int  eHalfBlockCount       = 32;

    public const int  eLimitRowIndex		= 8;
    public const int  eLimitColIndex		= 7;
    public const int  eRegenBlockRow		= 8;
    /// <summary>
    /// Start y of a new row, equal to eBlockOrgY - 8 * eBlockSize = -220 - 480, the rest position
    /// of row 8.
    /// </summary>
    public const float  eRegenBlockRowPos	= -700.0f;

    public const float eBlockOrgX = 0.0f;
    /// <summary>
    /// Rest y of row r is eBlockOrgY - r * eBlockSize, so y falls as the row index grows: row 0 at
    /// -220, row 3 at -400, row 7 at -640; x of column c is c * eBlockSize.
    /// </summary>
    public const float eBlockOrgY = -220.0f;
    public const float eBlockOrgY_GUI = 220.0f;

    public const float eBlockSize = 60.0f;
    public const float eBlockHalfSize = 30.0f;

    public const float eTouchSensitive   = 0.1f;

    public const int eRenderCount_LopeLine = 7;
    public const float eDangerGameTime = 16.0f;
    /// <summary>
    /// Length in seconds of the freeze item's stop on spawning.
    /// </summary>
    public const float eFreezeGameTime = 20.0f;
    public const float eBaseRegenTime = 2.8f;

    /// <summary>
    /// Seconds that m_IsLock holds after an explosion starts.
    /// </summary>
    public const float eBlockLockTime = 0.4f;

    #endregion

    #region enum
    /// <summary>
    /// Empty marks a free cell; MoveUP and MoveDN mark blocks an Update phase moves toward
    /// m_iTagetRow; Normal marks a block at rest.
    /// </summary>
    public enum eBlockState
    {
        eState_Empty   = 0,
        eState_Normal  = 1,
        eState_Stop    = 2,
        eState_MoveUP  = 3,
        eState_MoveDN  = 4,
        eState_FreeUP  = 5,
    }

    /// <summary>
    /// Types 0..5 are the ordinary types that spawning picks; from eType_P1000 on they are
    /// specials, and a special first dropped block always explodes. eType_Unknow turns into a
    /// random ordinary type when caught, and eType_None marks an empty cell.
    /// </summary>
    public enum eBlockType
    {
        eType_PlayA    = 0,
        eType_PlayB    = 1,
        eType_PlayC    = 2,
        eType_PlayD    = 3,
        eType_PlayE    = 4,
        eType_PlayF    = 5,
        eType_P1000    = 6,
        eType_P3000    = 7,
        eType_P5000    = 8,
        eType_P10000   = 9,
        eType_Unknow   = 10,
        eType_None     = 11,
    }

    /// <summary>
    /// Phase that Update is animating; eCmd_None means idle, and only then is the next queued
    /// command taken.
    /// </summary>
    public enum eMatrixCommand
    {
        eCmd_None     = 0,
        eCmd_MoveUP   = 1,
        eCmd_MoveDN   = 2,

        eCmd_CatchUP  = 3,
        eCmd_FreeupBlock = 4,
        eCmd_ExplosionAll = 5,

        eCmd_Item_UseBomb     = 6,
        eCmd_Item_Time     = 7,
        eCmd_Item_Freeze_Block  = 8,
        eCmd_OnlyAllExplosion = 9,
    }

    /// <summary>
    /// Queued requests; ExcuteHeadGameCommand maps each to a Process method that sets the matching
    /// eMatrixCommand.
    /// </summary>
    public enum eGameCommand
    {
        eCmd_None     = 0,
        eCmd_GenBlock = 1,
        eCmd_CatchBlock   = 2,
        eCmd_FreeupBlock  = 3,
        
        // Item일 경우 사용하는 커맨드.
        eCmd_Item_UseBomb = 4,
        eCmd_Item_Time   = 5,
        eCmd_Item_Freeze_Block   =6,
        eCmd_OnlyAllExplosion  = 7,
    }

    public enum eFreeupFinalAction
    {
        eFFA_None       = 0,
        eFFA_Statck     = 1,
        eFFA_ExplosionAll = 2,
        eFFA_GameOver   = 3,
    }

    public enum eBlockAnimName
    {
        eAnim_Idle          = 0,
        eAnim_Die  = 1 ,
    }

    #endregion
    
    #region struct
    /// <summary>
    /// Cell rectangle with inclusive bounds, x as column and y as row; the loops that read it use
    /// &lt;= on both ends.
    /// </summary>
    public struct stBlockRect
    {
        public int m_sX;
        public int m_eX;
        public int m_sY;
        public int m_eY;

        public void SetRect(int sX, int sY, int eX, int eY)
        {
            m_sX = sX;
            m_sY = sY;
            m_eX = eX;
            m_eY = eY;
        }
    }

    /// <summary>
    /// Item data carried by item commands: m_iItemID goes to the effect callback, m_fAddGametime to
    /// the play-time callback, and m_kItemApplyRC picks the cells a bomb or a plain explosion
    /// clears.
    /// </summary>
    public struct stApplyItem
    {
        public int m_iItemID;
        public float m_fAddGametime;
        public stBlockRect m_kItemApplyRC;
    }

    /// <summary>
    /// One grid cell, or a block held in the pocket or freeup list; rows may be negative while a
    /// dropped block is still above row 0.
    /// </summary>
    public struct stBlock
    {
        public int m_iCurrentCol;
        public int m_iCurrentRow;
        /// <summary>
        /// Row a moving block snaps to once its y passes that row's rest position; for dropped
        /// blocks it is the landing row.
        /// </summary>
        public int m_iTagetRow;
        public eBlockState m_eBlockState;
        public eBlockType m_eBlockType;
        /// <summary>
        /// GCrowdSystem node whose model draws the block; it is copied along whenever the block
        /// moves between cells or into the pocket or freeup list.
        /// </summary>
        public GCrowdSystem.stUseCrowdNode m_kCrow;
    }

    /// <summary>
    /// One queued request; m_iWorkColumn is -1 for spawns, and fields a setter leaves out keep the
    /// value of the previous command built in m_kwGameCmd.
    /// </summary>
    public struct stGameCommand
    {
        public int m_iWorkColumn;
        public eGameCommand m_eCommand;
        public eBlockType m_eChecktype;	// 매칭유지 체크할 것
        public stApplyItem m_kApplyItem;

    }
    #endregion

    #region protected data
    /// <summary>
    /// Copy of the command being run; Update reads its work column and item data for the whole
    /// phase, after the queue entry is gone.
    /// </summary>
    private stGameCommand m_kCurGameCmd;
    /// <summary>
    /// Grid of eMaxRow x eMaxCol cells, indexed [row, col].
    /// </summary>
    private stBlock[,] m_akBlockMaxtrix;

    /// <summary>
    /// Blocks outside the grid that the current phase handles: blocks dropped from the pocket, or
    /// blocks gathered to explode. Each phase empties it once it has copied them back or exploded
    /// them.
    /// </summary>
    private ArrayList m_akFreeupBlock = null;
    /// <summary>
    /// Scratch for the flood fill; FindSurroundFreeupBlock appends it to m_akFreeupBlock and clears
    /// it.
    /// </summary>
    private ArrayList m_akSurroundFreeupBlock = null;
    /// <summary>
    /// Copies of blocks that finished falling in a MoveDN phase; tested for new matches when the
    /// fall ends, then cleared.
    /// </summary>
    private ArrayList m_akFinallyDownBlock = null;

    /// <summary>
    /// Current phase; set by the Process methods and by Update itself, and eCmd_None lets the next
    /// command start.
    /// </summary>
    private eMatrixCommand m_eMatrixCmd;
    /// <summary>
    /// Set by ProcessFreeupBlock, read by the FreeupBlock phase when every dropped block has
    /// landed.
    /// </summary>
    private eFreeupFinalAction m_eFFinalAction;
    #endregion

    #region miscellaneous
    /// <summary>
    /// FIFO queue of boxed stGameCommand values with the head at index 0.
    /// </summary>
    private ArrayList m_akGameCommand;
    /// <summary>
    /// Rectangles waiting for SetBlockStatusRect, which applies and clears them in the same call.
    /// </summary>
    private ArrayList m_akBlockStatucRC = null;
    
    /// <summary>
    /// Rope drawn in the selected column: a head on the lowest free row and up to
    /// eRenderCount_LopeLine line pieces above it, indexed by row.
    /// </summary>
    private GameObject m_kRenderLopeHead;
    private GameObject[] m_akRenderLopeLine;

    /// <summary>
    /// Bounds that the flood fill tests each neighbour against, set once in Create.
    /// </summary>
    private GMath.stBound m_kBlockBound;

    /// <summary>
    /// Timed work that calls ReleaseBlockLock after eBlockLockTime; Update runs it while m_IsLock
    /// is true.
    /// </summary>
    GProcessTimeWorkSys.GWorkNode m_kBlockLockTimeWork;

    /// <summary>
    /// Row scratch for the move phases; TransferBlockOnlySameColumn reads m_iNewIndexRow, so
    /// callers set it before calling.
    /// </summary>
    private int m_iNewIndexRow;
    private int m_iOldIndexRow;
    private int m_iMoveBlockCnt;
    private stBlockRect m_kBlockRC;
    /// <summary>
    /// Scratch values shared by many methods and overwritten on each use; a changed copy of
    /// m_kwBlock must be written back to its list, since ArrayList holds boxed structs.
    /// </summary>
    private stBlock m_kwBlock;
    private stGameCommand m_kwGameCmd;
    private Vector3 m_kwVec3 = Vector3.zero;

    // 사운드 카운트
    public GameObject m_kCatchBlockSnd;
    /// <summary>
    /// Every sound object is optional: each use tests it for null before touching its AudioSource.
    /// </summary>
    public GameObject m_kFreeupBlockSnd;
    public GameObject m_kGenBlockSnd;
    public GameObject m_kCatch_ErrorBlockSnd;
    public GameObject m_kUseItem_BombSnd;
    public GameObject m_kUseItem_TimeSnd;
    public GameObject m_kUseItem_FreezeSnd;
    public GameObject m_kGameOverCountSnd;
    public GameObject m_kChangeBlockSnd;
    #endregion
    
    #region Interface Callback
    /// 점수 계산
    public delegate void CallBack_CalculateScore(eBlockType eBlockType);
    public CallBack_CalculateScore m_fpCallbackCalScore = null;
    /// 연속터짐처리
    public delegate void CallBack_ProcessCritical(int iexpBlockCount);
    public CallBack_ProcessCritical m_fpCallbackProcCritical = null;
    /// 흡수되는 단위마다 처리
    public delegate void CallBack_EachBlockCatchComplete();
    public CallBack_EachBlockCatchComplete m_fpCallbackEachCatchUp = null;
    public delegate void CallBack_EachBlockFreeupComplete();
    public CallBack_EachBlockFreeupComplete m_fpCallbackEachFreeup = null;
    /// 게임오버가 될 시 하는 일 들
    public delegate void CallBack_SetGameOverOutside();
    public CallBack_SetGameOverOutside m_fpCallbackSetGameOver = null;
    /// 게임 오버 조건
    public delegate bool CallBack_CheckGameOver();
    /// <summary>
    /// Update asks it every frame after the lock test; a true result skips commands and movement
    /// for that frame.
    /// </summary>
    public CallBack_CheckGameOver m_fpCallbackCheckGameOver = null;
    /// 점수계산 구간 (시작)
    public delegate void CallBack_StartPoint();
    public CallBack_StartPoint m_fpCallbackStartCalPoint = null;
    /// 점수계산 구간 (끝)
    public delegate void CallBack_EndPoint();
    public CallBack_EndPoint m_fpCallbackEndCalPoint = null;
    /// 스테이지 진행 콜백
    public delegate void CallBack_NextStage(int iStageCNT, bool bFirstStart);
    /// <summary>
    /// ProcessNextStage passes the new stage and false for the second argument.
    /// </summary>
    public CallBack_NextStage m_fpCallbackNextStage = null;
    /// 콤보 포인트 처리
    public delegate void CallBack_ComboPoint(int iexpBlockCount);
    public CallBack_ComboPoint m_fpCallbackCombo = null;
    // 플레이 시간이 늘어날 시 처리 해야할것들(추가된 시간)
    public delegate void CallBack_AddPlayTime(float fAddTime);
    public CallBack_AddPlayTime m_fpCallbackAddPlayTime = null;
    // 100레벨이 완료가 될 시 처리 해야할것들
    public delegate void CallBack_CompleteGame();
    /// <summary>
    /// Invoked by ProcessNextStage once the stage passes eMaxStage; the stage is then left at 101
    /// and nothing is recalculated.
    /// </summary>
    public CallBack_CompleteGame m_fpCallbackCompleteGame = null;
    // 연속 터짐일 경우 처리
    public delegate void CallBack_OnlyAllExplosion();
    public CallBack_OnlyAllExplosion m_fpCallbackOnlyAllExplosion = null;
    // 아이템 사용시 이펙트 처리
    public delegate void CallBack_ActiveEffect(int iSel);
    public CallBack_ActiveEffect m_fpCallbackActiveEffect = null;
    #endregion
    
    #region Singleton
    /// <summary>
    /// Single instance reached through ms_Inst; null until sCreateInstance and again after
    /// sRelease.
    /// </summary>
    static GBlockManager ms_Instance = null;
    public static GBlockManager ms_Inst { 
        get
        {
            return ms_Instance;
        }
    }

    /// <summary>
    /// Creates and initialises the instance only when none exists; a second call returns false and
    /// keeps the first.
    /// </summary>
    public static bool sCreateInstance()
    {
        if(ms_Instance != null)
            return false;

        ms_Instance = new GBlockManager();
        ms_Instance.Create();

        return true;
    }

    /// <summary>
    /// Releases the current instance's lists and clears the reference; does nothing when none
    /// exists.
    /// </summary>
    public static void sRelease()
    {
        if(ms_Instance == null)
            return;

        ms_Instance.Release();
        ms_Instance = null;
    }

    /// <summary>
    /// Allocates the grid and lists and prepares the lock timer; cells are filled later by
    /// ResetData through AllClearBlockMatrix.
    /// </summary>
    public void Create()
    {
        m_akBlockMaxtrix = new stBlock[eMaxRow, eMaxCol];

        m_akBlockStatucRC = new ArrayList();
        m_akGameCommand = new ArrayList();

        m_akFreeupBlock = new ArrayList();
        m_akSurroundFreeupBlock = new ArrayList();

        // Flood-fill bounds tested by RecursiveFindSurroundFreeupBlock for each neighbour.
        GMath.sSetBoundArea(ref m_kBlockBound,
                            0,
                            0,
                            eWorkRowIndex,
                            7);

        m_kBlockLockTimeWork = new GProcessTimeWorkSys.GWorkNode();
        // Once the timer elapses, ReleaseBlockLock clears m_IsLock.
        m_kBlockLockTimeWork.kFunc = ReleaseBlockLock;

        m_akFinallyDownBlock = new ArrayList();
    }

    /// <summary>
    /// Drops the grid and lists; Update cannot run again until Create has been called.
    /// </summary>
    public void Release()
	{
        m_akBlockStatucRC.Clear();
        m_akBlockMaxtrix = null;
        m_akBlockStatucRC.Clear();
        m_akBlockStatucRC = null;
        m_akGameCommand.Clear();
        m_akGameCommand = null;
        m_akFreeupBlock.Clear();
        m_akFreeupBlock = null;
        m_akSurroundFreeupBlock.Clear();
        m_akSurroundFreeupBlock = null;

        m_kBlockLockTimeWork = null;
        m_akFinallyDownBlock = null;

        m_kCatchBlockSnd = null;
        m_kFreeupBlockSnd = null;
        m_kGenBlockSnd = null;
        m_kCatch_ErrorBlockSnd = null;
        m_kUseItem_BombSnd = null;
        m_kUseItem_TimeSnd = null;
        m_kGameOverCountSnd = null;
    }
    #endregion

    #region Public Method
	/// <summary>
	/// Prepares a new round: clears flags, selects column 2, resets level, phase and danger state,
	/// empties the grid and builds the rope. It needs GCrowdSystem and GGameSceneResComp instances,
	/// and instantiates a new set of rope objects on each call.
	/// </summary>
	public void ResetData()
    {
        GCommonValues.strDebugMsg = string.Empty;
        m_IsLock = false;
        m_IsEnableCatch = true;

        // Example: column 2 times eBlockSize 60 gives the render x of 120.
        m_iSelectedColumn       = 2;
        m_fSelectRenderColumn   = 120f;

        m_IsFreezeBlock         = false;
        m_fFreezeBlockTime      = 0f;

        m_kGameLevelInfo.ResetData();

        m_eMatrixCmd = eMatrixCommand.eCmd_None;

        m_iDangerLevel  = 0;
        m_iOutsideDangerLevel = 0;
        m_fDangerKeepTime = eMaxDangerKeepTime;

        AllClearBlockMatrix();

        // The rope uses the first prefab of each list; the line array gets one piece per row above
        // the lowest viewed row.
        m_kRenderLopeHead = (GameObject)GameObject.Instantiate(GGameSceneResComp.ms_Inst.akLopeHeadBlock[0]);
        m_akRenderLopeLine = new GameObject[eRenderCount_LopeLine];
        
        for(int iCnt = 0; iCnt < m_akRenderLopeLine.Length; iCnt++)
        {
            m_akRenderLopeLine[iCnt] = (GameObject)GameObject.Instantiate(GGameSceneResComp.ms_Inst.akLopeBlock[0]);
        }

        // Places the rope for the selected column over the now empty grid.
        CalRenderLopePosition();
    }

    /// <summary>
    /// Clears references and pooled blocks when a round ends.
    /// </summary>
    public void DeleteData()
    {
        m_kRenderLopeHead = null;
        m_akRenderLopeLine = null;

        AllDeleteBlockMatrix();
        AllDeleteFreeupDeleteBlock();

        m_akGameCommand.Clear();
        m_akBlockStatucRC.Clear();
        m_akFinallyDownBlock.Clear();

        // Only these four callbacks are cleared; the others stay assigned.
        m_fpCallbackCalScore = null;
        m_fpCallbackProcCritical = null;
        m_fpCallbackEachCatchUp = null;
        m_fpCallbackEachFreeup = null;
    }

    /// <summary>
    /// Resets every cell, including spawn row 8, through InitBlock.
    /// </summary>
    public void AllClearBlockMatrix()
    {
        for(int iRow = 0; iRow < eMaxRow; iRow++)
        {
            for(int iCol = 0; iCol < eMaxCol; iCol++)
            {
                InitBlock(iCol, iRow);
            }
        }
    }

    /// <summary>
    /// Same sweep with DeleteBlock, which differs from InitBlock only in the flag passed to
    /// InitCrowdNode.
    /// </summary>
    public void AllDeleteBlockMatrix()
    {
        for(int iRow = 0; iRow < eMaxRow; iRow++)
        {
            for(int iCol = 0; iCol < eMaxCol; iCol++)
            {
                
                DeleteBlock(iCol, iRow);
            }
        }
    }

    /// <summary>
    /// Calls UnActiveCrowd for every block left in the freeup and flood-fill lists, then empties
    /// both.
    /// </summary>
    public void AllDeleteFreeupDeleteBlock()
    {
        foreach(stBlock EachBlock in m_akSurroundFreeupBlock)
        {
            // A foreach variable cannot be passed by ref, so the block is copied to m_kwBlock
            // first.
            m_kwBlock = EachBlock;
            GCrowdSystem.ms_Inst.UnActiveCrowd(ref m_kwBlock.m_kCrow, false, true);
        }

        if(m_akSurroundFreeupBlock.Count > 0)
        {
            m_akSurroundFreeupBlock.Clear();
        }

        foreach(stBlock EachBlock in m_akFreeupBlock)
        {
            m_kwBlock = EachBlock;
            GCrowdSystem.ms_Inst.UnActiveCrowd(ref m_kwBlock.m_kCrow, false, true);
        }

        if(m_akFreeupBlock.Count > 0)
        {
            m_akFreeupBlock.Clear();
        }
    }

    public void ReleaseBlockLock()
    {
        m_IsLock = false;
    }

    /// <summary>
    /// Queues a command for a column. m_kwGameCmd is reused and ArrayList.Add boxes a copy, so
    /// later edits leave queued entries alone; fields not set here, such as m_kApplyItem, keep the
    /// previous command's values.
    /// </summary>
    public void SetGameCommand(eGameCommand eCmd, int iWorkColumn)
    {
        m_kwGameCmd.m_eCommand = eCmd;
        m_kwGameCmd.m_iWorkColumn = iWorkColumn;

        m_akGameCommand.Add(m_kwGameCmd);
    }

    /// <summary>
    /// Queues an item command; m_iWorkColumn keeps whatever the previous command left in
    /// m_kwGameCmd.
    /// </summary>
    public void SetUseItemCommand(eGameCommand eCmd, ref stApplyItem kApplyItem)
    {
        m_kwGameCmd.m_eCommand = eCmd;
        m_kwGameCmd.m_kApplyItem = kApplyItem;

        m_akGameCommand.Add(m_kwGameCmd);
    }

    /// <summary>
    /// Removes the head; an empty queue is ignored.
    /// </summary>
    public void DeleteHeadCommand()
    {
        if(m_akGameCommand.Count <= 0)
            return;

        m_akGameCommand.RemoveAt(0);
    }

    /// <summary>
    /// Function of the "Regen Block" job: queues a spawn with column -1, which ProcessCmd_GenBlock
    /// does not read.
    /// </summary>
    public void SetGenBlocCommand()
    {
        m_kwGameCmd.m_eCommand = eGameCommand.eCmd_GenBlock;
        m_kwGameCmd.m_iWorkColumn = -1;

        m_akGameCommand.Add(m_kwGameCmd);
    }

    /// <summary>
    /// True while either danger level is raised.
    /// </summary>
    public bool IsCurrentDangerStatus()
    {
        return m_iDangerLevel != 0 || m_iOutsideDangerLevel != 0;
    }

    /// <summary>
    /// Starts at most one command per call, and only while no phase runs. The head is copied to
    /// m_kCurGameCmd, handled, then removed even when its Process method did nothing, as when a
    /// spawn is refused because row 0 is occupied or blocks are frozen. Returns true when a command
    /// was taken.
    /// </summary>
    public bool ExcuteHeadGameCommand()
    {
        if(m_eMatrixCmd != eMatrixCommand.eCmd_None)
            return false;

        if(m_akGameCommand.Count <= 0)
            return false;

        // This copy stays for the whole phase, because Update reads its column and item data after
        // the head is removed.
        m_kCurGameCmd = (stGameCommand)m_akGameCommand[0];

        switch(m_kCurGameCmd.m_eCommand)
        {
            case eGameCommand.eCmd_GenBlock:
                ProcessCmd_GenBlock(ref m_kCurGameCmd);
                break;

            case eGameCommand.eCmd_CatchBlock:
                ProcessCatchBlock(ref m_kCurGameCmd);
                break;

            case eGameCommand.eCmd_FreeupBlock:
                ProcessFreeupBlock(ref m_kCurGameCmd);
                break;

            case eGameCommand.eCmd_Item_UseBomb:
                ProcessBombItem(ref m_kCurGameCmd);
                break;

            case eGameCommand.eCmd_Item_Time:
                ProcessPlayTimeItem(ref m_kCurGameCmd);
                break;

            case eGameCommand.eCmd_Item_Freeze_Block:
                ProcessBlockFreezeItem(ref m_kCurGameCmd);
                break;

            case eGameCommand.eCmd_OnlyAllExplosion:
                ProcessAllExplosion(ref m_kCurGameCmd);
                break;
        }

        DeleteHeadCommand();

        return true;
    }

    /// <summary>
    /// Speed in units per second for the phase about to start.
    /// </summary>
    public void SetBlockMoveSpeed(float fSpeed)
    {
        m_fBlockMoveSpeed = fSpeed;
    }

    public bool CheckCurrentCommandStatus(eMatrixCommand eCmd)
    {
        return eCmd == m_eMatrixCmd;
    }

    /// <summary>
    /// Out-of-range coordinates are clamped to the nearest edge cell, so a query for row -1 reads
    /// row 0 and one for row 9 reads row 8.
    /// </summary>
    public bool CheckBlockStatus(int iX, int iY, eBlockState eCheckStatus)
    {
        iX = Mathf.Clamp(iX, 0, eMaxCol-1);
        iY = Mathf.Clamp(iY, 0, eMaxRow-1);

        return m_akBlockMaxtrix[iY, iX].m_eBlockState == eCheckStatus;        
    }
    
    /// <summary>
    /// Same clamping as CheckBlockStatus, comparing the type instead of the state.
    /// </summary>
    public bool CheckBlockType(int iX, int iY, eBlockType eCheckType)
    {
        iX = Mathf.Clamp(iX, 0, eMaxCol-1);
        iY = Mathf.Clamp(iY, 0, eMaxRow-1);

        return m_akBlockMaxtrix[iY, iX].m_eBlockType == eCheckType;        
    }
    #endregion

    #region Inner method
    /// <summary>
    /// Empties a cell: rows and target -1, state Empty, type None, and its crowd node reset with
    /// flag false. Because empty cells carry type None, type tests never match them against a real
    /// type.
    /// </summary>
    public void InitBlock(int iX, int iY)
    {
        m_akBlockMaxtrix[iY, iX].m_iCurrentCol  = -1;
        m_akBlockMaxtrix[iY, iX].m_iCurrentRow  = -1;
        m_akBlockMaxtrix[iY, iX].m_iTagetRow    = -1;
        m_akBlockMaxtrix[iY, iX].m_eBlockState  = eBlockState.eState_Empty;
        m_akBlockMaxtrix[iY, iX].m_eBlockType   = eBlockType.eType_None;

        GCrowdSystem.ms_Inst.InitCrowdNode(ref m_akBlockMaxtrix[iY, iX].m_kCrow, false);
    }

    /// <summary>
    /// Like InitBlock, but passes true to InitCrowdNode.
    /// </summary>
    public void DeleteBlock(int iX, int iY)
    {
        m_akBlockMaxtrix[iY, iX].m_iCurrentCol  = -1;
        m_akBlockMaxtrix[iY, iX].m_iCurrentRow  = -1;
        m_akBlockMaxtrix[iY, iX].m_iTagetRow    = -1;
        m_akBlockMaxtrix[iY, iX].m_eBlockState  = eBlockState.eState_Empty;
        m_akBlockMaxtrix[iY, iX].m_eBlockType   = eBlockType.eType_None;

        GCrowdSystem.ms_Inst.InitCrowdNode(ref m_akBlockMaxtrix[iY, iX].m_kCrow, true);
    }

    /// <summary>
    /// Gives the block at (iX, iY) another type: with IsRand a random type 0..4 (Random.Range
    /// excludes its int maximum, so eType_PlayF is never picked), else eChangeType. The old model
    /// is released, one of the new type is placed where it stood, and the new type is returned.
    /// </summary>
    public eBlockType ChangeBlock(int iX, int iY, eBlockType eChangeType, bool IsRand)
    {
        eBlockType eBlock = eChangeType;

        if(IsRand)
        {
            eBlock = (eBlockType) Random.Range(0, 5);
        }

        m_akBlockMaxtrix[iY, iX].m_eBlockType = eBlock;
        GameObject kChangeBlock = GCrowdSystem.ms_Inst.GetCrowdModel(ref m_akBlockMaxtrix[iY, iX].m_kCrow, false);
        // Keeps the old model's position before UnActiveCrowd releases it.
        GCommonValues.vVec3 = kChangeBlock.transform.position;

        GCrowdSystem.ms_Inst.UnActiveCrowd(ref m_akBlockMaxtrix[iY, iX].m_kCrow, true, true);

        GCrowdSystem.ms_Inst.ActiveCrowd((int)eBlock, ref m_akBlockMaxtrix[iY, iX].m_kCrow);
        kChangeBlock = GCrowdSystem.ms_Inst.GetCrowdModel(ref m_akBlockMaxtrix[iY, iX].m_kCrow, false);
        GObjectTransform.ms_Inst.SetPosition(kChangeBlock, GCommonValues.vVec3);
        kChangeBlock.SetActive(true);


        return eBlock;
    }

    /// <summary>
    /// Queues three spawns; each waits until the previous rise has ended and row 0 is empty, so
    /// three rows rise one after another.
    /// </summary>
    public void SetFirstGameBlock()
    {
        for(int iCnt = 0; iCnt < 3; iCnt++)
        {
            ms_Inst.SetGameCommand(GBlockManager.eGameCommand.eCmd_GenBlock, 0);
        }
    }

    // 진행중이던 블럭 카운팅.
    public void ProcessNextStage(int iCurExpBlockCount)
    {
        // Adds this explosion's blocks to the stage count; nothing changes until the count reaches
        // the requirement. Example: 30 counted, 32 needed and 5 exploded gives 35, so the stage
        // advances and the 3 extra are lost when the count resets to 0.
        m_kGameLevelInfo.m_iCurExpBlockCount += iCurExpBlockCount;
        if(m_kGameLevelInfo.IsNextStage() == false)
            return;

        m_kGameLevelInfo.m_iCurExpBlockCount  = 0;
        m_kGameLevelInfo.m_iCurStage ++;

        // Past stage eMaxStage the game is complete; spawn interval and level stay as they were.
        if(m_kGameLevelInfo.m_iCurStage > eMaxStage)
        {
            if(m_fpCallbackCompleteGame != null)
                m_fpCallbackCompleteGame.Invoke();

            return;
        }

        // Each calculation reads only the stage, so these three calls do not depend on their
        // order.
        m_kGameLevelInfo.CalculationRegenSpeed(m_kGameLevelInfo.m_iCurStage);
        m_kGameLevelInfo.CalculationExpBlock(m_kGameLevelInfo.m_iCurStage);
        m_kGameLevelInfo.CalculationStage(m_kGameLevelInfo.m_iCurStage);

        // Keeps the level at or below eMaxLevel 0.99; with the 0.0054 step it reaches that at
        // stage 100.
        m_kGameLevelInfo.m_fCurLevel = Mathf.Clamp(m_kGameLevelInfo.m_fCurLevel, 0, eMaxLevel);

        if(m_fpCallbackNextStage != null)
            m_fpCallbackNextStage.Invoke(m_kGameLevelInfo.m_iCurStage, false);
    }

    /// <summary>
    /// Schedules spawning with the current m_fRegenTime under the name "Regen Block"; the other
    /// methods here stop and restart spawning through that name.
    /// </summary>
    public void StartGame()
    {
        GProcessTimeWorkSys.ms_Inst.InsertWorkFunction(
                                        "Regen Block",
                                        ms_Inst.m_fRegenTime,
                                        ms_Inst.SetGenBlocCommand);
    }

    /// <summary>
    /// Ends the round: stops the count sound, drops the current phase and queued commands, resets
    /// danger and its window, stops spawning and calls the game-over callback.
    /// m_iOutsideDangerLevel is left as it is.
    /// </summary>
    public void SetupGameOver()
    {
        AllStopGameSound();

        m_eMatrixCmd = eMatrixCommand.eCmd_None;
        m_eFFinalAction = eFreeupFinalAction.eFFA_None;

        m_akGameCommand.Clear();
        m_iDangerLevel = 0;

        m_fDangerKeepTime = eMaxDangerKeepTime;

        GProcessTimeWorkSys.ms_Inst.DeleteWorkFunction("Regen Block");

        if(m_fpCallbackSetGameOver != null)
            m_fpCallbackSetGameOver.Invoke();
    }

    /// <summary>
    /// Entered when a block reaches row 0 or a drop fills a column: raises the danger level, stops
    /// spawning and starts the count sound. At eMaxDangerLevel later calls return at once.
    /// </summary>
    private void SetupGameOverReady()
    {
        if(m_iDangerLevel >= eMaxDangerLevel)
        {
            return;
        }

        m_iDangerLevel ++;
       
        GProcessTimeWorkSys.ms_Inst.DeleteWorkFunction("Regen Block");
        PlayGameOverCountSound();
    }


    /// <summary>
    /// Each call takes one frame's deltaTime from the danger window and ends the round when it
    /// reaches 0. Otherwise, once no cell of row 0 holds a block, danger and the window reset, the
    /// "Regen Block" job is inserted again and the count sound may stop.
    /// </summary>
    public void CheckGameOverStatus()
    {
        m_fDangerKeepTime -= Time.deltaTime;

        if(m_fDangerKeepTime <= 0f)
        {
            SetupGameOver();
            return;
        }
        
        // Counts occupied cells of row 0; any one keeps the danger on.
        int iLimitCount = 0;
        
        for(int iCol = 0; iCol < eMaxCol; iCol++)
        {
            if(CheckBlockStatus(iCol, 0, eBlockState.eState_Empty) == true)
                continue;
            
            iLimitCount ++;
        }
        
        if(iLimitCount > 0)
            return;
        
        m_iDangerLevel = 0;
        m_fDangerKeepTime = eMaxDangerKeepTime;
        GProcessTimeWorkSys.ms_Inst.InsertWorkFunction(
            "Regen Block",
            ms_Inst.m_fRegenTime,
            ms_Inst.SetGenBlocCommand);

        StopGameOverCountSound();
    }

    /// <summary>
    /// Restarts the round in place. Regen is rescheduled first, then the grid, pocket, queues and
    /// level are cleared, and regen takes the interval of the level's stage 1.
    /// </summary>
    public void ResetStart()
    {
        GCommonValues.strDebugMsg = string.Empty;
        m_IsLock = false;
        m_IsEnableCatch = true;

        // This entry uses the old m_fRegenTime; CalculationRegenSpeed below removes it by name and
        // inserts it again with the stage-1 interval.
        GProcessTimeWorkSys.ms_Inst.InsertWorkFunction(
                                        "Regen Block",
                                        ms_Inst.m_fRegenTime,
                                        ms_Inst.SetGenBlocCommand);


        // Only m_iDangerLevel is reset here; m_iOutsideDangerLevel and the freeze state stay as
        // they are.
        if(m_iDangerLevel > 0)
        {
            m_iDangerLevel = 0;			
            m_fDangerKeepTime = eMaxDangerKeepTime;
        }

        m_kGameLevelInfo.ResetData();
        m_kGameLevelInfo.CalculationRegenSpeed(m_kGameLevelInfo.m_iCurStage);

        m_akBlockStatucRC.Clear();

        m_eMatrixCmd = eMatrixCommand.eCmd_None;
        m_eFFinalAction = eFreeupFinalAction.eFFA_None;

        m_akGameCommand.Clear();

        // Pooled models of grid and freeup blocks are released before the pocket empties its own.
        AllDeleteBlockMatrix();
        AllDeleteFreeupDeleteBlock();

        GBlockPocket.ms_Inst.AllDeleteBlock();
        GBlockPocket.ms_Inst.ResetData();

        CalRenderLopePosition();
    }

    /// <summary>
    /// Spawns a full row in row 8 and starts every block on the board rising one row. It does
    /// nothing while frozen or while any cell of row 0 holds a block, so rows only rise into a free
    /// top row. One column may get a special; the others take the left neighbour's type or the
    /// row-7 type, which a second roll may replace with a random type, and both rolls pass more
    /// often as the level grows.
    /// </summary>
    public void ProcessCmd_GenBlock(ref stGameCommand kGameCommand)
    {
        if(m_IsFreezeBlock == true)
            return;

        // Gen Command 처리
        for(int iX = 0; iX < eMaxCol; iX++)
        {
            if(CheckBlockStatus(iX, 0, eBlockState.eState_Empty) == false)
            {
                return;
            }
        }

        int iTickIndex = -1;
        int iSpecialType = -1;

        int iThisType         = 0;
        int iThisPrevRow      = 0;
        int iThisPrevColumn   = 0;
        int iThisTickRand     = 0;
        int iCircleCondition  = 0;
        GameObject kCrowdModel = null;

        // Chance of a special: level + U(-0.5, 0.5) > 0.6, about 35% at level 0.45 and about 89%
        // at 0.99.
        if(Random.Range(-0.5f, 0.5f) + m_kGameLevelInfo.m_fCurLevel > 0.6f)
        {
            // Column 0..6 for the special; the int form of Random.Range excludes 7, so the last
            // column never gets one.
            iTickIndex = Random.Range(0, 7);
            // Remainders of 0..99 by 5 are evenly spread; after the remap below 0 stays (20%), 1
            // and 2 give 1 (40%), and 3 and 4 give 4 (40%).
            iSpecialType = Random.Range(0, eMaxStage) % 5;
            iSpecialType = Mathf.Clamp(iSpecialType, 0, 4);

            // Offsets 0, 1 and 4 from eType_P1000 yield eType_P1000, eType_P3000 and eType_Unknow;
            // eType_P5000 and eType_P10000 are never spawned here.
            switch(iSpecialType)
            {
                case 2:
                    iSpecialType = 1;
                    break;

                case 3:
                    iSpecialType = 4;
                    break;
            }
        }

        for(int iGenCol = 0; iGenCol < eMaxCol; iGenCol++)
        {
            // Every cell of row 8 is filled and marked MoveUP; its type is chosen below.
            m_akBlockMaxtrix[eRegenBlockRow, iGenCol].m_iCurrentCol = iGenCol;
            m_akBlockMaxtrix[eRegenBlockRow, iGenCol].m_iCurrentRow = eRegenBlockRow;
            m_akBlockMaxtrix[eRegenBlockRow, iGenCol].m_eBlockState = eBlockState.eState_MoveUP;

            if(iGenCol == iTickIndex)
            {
                iCircleCondition = 1;
            }
            else
            {
                iThisType       = 0;
                iThisPrevRow    = 0;       // 현재 Row 이전거 비교
                iThisPrevColumn = 0;       // 현재 Row에서 이전 Col값 - 존재할 경우 있음.	
                iThisTickRand   = 0;
                iCircleCondition = 0;

                // Random fallback 0..5 for the left-neighbour choice, used only in column 0.
                iThisPrevColumn = Random.Range(0, 120) % (int)eBlockType.eType_P1000;

                if(iGenCol > 0 &&
                    CheckBlockStatus(
                        iGenCol - 1,
                        eRegenBlockRow,
                        eBlockState.eState_Empty) == false)

                {
                    // The left cell was filled earlier in this loop, so from column 1 on the left
                    // type is always used.
                    iThisPrevColumn = (int)m_akBlockMaxtrix[eRegenBlockRow, iGenCol - 1].m_eBlockType;
                }

                // Clamping turns a special left neighbour into eType_PlayF, so specials are never
                // copied.
                iThisPrevColumn = Mathf.Clamp(iThisPrevColumn, (int)eBlockType.eType_PlayA, (int)eBlockType.eType_PlayF);

                iThisPrevRow = Random.Range(0, 120) % (int)eBlockType.eType_P1000;

                if(CheckBlockStatus(iGenCol, eWorkRowIndex, eBlockState.eState_Empty) == false)
                {
                    // Row 7 is the lowest viewed row, which the new row rises to meet.
                    iThisPrevRow = (int)m_akBlockMaxtrix[eWorkRowIndex, iGenCol].m_eBlockType;
                }

                iThisPrevRow = Mathf.Clamp(iThisPrevRow, (int)eBlockType.eType_PlayA, (int)eBlockType.eType_PlayF);

                float fThisRandValue = Random.Range(-0.5f, 0.5f);
                float fThisCopmValue = (fThisRandValue + m_kGameLevelInfo.m_fCurLevel);

                // First roll, passing with a chance of about the level: at 0.45 the left type wins
                // 45% of the time, otherwise the row-7 type.
                iThisType = (fThisCopmValue) > 0.5f ? iThisPrevColumn : iThisPrevRow;

                // iThisTickRand starts at 0 (eType_PlayA); it is re-rolled in 0..5 when it equals
                // the row-7 type, and again when it then equals the left type.
                if(iThisTickRand == iThisPrevRow)
                {
                    iThisTickRand = Random.Range(0, 120) % (int)eBlockType.eType_P1000;
                }

                if(iThisTickRand == iThisPrevColumn)
                {
                    iThisTickRand = Random.Range(0, 120) % (int)eBlockType.eType_P1000;
                }

                iThisTickRand = Mathf.Clamp(iThisTickRand, (int)eBlockType.eType_PlayA, (int)eBlockType.eType_PlayF);

                fThisRandValue = Random.Range(-0.5f, 0.5f);
                fThisCopmValue = (fThisRandValue + m_kGameLevelInfo.m_fCurLevel);

                // Second roll with the same odds replaces the choice with that random type.
                iThisType = (fThisCopmValue) > 0.5f ? iThisTickRand : iThisType;
            }

            switch(iCircleCondition)
            {
                case 0:
                    m_akBlockMaxtrix[eRegenBlockRow, iGenCol].m_eBlockType = (eBlockType)iThisType;
                    break;

                case 1:
                    // The special column ignores the rolls above; its type is eType_P1000 plus the
                    // remapped offset.
                    m_akBlockMaxtrix[eRegenBlockRow, iGenCol].m_eBlockType = (eBlockType)((int)(eBlockType.eType_P1000) + iSpecialType);
                    break;
            }

            if(GCrowdSystem.ms_Inst.ActiveCrowd(
                        (int)m_akBlockMaxtrix[eRegenBlockRow, iGenCol].m_eBlockType,
                        ref m_akBlockMaxtrix[eRegenBlockRow, iGenCol].m_kCrow) == true)
            {
                kCrowdModel = GCrowdSystem.ms_Inst.GetCrowdModel(ref m_akBlockMaxtrix[eRegenBlockRow, iGenCol].m_kCrow, false);
                // Placed at its column's x and at eRegenBlockRowPos, the rest y of row 8.
                GCommonValues.vVec3.x = eBlockOrgX + (eBlockSize * iGenCol);
                GCommonValues.vVec3.y = eRegenBlockRowPos;
                GCommonValues.vVec3.z = 0f;

                GObjectTransform.ms_Inst.SetPosition(kCrowdModel, GCommonValues.vVec3);

                kCrowdModel.SetActive(true);
            }
            else
            {
                // Without a model the method stops before any phase is set, leaving the row-8
                // cells filled so far.
                Debug.Log("Error::Get Crowd Block !!");
                return;
            }
        }

        m_eMatrixCmd = eMatrixCommand.eCmd_MoveUP;

        // Covers rows 0..8 of all columns; SetBlockStatusRect gives each occupied cell state
        // MoveUP and a target one row higher, so the new row-8 blocks target row 7.
        m_kBlockRC.SetRect(0, 0, eMaxCol - 1, eRegenBlockRow);

        m_akBlockStatucRC.Add(m_kBlockRC);

        SetBlockStatusRect(m_akBlockStatucRC, eMatrixCommand.eCmd_MoveUP);
        // Half of eScreenWidth, 400 units per second.
        SetBlockMoveSpeed(eScreenWidth * 0.5f);

        if(m_kGenBlockSnd != null)
        {
            m_kGenBlockSnd.audio.Play();
        }

        // Moves the rope to match the rising blocks.
        ms_Inst.CalRenderLopePosition();
    }

    /// <summary>
    /// Marks the run to take from the work column: scanning from row 0 past free cells to the first
    /// block and on while GBlockPocket accepts each type. eType_Unknow blocks are first turned into
    /// a random ordinary type. The pocket itself only changes later, when Update hands each block
    /// over, so each test sees the pocket as it is now. If nothing is marked, the error sound plays
    /// and no phase starts.
    /// </summary>
    public void ProcessCatchBlock(ref stGameCommand kGameCommand)
    {
        bool IsEenableCommand = false;

        for(int iY = 0; iY < eViewMaxRow; iY++)
        {
            if(CheckBlockStatus(kGameCommand.m_iWorkColumn, iY, eBlockState.eState_Empty) == true)
                continue;

            if(CheckBlockType(kGameCommand.m_iWorkColumn, iY, eBlockType.eType_Unknow) == true)
            {
                if(m_kChangeBlockSnd != null)
                {
                    m_kChangeBlockSnd.audio.Play();
                }

                // The new type is tested first; a refusal ends the scan without marking this
                // block.
                if(!GBlockPocket.ms_Inst.IsEnableAddBlock(ChangeBlock(kGameCommand.m_iWorkColumn, iY, eBlockType.eType_None, true)))
                    break;
            }

            // The first block the pocket refuses ends the scan, so only an unbroken run from the
            // top is marked.
            if(!GBlockPocket.ms_Inst.IsEnableAddBlock(m_akBlockMaxtrix[iY, kGameCommand.m_iWorkColumn].m_eBlockType))
                break;

            IsEenableCommand = true;
            m_akBlockMaxtrix[iY, kGameCommand.m_iWorkColumn].m_eBlockState = eBlockState.eState_MoveUP;
        }

        if(!IsEenableCommand)
        {
            if(m_kCatch_ErrorBlockSnd != null)
            {
                m_kCatch_ErrorBlockSnd.audio.Play();
            }

            return;
        }

        m_eMatrixCmd = eMatrixCommand.eCmd_CatchUP;
        // Fast rise toward row 0 at 2500 units per second.
        SetBlockMoveSpeed(2500f);

        if(m_kCatchBlockSnd != null)
        {
            m_kCatchBlockSnd.audio.Play();
        }
    }

    /// <summary>
    /// Drops the pocket's blocks back into the work column and decides what happens when they land.
    /// A full column, with row 0 occupied, can only explode, when the pocket count plus the
    /// same-type run at its top reaches eBlockExpCount. Otherwise blocks fill the free rows from
    /// the lowest up, and m_eFFinalAction becomes ExplosionAll, GameOver or Stack from the tests
    /// below.
    /// </summary>
    public void ProcessFreeupBlock(ref stGameCommand kGameCommand)
    {
        int iCurPocketBlockCount = GBlockPocket.ms_Inst.m_iBlockCount;

        if(iCurPocketBlockCount == 0)
            return;

        // Written into m_kCurGameCmd through ref, so Update and the match tests below use the
        // pocket's catch type.
        kGameCommand.m_eChecktype = GBlockPocket.ms_Inst.m_eCatchType;
        // Index 0 counts free rows from row 0 down and then serves as the next landing row; index
        // 1 keeps the free-row count.
        int[] aiMovingArray = new int[2];

        // Counts rows 0..7 that are free above the first block: rows 0..2 free and row 3 occupied
        // gives 3.
        for(int iY = 0; iY < eMaxRow - 1; iY++)
        {
            if(CheckBlockStatus(kGameCommand.m_iWorkColumn, iY, eBlockState.eState_Empty) == false)
                break;
            
            aiMovingArray[0] ++;
        }

        aiMovingArray[1] = aiMovingArray[0];
            
        if(aiMovingArray[0] == 0)
        {
            int iSameTypeCount = 0;

            // Length of the same-type run from row 0 down; 0 means the top block differs and
            // nothing happens.
            for(int iY = 0; iY < eMaxRow; iY++)
            {
                if(CheckBlockType(kGameCommand.m_iWorkColumn, iY, kGameCommand.m_eChecktype) == false)
                    break;

                iSameTypeCount ++;
            }

            if(iSameTypeCount == 0)
                return;

            // Example: one matching block at row 0 and two in the pocket give 3, which explodes.
            iSameTypeCount += GBlockPocket.ms_Inst.m_iBlockCount;

            if(iSameTypeCount >= eBlockExpCount)
            {
                // Moves every pocket block, up to eMaxRow - 1 = 8, into the freeup list at rows
                // -1, -2 and so on above row 0; the ExplosionAll phase flood-fills from them.
                for(int iCnt = 0; iCnt < eMaxRow - 1; iCnt++)
                {
                    if(GBlockPocket.ms_Inst.GetHeadBlock(ref m_kwBlock) == false)
                        break;

                    GBlockPocket.ms_Inst.DeleteHeadBlock();

                    m_kwBlock.m_eBlockState = eBlockState.eState_Normal;
                    m_kwBlock.m_iCurrentCol = kGameCommand.m_iWorkColumn;
                    m_kwBlock.m_iCurrentRow = -1 * (iCnt+1);

                    // Hidden since the catch; shown there, the model plays its die clip, whose
                    // end returns it to the pool.
                    GameObject kModel = GCrowdSystem.ms_Inst.GetCrowdModel(ref m_kwBlock.m_kCrow, false);
                    // Row -1 gives y = -220 + 60 = -160, one block height above row 0.
                    kModel.transform.position = new Vector3(kGameCommand.m_iWorkColumn * eBlockSize, eBlockOrgY - (m_kwBlock.m_iCurrentRow * eBlockSize), 0f);
                    kModel.SetActive(true);

                    m_akFreeupBlock.Add(m_kwBlock);
                }

                m_eMatrixCmd = eMatrixCommand.eCmd_ExplosionAll;
            }

            return;
        }

        // Turns the count into the lowest free row: 3 free rows gives row 2.
        aiMovingArray[0]--;

        GameObject kFreeupBlock = null;

        // Takes one pocket block per free row, stopping at the first occupied row or when the
        // pocket is empty; the first block taken starts at row -1 and lands lowest.
        for(int iY = 0; iY < eMaxRow - 1; iY++)
        {
            if(CheckBlockStatus(kGameCommand.m_iWorkColumn, iY, eBlockState.eState_Empty) == false)
                break;

            if(GBlockPocket.ms_Inst.GetHeadBlock(ref m_kwBlock) == false)
                break;

            GBlockPocket.ms_Inst.DeleteHeadBlock();
            
            m_kwBlock.m_eBlockState = eBlockState.eState_MoveDN;
            m_kwBlock.m_iCurrentCol = kGameCommand.m_iWorkColumn;
            m_kwBlock.m_iCurrentRow = -1 * (iY+1);
            // Post-decrement: with 3 free rows the targets are 2, then 1, then 0.
            m_kwBlock.m_iTagetRow = aiMovingArray[0]--;

            kFreeupBlock = GCrowdSystem.ms_Inst.GetCrowdModel(ref m_kwBlock.m_kCrow, false);
            m_kwVec3 = kFreeupBlock.transform.position;
            m_kwVec3.x = kGameCommand.m_iWorkColumn * eBlockSize;
            // Start y above row 0; the model stays hidden until the FreeupBlock phase shows it.
            m_kwVec3.y = eBlockOrgY - (m_kwBlock.m_iCurrentRow * eBlockSize);

            kFreeupBlock.transform.position = m_kwVec3;

            m_akFreeupBlock.Add(m_kwBlock);
        }

        if(m_akFreeupBlock.Count > 0)
        {
            // Counts the dropped blocks, the pocket's m_iBlockCount as read now, and the same-type
            // run directly under the lowest landing row.
            int iExpBlockCount = m_akFreeupBlock.Count + GBlockPocket.ms_Inst.m_iBlockCount;

            m_kwBlock = (stBlock)m_akFreeupBlock[0];

            // Example, with the pocket count at 0: two blocks land in rows 2 and 1 over a
            // same-type block in row 3 and another type in row 4, so 2 + 1 = 3 and they explode.
            for(int iY = m_kwBlock.m_iTagetRow + 1; iY < eMaxRow; iY++)
            {
                if(CheckBlockType(kGameCommand.m_iWorkColumn, iY, kGameCommand.m_eChecktype) == false)
                    break;

                iExpBlockCount++;
            }

            m_eFFinalAction = eFreeupFinalAction.eFFA_None;

            // A special type on the first dropped block explodes regardless of the count.
            if((int)m_kwBlock.m_eBlockType >= (int)eBlockType.eType_P1000)
            {
                m_eFFinalAction = eFreeupFinalAction.eFFA_ExplosionAll;
            }
            else
            {
                if(iExpBlockCount >= eBlockExpCount)
                {
                    m_eFFinalAction = eFreeupFinalAction.eFFA_ExplosionAll;
                }
                else
                {
		            // Each landing row is then tested for a horizontal run through the work
		            // column.
		            for(int iEach = 0; iEach < m_akFreeupBlock.Count; iEach++)
		            {
		                m_kwBlock = (stBlock) m_akFreeupBlock[iEach];
		                
		                if(CalColumn_ThreeMatch_MoveRow(ref m_kwBlock, kGameCommand.m_iWorkColumn, kGameCommand.m_eChecktype, 1))
		                {
		                    m_eFFinalAction = eFreeupFinalAction.eFFA_ExplosionAll;
							break;
						}
					}
					
					if(m_eFFinalAction == eFreeupFinalAction.eFFA_None)
					{
						// No match: when the drop filled every free row, row 0 included, the
						// column is full and the game-over count starts; otherwise the blocks just
						// stay. Example: 2 free rows and 2 dropped gives GameOver.
						if(m_akFreeupBlock.Count >= aiMovingArray[1])
						{
                            m_eFFinalAction = eFreeupFinalAction.eFFA_GameOver;
                        }
						else
						{
                            m_eFFinalAction = eFreeupFinalAction.eFFA_Statck;
                        }
					}
                }
            }
            
            // Blocks fall at 2500 units per second; the outcome is applied when all have landed.
            m_eMatrixCmd = eMatrixCommand.eCmd_FreeupBlock;
            SetBlockMoveSpeed(2500f);

            if(m_kFreeupBlockSnd != null)
            {
                m_kFreeupBlockSnd.audio.Play();
            }
        }
    }

    /// <summary>
    /// The item Process methods only set the phase; the Update call that took the command runs it
    /// in the same frame, reading item data from m_kCurGameCmd.
    /// </summary>
    public bool ProcessBombItem(ref stGameCommand kCurCmd)
    {
        m_eMatrixCmd = eMatrixCommand.eCmd_Item_UseBomb;

        return true;
    }

    public bool ProcessPlayTimeItem(ref stGameCommand kCurCmd)
    {
        m_eMatrixCmd = eMatrixCommand.eCmd_Item_Time;

        return true;
    }

    public bool ProcessBlockFreezeItem(ref stGameCommand kCurCmd)
    {
        m_eMatrixCmd = eMatrixCommand.eCmd_Item_Freeze_Block;

        return true;
    }

    public bool ProcessAllExplosion(ref stGameCommand kCurCmd)
    {
        m_eMatrixCmd = eMatrixCommand.eCmd_OnlyAllExplosion;

        return true;
    }

    /// <summary>
    /// True when any cell from iStartRow down to row 7 in the column is free, not only the one just
    /// below; a start of 8 or more returns false.
    /// </summary>
    public bool IsBlocklowerEmpty(int iWorkColumn, int iStartRow)
    {
        for(int iY = iStartRow; iY < eWholeBlockCount / eMaxCol; iY++)
        {
            if(CheckBlockStatus(iWorkColumn, iY, eBlockState.eState_Empty) == true)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Applies each rectangle to its occupied cells and then clears the list, so a rectangle is
    /// used once.
    /// </summary>
    public void SetBlockStatusRect(ArrayList akRectList, eMatrixCommand eCmd)
    {
        foreach(stBlockRect kRect in akRectList)
        {
            for(int iY = kRect.m_sY; iY <= kRect.m_eY; iY++)
            {
                for(int iX = kRect.m_sX; iX <= kRect.m_eX; iX++)
                {
                    if(CheckBlockStatus(iX, iY, eBlockState.eState_Empty) == true)
                        continue;

                    switch(eCmd)
                    {
                        case eMatrixCommand.eCmd_MoveUP:
                            m_akBlockMaxtrix[iY, iX].m_eBlockState = eBlockState.eState_MoveUP;
                            // Rise one row: the target is the current row minus one.
                            m_akBlockMaxtrix[iY, iX].m_iTagetRow = m_akBlockMaxtrix[iY, iX].m_iCurrentRow - 1;
                            break;

                        case eMatrixCommand.eCmd_MoveDN:
                            // Fall one row only when some cell below is free; a block on a full
                            // column stays at rest.
                            if(IsBlocklowerEmpty(iX, m_akBlockMaxtrix[iY, iX].m_iCurrentRow + 1))
                            {
                                m_akBlockMaxtrix[iY, iX].m_eBlockState = eBlockState.eState_MoveDN;
                                m_akBlockMaxtrix[iY, iX].m_iTagetRow = m_akBlockMaxtrix[iY, iX].m_iCurrentRow + 1;
                            }
                            break;
                    }
                }
            }
        }

        if(akRectList.Count > 0)
            akRectList.Clear();
    }

    /// <summary>
    /// Writes each landed freeup block into the grid at its current row; the drop ends every block
    /// at a landing row of 0 or more.
    /// </summary>
    public void CopyFreeupBlockToMatix(int iWorkColumn)
    {
        foreach(stBlock copyBlock in m_akFreeupBlock)
        {
            m_akBlockMaxtrix[copyBlock.m_iCurrentRow, iWorkColumn] = copyBlock;
        }
    }

    /// <summary>
    /// Moves the run matching the pocket's catch type under the first freeup block's landing row,
    /// down to row 7, into the freeup list and empties those cells.
    /// </summary>
    public void InsertFreeupHeadBlockFromColumn(int iWorkColumn)
    {
        if(m_akFreeupBlock.Count <= 0)
            return;

        m_kwBlock = (stBlock)m_akFreeupBlock[0];

        for(int iY = m_kwBlock.m_iTagetRow + 1; iY < eWholeBlockCount / eMaxCol; iY++)
        {
            if(CheckBlockType(iWorkColumn, iY, GBlockPocket.ms_Inst.m_eCatchType) == false)
                break;

            m_akFreeupBlock.Add(m_akBlockMaxtrix[iY, iWorkColumn]);
            InitBlock(iWorkColumn, iY);
        }
    }

    /// <summary>
    /// Extends the freeup list with every block joined to it through same-type neighbours. Found
    /// blocks collect in m_akSurroundFreeupBlock during the loop, since adding to m_akFreeupBlock
    /// while enumerating it would throw, and are appended afterwards.
    /// </summary>
    public void FindSurroundFreeupBlock()
    {
        if(m_akFreeupBlock.Count <= 0)
            return;

        foreach(stBlock survey in m_akFreeupBlock)
        {
            // An exception from the recursion sets GCommonValues.strDebugMsg, and the loop goes on
            // with the next block.
            try
            {
                RecursiveFindSurroundFreeupBlock(survey.m_iCurrentCol, survey.m_iCurrentRow, survey.m_eBlockType);    
            }
            catch
            {
                GCommonValues.strDebugMsg = "StackOverflow";
            }
        }

        m_akFreeupBlock.AddRange(m_akSurroundFreeupBlock);
        m_akSurroundFreeupBlock.Clear();
    }

    /// <summary>
    /// Depth-first flood fill from (iX, iY) over the up, down, left and right neighbours inside the
    /// viewed rows and m_kBlockBound. Each match is copied to the scratch list and emptied with
    /// InitBlock before recursing; the emptied cell gets type None, so it is never matched again
    /// and the recursion ends.
    /// </summary>
    public void RecursiveFindSurroundFreeupBlock(int iX, int iY, eBlockType eSameType)
    {
        if((iY - 1 >= 0) &&
            GMath.sIncludePoint(ref m_kBlockBound, iX, iY-1) &&
            CheckBlockType(iX, iY-1, eSameType) == true)
        {
            m_akSurroundFreeupBlock.Add(m_akBlockMaxtrix[iY-1, iX]);
            InitBlock(iX, iY-1);
            RecursiveFindSurroundFreeupBlock(iX, iY-1, eSameType);
        }

        // Rows stop before eViewMaxRow, so spawn row 8 is never taken.
        if(iY + 1 < eViewMaxRow &&
            GMath.sIncludePoint(ref m_kBlockBound, iX, iY+1) &&
            CheckBlockType(iX, iY+1, eSameType) == true)
        {
            m_akSurroundFreeupBlock.Add(m_akBlockMaxtrix[iY+1, iX]);
            InitBlock(iX, iY+1);
            RecursiveFindSurroundFreeupBlock(iX, iY+1, eSameType);
        }

        if(iX - 1 >= 0 &&
            GMath.sIncludePoint(ref m_kBlockBound, iX-1, iY) &&
            CheckBlockType(iX-1, iY, eSameType) == true)
        {
            m_akSurroundFreeupBlock.Add(m_akBlockMaxtrix[iY, iX-1]);
            InitBlock(iX-1, iY);
            RecursiveFindSurroundFreeupBlock(iX-1, iY, eSameType);
        }

        if(iX + 1 < eMaxCol &&
            GMath.sIncludePoint(ref m_kBlockBound, iX+1, iY) &&
            CheckBlockType(iX+1, iY, eSameType) == true)
        {
            m_akSurroundFreeupBlock.Add(m_akBlockMaxtrix[iY, iX+1]);
            InitBlock(iX+1, iY);
            RecursiveFindSurroundFreeupBlock(iX+1, iY, eSameType);
        }
    }

    /// <summary>
    /// Starts the die animation of every freeup block and, when IsCalScore is set, reports each
    /// block's type to the score callback. Any block at all starts the lock, which holds Update for
    /// eBlockLockTime seconds before the next phase moves.
    /// </summary>
    public void ExplosionFreeupBlock(bool IsCalScore)
    {
        if(m_akFreeupBlock.Count > 0)
        {
            m_IsLock = true;
            GProcessTimeWorkSys.ms_Inst.SetupWorkData(m_kBlockLockTimeWork, eBlockLockTime);
        }

        GameObject kExplosionBlock = null;

        foreach(stBlock exPosiotn in m_akFreeupBlock)
        {
            // 점수 계산 처리.
            if(IsCalScore && m_fpCallbackCalScore != null)
            {
                m_fpCallbackCalScore.Invoke(exPosiotn.m_eBlockType);
            }

            m_kwBlock = exPosiotn;

            kExplosionBlock = GCrowdSystem.ms_Inst.GetCrowdModel(ref m_kwBlock.m_kCrow, false);

            // Unity's GameObject boolean test skips a missing model.
            if(kExplosionBlock)
            {
                SetBlockAnimation(kExplosionBlock, eBlockAnimName.eAnim_Die);
            }
        }
    }

    /// <summary>
    /// Marks every block in rows 0..6 with a free cell below as falling; row 7 is the lowest viewed
    /// row and cannot fall.
    /// </summary>
    public void SetMatrixBlockDownStatus()
    {
        m_kBlockRC.SetRect(0, 0, eMaxCol-1, eRegenBlockRow - 2);
        m_akBlockStatucRC.Add(m_kBlockRC);

        SetBlockStatusRect(m_akBlockStatucRC, eMatrixCommand.eCmd_MoveDN);
    }

    /// <summary>
    /// Moves a block's data and model node to another row of its column and empties the old cell.
    /// The current row comes from the field m_iNewIndexRow, so callers set it to iNewIndexRow
    /// first. Only y is set, to the exact rest position, and the target row is not carried over.
    /// </summary>
    private void TransferBlockOnlySameColumn(int iWorkCol, int iNewIndexRow, int iOldIndexRow)
    {
        m_akBlockMaxtrix[iNewIndexRow, iWorkCol].m_eBlockState = eBlockState.eState_Normal;
        m_akBlockMaxtrix[iNewIndexRow, iWorkCol].m_iCurrentCol = iWorkCol;
        m_akBlockMaxtrix[iNewIndexRow, iWorkCol].m_iCurrentRow = m_iNewIndexRow;
        m_akBlockMaxtrix[iNewIndexRow, iWorkCol].m_eBlockType  = m_akBlockMaxtrix[iOldIndexRow, iWorkCol].m_eBlockType;
        m_akBlockMaxtrix[iNewIndexRow, iWorkCol].m_kCrow       = m_akBlockMaxtrix[iOldIndexRow, iWorkCol].m_kCrow;

        GameObject kGameObejct = GCrowdSystem.ms_Inst.GetCrowdModel(ref m_akBlockMaxtrix[iNewIndexRow, iWorkCol].m_kCrow, false);

        m_kwVec3 = kGameObejct.transform.position;
                                
        m_kwVec3.y = eBlockOrgY - (eBlockSize * m_iNewIndexRow);
        kGameObejct.transform.position = m_kwVec3;

        InitBlock(iWorkCol, iOldIndexRow);
    }

    /// <summary>
    /// Tests each landed block for a run of eBlockExpCount in its column or its row, the argument 1
    /// counting the block itself; a match moves it to the freeup list and empties its cell. Cells
    /// emptied earlier in the loop are type None, so later tests no longer count them.
    /// </summary>
    private bool CheckExplosionFromFinallyDownBlock()
    {
        bool bResult = false;

        foreach(stBlock _kBlock in m_akFinallyDownBlock)
        {
            m_kwBlock = _kBlock;

            if(CheckRowThreeMatch_Place(ref m_kwBlock, 1) ||			// 이때는 체크 완료 카운트 세줌.
                CheckColThreeMatch_Place(ref m_kwBlock, 1))
            {
                m_akFreeupBlock.Add(m_kwBlock);
                InitBlock(m_kwBlock.m_iCurrentCol, m_kwBlock.m_iCurrentRow);
                bResult = true;
            }
        }

        return bResult;
    }

    /// <summary>
    /// Counts same-type blocks above and below the block in its column within the viewed rows,
    /// stopping at the first other type each way. Example: matching blocks in rows 4 and 6 around
    /// one in row 5 give 2 + 1 = 3.
    /// </summary>
    private bool CheckRowThreeMatch_Place(ref stBlock kBlock, int iAddCount)
    {
        int iSameCount = 0;

        for(int iY = kBlock.m_iCurrentRow - 1; iY >= 0; iY--)
        {
            if(CheckBlockType(kBlock.m_iCurrentCol, iY, kBlock.m_eBlockType))
            {
                iSameCount ++;
                continue;
            }

            break;
        }


        for(int iY = kBlock.m_iCurrentRow + 1; iY < eViewMaxRow; iY++)
        {
            if(CheckBlockType(kBlock.m_iCurrentCol, iY, kBlock.m_eBlockType))
            {
                iSameCount ++;
                continue;
            }

            break;
        }

        if(iSameCount + iAddCount >= eBlockExpCount)
            return true;

        return false;
    }

    /// <summary>
    /// Same count along the block's row, to the left and right.
    /// </summary>
    private bool CheckColThreeMatch_Place(ref stBlock kBlock, int iAddCount)
    {
        int iSameCount = 0;

        for(int iX = kBlock.m_iCurrentCol - 1; iX >= 0; iX--)
        {
            if(CheckBlockType(iX, kBlock.m_iCurrentRow, kBlock.m_eBlockType))
            {
                iSameCount ++;
                continue;
            }

            break;
        }


        for(int iX = kBlock.m_iCurrentCol + 1; iX < eMaxCol; iX++)
        {
            if(CheckBlockType(iX, kBlock.m_iCurrentRow, kBlock.m_eBlockType))
            {
                iSameCount ++;
                continue;
            }

            break;
        }

        if(iSameCount + iAddCount >= eBlockExpCount)
            return true;

        return false;
    }

    /// <summary>
    /// Counts blocks of eBlockType left and right of the work column on the block's landing row;
    /// the work column itself is skipped and iAddCount stands for the dropped block. Example:
    /// landing row 2 with matches in columns 2 and 4 around column 3 gives 2 + 1 = 3.
    /// </summary>
    private bool CalColumn_ThreeMatch_MoveRow(ref stBlock kBlock, int iWorkColumn, eBlockType eBlockType, int iAddCount)
    {
        int iSameCount = 0;

        for(int iCol = iWorkColumn - 1; iCol >= 0; iCol--)
        {
            if(CheckBlockType(iCol, kBlock.m_iTagetRow, eBlockType))
            {
                iSameCount++;
            }
            else
            {
                break;
            }

        }

        for(int iCol = iWorkColumn + 1; iCol < eMaxCol; iCol++)
        {
            if(CheckBlockType(iCol, kBlock.m_iTagetRow, eBlockType))
            {
                iSameCount++;
            }
            else
            {
                break;
            }

        }

        if(iSameCount + iAddCount >= eBlockExpCount)
            return true;

        return false;
    }

    /// <summary>
    /// Needs the rope objects built by ResetData.
    /// </summary>
    private void SetLopeActive(bool bAct)
    {
        m_kRenderLopeHead.SetActive(bAct);

        foreach(GameObject kLope in m_akRenderLopeLine)
        {
            kLope.SetActive(bAct);
        }
    }

    /// <summary>
    /// Plays a clip by name on the model's legacy Animation component.
    /// </summary>
    private void SetBlockAnimation(GameObject kBlock, eBlockAnimName eAniType)
    {
        switch(eAniType)
        {
            case eBlockAnimName.eAnim_Idle:
                kBlock.animation.Play("Block_idle_ani");
                break;

            case eBlockAnimName.eAnim_Die:
                kBlock.animation.Play("Block_die_ani");
                break;
        }
    }
    #endregion

    #region Public Update Method
    /// <summary>
    /// Runs one frame: counts down the freeze, waits out the lock, asks the game-over callback,
    /// starts the head command, then advances the current phase. Each move phase counts the blocks
    /// still moving, and on a frame where none move it ends the phase, refreshes the rope and the
    /// catch flag, and may chain into another phase.
    /// </summary>
    public void Update()
    {
        if(m_IsFreezeBlock == true)
        {
            m_fFreezeBlockTime -= Time.deltaTime;
            if(m_fFreezeBlockTime <= 0f)
            {
                m_IsFreezeBlock = false;
                m_fFreezeBlockTime = 0f;
            }
        }

        // Nothing below runs while locked; the lock timer is the only work done.
        if(m_IsLock == true)
        {
            GProcessTimeWorkSys.ms_Inst.ExcuteWorkData(m_kBlockLockTimeWork);

            return;
        }

        if(m_fpCallbackCheckGameOver != null)
        {
            if(m_fpCallbackCheckGameOver() == true)
                return;
        }
        
        // May set m_eMatrixCmd, and the switch below then runs that phase in the same frame.
        ExcuteHeadGameCommand();

        if(m_eMatrixCmd == eMatrixCommand.eCmd_None)
            return;

        GameObject kCrowdModel = null;

        switch(m_eMatrixCmd)
        {
            case eMatrixCommand.eCmd_CatchUP:
                // Per-frame distance, about 42 units at 2500 units per second and 60 frames per
                // second.
                m_fCurBlockMoveSpeed = Time.deltaTime * m_fBlockMoveSpeed;
                m_iMoveBlockCnt = 0;

                for(int iY = 0; iY < eMaxRow; iY++)
                {
                    if(CheckBlockStatus(m_kCurGameCmd.m_iWorkColumn, iY, eBlockState.eState_MoveUP) == false)
                        continue;
                    
                    m_iMoveBlockCnt ++;

                    kCrowdModel = GCrowdSystem.ms_Inst.GetCrowdModel(ref m_akBlockMaxtrix[iY, m_kCurGameCmd.m_iWorkColumn].m_kCrow, false);
                    m_kwVec3 = kCrowdModel.transform.position;
                    m_kwVec3.y += m_fCurBlockMoveSpeed;
                    kCrowdModel.transform.position = m_kwVec3;

                    // Row index from y: a block resting in row r gives r + 1 (row 3 at y -400:
                    // (-220 + 460) / 60 = 4). It reads r once the block leaves its rest position
                    // and reads 0 once y is above -220, row 0's position.
                    m_iNewIndexRow = (int)((eBlockOrgY - (m_kwVec3.y - eBlockSize)) / eBlockSize);

                    // Past row 0 the block leaves the grid: its model is hidden and a copy, node
                    // included, goes to the pocket before the cell is emptied.
                    if(m_iNewIndexRow <= 0)
                    {
                        m_iNewIndexRow = 0;
                        kCrowdModel.SetActive(false);
                        GBlockPocket.ms_Inst.AddBlock(m_akBlockMaxtrix[iY, m_kCurGameCmd.m_iWorkColumn]);
                        InitBlock(m_kCurGameCmd.m_iWorkColumn, iY);

                        if(m_fpCallbackEachCatchUp != null)
                            m_fpCallbackEachCatchUp.Invoke();
                    }
                }

                // Every marked block is in the pocket, so the catch phase ends.
                if(m_iMoveBlockCnt == 0)
                {
                    CalRenderLopePosition();
                    CheckEnableCatchBlockStatus();
                    m_eMatrixCmd = eMatrixCommand.eCmd_None;
                }


                break;

            case eMatrixCommand.eCmd_MoveUP:
                m_fCurBlockMoveSpeed = Time.deltaTime * m_fBlockMoveSpeed;
                m_iMoveBlockCnt = 0;

                // Top row first, so each block moves into a cell that the block above it left
                // earlier in this loop.
                for(int iLine = 0; iLine < eMaxRow; iLine++)
                {
                    for(int iWorkCol = 0; iWorkCol < eMaxCol; iWorkCol++)
                    {
                        if(CheckBlockStatus(iWorkCol, iLine, eBlockState.eState_MoveUP) == false)
                            continue;
                        
                        m_iMoveBlockCnt ++;

                        kCrowdModel = GCrowdSystem.ms_Inst.GetCrowdModel(ref m_akBlockMaxtrix[iLine, iWorkCol].m_kCrow, false);
                        m_kwVec3 = kCrowdModel.transform.position;
                        m_kwVec3.y += m_fCurBlockMoveSpeed;

                        m_iNewIndexRow = (int)((eBlockOrgY - (m_kwVec3.y - eBlockSize)) / eBlockSize);

                        // Snaps once the block passes its target's rest position: from row 8 at
                        // -700 the index reaches 7 once y rises above -640.
                        if(m_iNewIndexRow <= m_akBlockMaxtrix[iLine, iWorkCol].m_iTagetRow)
                        {
                            m_iNewIndexRow = m_akBlockMaxtrix[iLine, iWorkCol].m_iTagetRow;
                            m_iOldIndexRow = m_akBlockMaxtrix[iLine, iWorkCol].m_iCurrentRow;
                            
                            TransferBlockOnlySameColumn(iWorkCol, m_iNewIndexRow, m_iOldIndexRow);
                            
                            // A block landing in row 0 starts the game-over count and ends the
                            // frame; the remaining blocks keep MoveUP and move on in later frames.
                            if(m_iNewIndexRow == 0)
                            {
                                SetupGameOverReady();
	                            return;
							}
                        }
                        else
                        {
                            kCrowdModel.transform.position = m_kwVec3;
                        }
                    }
                }

                if(m_iMoveBlockCnt == 0)
                {
                    CalRenderLopePosition();
                    CheckEnableCatchBlockStatus();
                    m_eMatrixCmd = eMatrixCommand.eCmd_None;
                }

                break;


            case eMatrixCommand.eCmd_MoveDN:
                m_fCurBlockMoveSpeed = Time.deltaTime * m_fBlockMoveSpeed;
                m_iMoveBlockCnt = 0;

                // Bottom first, rows 6 to 0, so the cell below is vacated before a block enters
                // it; row 7 never falls.
                for(int iLine = eRenderCount_LopeLine-1; iLine >= 0; iLine--)
                {
                    for(int iWorkCol = 0; iWorkCol < eMaxCol; iWorkCol++)
                    {
                        if(CheckBlockStatus(iWorkCol, iLine, eBlockState.eState_MoveDN) == false)
                            continue;
                        
                        m_iMoveBlockCnt ++;

                        kCrowdModel = GCrowdSystem.ms_Inst.GetCrowdModel(ref m_akBlockMaxtrix[iLine, iWorkCol].m_kCrow, false);
                        m_kwVec3 = kCrowdModel.transform.position;
                        m_kwVec3.y -= m_fCurBlockMoveSpeed;

                        // For a falling block the index is r at rest and reaches r + 1 once it has
                        // dropped a full eBlockSize.
                        m_iNewIndexRow = (int)((eBlockOrgY - m_kwVec3.y) / eBlockSize);

                        if(m_iNewIndexRow >= m_akBlockMaxtrix[iLine, iWorkCol].m_iTagetRow)
                        {
                            m_iNewIndexRow = m_akBlockMaxtrix[iLine, iWorkCol].m_iTagetRow;
                            m_iOldIndexRow = m_akBlockMaxtrix[iLine, iWorkCol].m_iCurrentRow;
                            
                            TransferBlockOnlySameColumn(iWorkCol, m_iNewIndexRow, m_iOldIndexRow);
                            
                            // If a free cell remains below, the block falls one more row; the
                            // bottom-first loop does not revisit it this frame.
                            if(IsBlocklowerEmpty(iWorkCol, m_iNewIndexRow + 1) ==  true)
                            {
                                m_akBlockMaxtrix[m_iNewIndexRow, iWorkCol].m_eBlockState = eBlockState.eState_MoveDN;
                                m_akBlockMaxtrix[m_iNewIndexRow, iWorkCol].m_iTagetRow = m_iNewIndexRow+1;
                            }
                            else
                            {
                                // Landed blocks are kept as copies for the match test that ends
                                // the phase.
                                m_akFinallyDownBlock.Add(m_akBlockMaxtrix[m_iNewIndexRow, iWorkCol]);
                            }
                        }
                        else
                        {
                            kCrowdModel.transform.position = m_kwVec3;
                        }
                    }
                }

                if(m_iMoveBlockCnt == 0)
                {
                    CalRenderLopePosition();
                    CheckEnableCatchBlockStatus();

                    // Landed blocks forming new runs chain into another explosion, reported to the
                    // combo callback with the count found so far.
                    if(CheckExplosionFromFinallyDownBlock() == true)
                    {
                        m_eMatrixCmd = eMatrixCommand.eCmd_ExplosionAll;

                        if(m_fpCallbackCombo != null)
                            m_fpCallbackCombo.Invoke(m_akFreeupBlock.Count);
                    }
                    else
                    {
                        m_eMatrixCmd = eMatrixCommand.eCmd_None;
                    }

                    m_akFinallyDownBlock.Clear();
                }

                break;

            case eMatrixCommand.eCmd_FreeupBlock:
                m_fCurBlockMoveSpeed = Time.deltaTime * m_fBlockMoveSpeed;
                m_iMoveBlockCnt = 0;

                for(int iCnt = 0; iCnt < m_akFreeupBlock.Count; iCnt++)
                {
                    m_kwBlock = (stBlock)m_akFreeupBlock[iCnt];

                    // Empty and Normal blocks have landed and no longer count as moving.
                    switch(m_kwBlock.m_eBlockState)
                    {
                        case eBlockState.eState_Empty:
                        case eBlockState.eState_Normal:
                            continue;
                    }

                    m_iMoveBlockCnt ++;

                    kCrowdModel = GCrowdSystem.ms_Inst.GetCrowdModel(ref m_kwBlock.m_kCrow, false);

                    m_kwVec3 = kCrowdModel.transform.position;
                    m_kwVec3.y -= m_fCurBlockMoveSpeed;

                    // Same index as the fall phase; C# truncates toward zero, so a block starting
                    // in row -1 at y -160 reads 0 after its first step, and one in row -2 reads 0
                    // after dropping more than 60 units.
                    m_iNewIndexRow = (int)((eBlockOrgY - m_kwVec3.y) / eBlockSize);

                    // A freeup block becomes visible only when it enters row 0, since it starts
                    // above the screen; shown once, on the frame it enters, with one callback.
                    if(m_iNewIndexRow == 0 && kCrowdModel.activeSelf == false)
                    {
                        // 로우가 0일때 블럭화면상에 표시
                        kCrowdModel.SetActive(true);

                        if(m_fpCallbackEachFreeup != null)
                            m_fpCallbackEachFreeup.Invoke();
                    }

                    // Landing: the block takes its target row and rest y and stays Normal from
                    // then on.
                    if(m_iNewIndexRow >= m_kwBlock.m_iTagetRow)
                    {
                        m_iNewIndexRow = m_kwBlock.m_iTagetRow;

                        m_kwBlock.m_iCurrentRow = m_iNewIndexRow;
                        m_kwBlock.m_eBlockState = eBlockState.eState_Normal;

                        m_kwVec3.y = eBlockOrgY - (eBlockSize * m_iNewIndexRow);
                        kCrowdModel.transform.position = m_kwVec3;
                    }
                    else
                    {
                        kCrowdModel.transform.position = m_kwVec3;
                    }

                    // The list holds boxed copies, so the changed struct is stored back.
                    m_akFreeupBlock[iCnt] = m_kwBlock;
                }

                if(m_iMoveBlockCnt == 0)
                {
                    CalRenderLopePosition();
                    m_eMatrixCmd = eMatrixCommand.eCmd_None;

                    // Applied once, on the frame every dropped block has landed.
                    switch(m_eFFinalAction)
                    {
                        case eFreeupFinalAction.eFFA_Statck:
                            // Stack: the blocks become grid cells at their landing rows.
                            CopyFreeupBlockToMatix(m_kCurGameCmd.m_iWorkColumn);
                            m_akFreeupBlock.Clear();
                            break;

                        // Same steps as the ExplosionAll phase: flood fill, score, die animation
                        // and lock, falls, stage progress, and removal of what the pocket still
                        // holds.
                        case eFreeupFinalAction.eFFA_ExplosionAll:
                            FindSurroundFreeupBlock();

                            if(m_fpCallbackStartCalPoint != null)
                                m_fpCallbackStartCalPoint.Invoke();

                            ExplosionFreeupBlock(true);
                            SetMatrixBlockDownStatus();

                            if(m_fpCallbackProcCritical != null)
                                m_fpCallbackProcCritical.Invoke(m_akFreeupBlock.Count);

                            if(m_fpCallbackEndCalPoint != null)
                                m_fpCallbackEndCalPoint.Invoke();

                            ProcessNextStage(m_akFreeupBlock.Count);

                            m_akFreeupBlock.Clear();

                            // The pocket is emptied as part of the explosion.
                            GBlockPocket.ms_Inst.AllDeleteBlock();

                            m_eMatrixCmd = eMatrixCommand.eCmd_MoveDN;
                            SetBlockMoveSpeed(eScreenWidth);
                            break;

                        // The column is full: the blocks stay and the game-over count starts.
                        case eFreeupFinalAction.eFFA_GameOver:
                            CopyFreeupBlockToMatix(m_kCurGameCmd.m_iWorkColumn);
                            m_akFreeupBlock.Clear();

                            SetupGameOverReady();
                            break;
                    }

                    CalRenderLopePosition();
                    CheckEnableCatchBlockStatus();
                }

                break;

            // Explodes the freeup list gathered by a full-column drop or a chained match; score
            // and critical callbacks sit between the start and end point callbacks, and the phase
            // passes to MoveDN.
            case eMatrixCommand.eCmd_ExplosionAll:
                // 다터뜨림.
                FindSurroundFreeupBlock();

                if(m_fpCallbackStartCalPoint != null)
                    m_fpCallbackStartCalPoint.Invoke();
                
                ExplosionFreeupBlock(true);
                SetMatrixBlockDownStatus();

                if(m_fpCallbackProcCritical != null)
                    m_fpCallbackProcCritical.Invoke(m_akFreeupBlock.Count);

                if(m_fpCallbackEndCalPoint != null)
                    m_fpCallbackEndCalPoint.Invoke();

                // The count passed here includes the blocks the flood fill added.
                ProcessNextStage(m_akFreeupBlock.Count);

                m_akFreeupBlock.Clear();

                GBlockPocket.ms_Inst.AllDeleteBlock();

                m_eMatrixCmd = eMatrixCommand.eCmd_MoveDN;
                SetBlockMoveSpeed(eScreenWidth);

                CheckEnableCatchBlockStatus();
                break;

            case eMatrixCommand.eCmd_Item_UseBomb:
                // The item rectangle is used as given: cells are indexed directly after the
                // clamped emptiness test, so it must lie within the grid.
                stBlockRect kItemRC = m_kCurGameCmd.m_kApplyItem.m_kItemApplyRC;

                for(int iY = kItemRC.m_sY; iY <= kItemRC.m_eY; iY++)
                {
                    for(int iX = kItemRC.m_sX; iX <= kItemRC.m_eX; iX++)
                    {
                        if(CheckBlockStatus(iX, iY, eBlockState.eState_Empty) == true)
                            continue;

                        m_akFreeupBlock.Add(m_akBlockMaxtrix[iY, iX]);

                        InitBlock(iX, iY);
                    }
                }

                if(m_fpCallbackStartCalPoint != null)
                    m_fpCallbackStartCalPoint.Invoke();

                ExplosionFreeupBlock(true);
                SetMatrixBlockDownStatus();

                if(m_fpCallbackProcCritical != null)
                    m_fpCallbackProcCritical.Invoke(m_akFreeupBlock.Count);

                if(m_fpCallbackEndCalPoint != null)
                    m_fpCallbackEndCalPoint.Invoke();

                ProcessNextStage(m_akFreeupBlock.Count);

                m_akFreeupBlock.Clear();

                GBlockPocket.ms_Inst.AllDeleteBlock();
                
                m_eMatrixCmd = eMatrixCommand.eCmd_MoveDN;
                SetBlockMoveSpeed(eScreenWidth);

                CheckEnableCatchBlockStatus();
                
                if(m_kUseItem_BombSnd != null)
                {
                    m_kUseItem_BombSnd.audio.Play();
                }

                // The effect callback receives the item's id.
                if(m_fpCallbackActiveEffect != null)
                    m_fpCallbackActiveEffect.Invoke(m_kCurGameCmd.m_kApplyItem.m_iItemID);
                break;

            case eMatrixCommand.eCmd_Item_Time:
                // Adds play time through the callback; the grid is untouched and the phase ends
                // this frame.
                if(m_fpCallbackAddPlayTime != null)
                    m_fpCallbackAddPlayTime.Invoke(m_kCurGameCmd.m_kApplyItem.m_fAddGametime);

                m_eMatrixCmd = eMatrixCommand.eCmd_None;

                if(m_kUseItem_TimeSnd != null)
                {
                    m_kUseItem_TimeSnd.audio.Play();
                }
                break;

            case eMatrixCommand.eCmd_Item_Freeze_Block:
                // Starts a freeze of eFreezeGameTime seconds (20) during which spawn commands are
                // dropped.
                m_IsFreezeBlock = true;
                m_fFreezeBlockTime = eFreezeGameTime;
                m_eMatrixCmd = eMatrixCommand.eCmd_None;

                if(m_kUseItem_FreezeSnd != null)
                {
                    m_kUseItem_FreezeSnd.audio.Play();
                }

                break;

            case eMatrixCommand.eCmd_OnlyAllExplosion:
                // 점수계산이나, 콤보처리 없이 깨짐만.
                stBlockRect kItemRC2 = m_kCurGameCmd.m_kApplyItem.m_kItemApplyRC;

                // Gathers the occupied cells of the item rectangle as the bomb case does.
                for(int iY = kItemRC2.m_sY; iY <= kItemRC2.m_eY; iY++)
                {
                    for(int iX = kItemRC2.m_sX; iX <= kItemRC2.m_eX; iX++)
                    {
                        if(CheckBlockStatus(iX, iY, eBlockState.eState_Empty) == true)
                            continue;

                        m_akFreeupBlock.Add(m_akBlockMaxtrix[iY, iX]);

                        InitBlock(iX, iY);
                    }
                }

                // No score and no falls: cells are emptied but no MoveDN phase is set, and
                // ExplosionFreeupBlock still starts the lock when any block was taken.
                ExplosionFreeupBlock(false);

                m_akFreeupBlock.Clear();

                GBlockPocket.ms_Inst.AllDeleteBlock();

                m_eMatrixCmd = eMatrixCommand.eCmd_None;

                CheckEnableCatchBlockStatus();

                if(m_fpCallbackOnlyAllExplosion != null)
                {
                    m_fpCallbackOnlyAllExplosion.Invoke();
                }

                break;
        }
    }

    /// <summary>
    /// Maps a touch x to a column: clamped to 0..799, divided by 60 and capped at column 7.
    /// Example: x 250 gives column 4 and render x 240; x 700 gives 11, capped to 7 and 420.
    /// </summary>
    public void CalSelectColumnTransform(float fTouchPosX)
    {
        fTouchPosX = Mathf.Clamp(fTouchPosX, 0.0f, eScreenWidth-1);

        m_iSelectedColumn = (int)(fTouchPosX / eBlockSize);
        m_iSelectedColumn = Mathf.Clamp(m_iSelectedColumn, 0, eMaxCol-1);
        m_fSelectRenderColumn = m_iSelectedColumn * eBlockSize;
    }

    /// <summary>
    /// Draws the rope in the selected column from the lowest free row up to row 0: the head goes on
    /// the first free row found from row 7 upward, line pieces on each free row above it. When the
    /// cell below that row holds a rising block, one row is skipped to leave space, and if that
    /// happens at row 0 the rope stays hidden.
    /// </summary>
    public void CalRenderLopePosition()
    {
        bool IsBeginRender = false;

        SetLopeActive(false);

        // Occupied rows are skipped, so in a settled column the rope starts on the free row just
        // above its top block.
        for(int iCnt = eWorkRowIndex; iCnt >= 0; iCnt--)
        {
            if(CheckBlockStatus(m_iSelectedColumn, iCnt, eBlockState.eState_Empty) == false)
                continue;

            if(iCnt >= 0 &&
                CheckBlockStatus(
                m_iSelectedColumn,
                iCnt + 1,
                eBlockState.eState_MoveUP))
            {
                if(iCnt == 0)
                {
                    SetLopeActive(false);
                    return ;
                }

                // Example: an empty column while row 8 rises puts the head at row 6, leaving row 7
                // for the incoming block.
                iCnt--;
            }
            
            m_kwVec3 = Vector3.zero;
            m_kwVec3.x = m_fSelectRenderColumn;
            m_kwVec3.y = eBlockOrgY - (iCnt * eBlockSize);

            if(!IsBeginRender)
            {
                m_kRenderLopeHead.SetActive(true);
                m_kRenderLopeHead.transform.position = m_kwVec3;
                IsBeginRender = true;
            }
            else
            {
                // Lines are indexed by row; the head always takes a row below every line, so rows
                // 0..6 fit the seven pieces.
                m_akRenderLopeLine[iCnt].SetActive(true);
                m_akRenderLopeLine[iCnt].transform.position = m_kwVec3;
            }
        }
    }

    /// <summary>
    /// Sets m_IsEnableCatch; with an empty pocket the flag stays true, otherwise the top-most block
    /// of the selected column must match the pocket's catch type.
    /// </summary>
    public void CheckEnableCatchBlockStatus()
    {
        m_IsEnableCatch = true;

        if(GBlockPocket.ms_Inst.m_iBlockCount > 0)
        {
            for(int iY = 0; iY < eWholeBlockCount / eMaxCol; iY++)
            {
                if( ms_Inst.CheckBlockStatus(m_iSelectedColumn, iY, eBlockState.eState_Empty) == true)
                {
                    continue;
                }
                else
                {
                    if(ms_Inst.CheckBlockType(
                        m_iSelectedColumn, 
                        iY, 
                        GBlockPocket.ms_Inst.m_eCatchType) == false)
                    {
                        m_IsEnableCatch = false;
                        break;
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Starts the count sound only when it is not already playing, so repeated calls do not restart
    /// it.
    /// </summary>
    public void PlayGameOverCountSound()
    {
        if(m_kGameOverCountSnd != null)
        {
            if(!m_kGameOverCountSnd.audio.isPlaying)
            {
                m_kGameOverCountSnd.audio.Play();
            }
        }
    }

    /// <summary>
    /// Stops it only when both danger levels are 0, so a raised outside danger keeps it playing.
    /// </summary>
    public void StopGameOverCountSound()
    {
        if(m_kGameOverCountSnd != null)
        {
            if(m_kGameOverCountSnd.audio.isPlaying == true &&
                m_iDangerLevel == 0 && 
                m_iOutsideDangerLevel == 0)
            {
                m_kGameOverCountSnd.audio.Stop();
            }
        }
    }

    /// <summary>
    /// Stops the count sound regardless of the danger levels.
    /// </summary>
    public void AllStopGameSound()
    {
        if(m_kGameOverCountSnd != null)
        {
            m_kGameOverCountSnd.audio.Stop();
        }
    }
    #endregion
}
