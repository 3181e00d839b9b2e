using UnityEngine;
using System.Collections;

/// <summary>
/// GPlayerLevelMgr
/// </summary>
class GPlayerLevelMgr
{
    public const int    eMaxLevel = 70;		/// 최대 레벨 eMaxLevel = 70
    public const int    eIncreaseValue = 32;	/// 증가량 32
    public const ulong  eAllClearTotalExp = 7000;	/// 모든 스테이지 Clear 토탈 경험치 7000 = 50(스테이지5개)*70(스테이지수)*2(보스잡았을경우경험치)
    public const ulong  eMaxLevelReachExp = 21000;	/// 최대 레벨 도달 경험치 21000 = 300(경험치량,아래<CreateLevelTable> 함수참고)*70(레벨)
    public const ulong  eMaxStageExp = 50;		/// 전투 1 스테이지 완료 경험치 50

    private bool m_IsMaxLevel;			/// 최대 레벨 달성 유무
    public int m_iCurrentLevel;			/// 현재 레벨
    public ulong m_ulCurrentExpPoint;		/// 현재 경험치 포인트
    public int m_iNextLevel;			/// 다음 레벨 = (현재 레벨 + 1)
    public ulong m_ulNextExpPoint;			/// 다음 레벨 달성 경험치 포인트
    public float m_fLevelRate;			/// 전체 레벨 비율 = (현재 레벨 / 70)
    public float m_fExpRate;			/// 현재레벨에서 다음레벨까지의 경험치 비율 [= (현재 경험치 포인트 - 현재 레벨 달성 경험치 포인트) / (다음 레벨 달성 경험치 포인트 - 현재 레벨 달성 경험치 포인트) ]
    private Hashtable m_kLevelTable;		/// 레벨테이블


    /// <summary>
    /// 싱글톤
    /// </summary>
    static GPlayerLevelMgr ms_Instance = null;
    public static GPlayerLevelMgr ms_Inst
    {
        get 
        { 
            return ms_Instance; 
        }
    }
    public static bool sCreateInstance()
    {
        if (ms_Instance != null)
            return false;
        ms_Instance = new GPlayerLevelMgr();
        ms_Instance.Create();
        return true;
    }
    public static void sRelease()
    {
        if (ms_Instance == null)
            return;
        ms_Instance.Release();
        ms_Instance = null;
    }

    /// <summary>
    /// 생성
    /// </summary>
    public void Create()
    {
        // 레벨테이블 생성
        m_kLevelTable = new Hashtable();
        // The table must exist before ResetLevel, which reads keys 1 and 2 from it.
        CreateLevelTable();
        // 레벨 초기화
        ResetLevel();
    } 
	
    /// <summary>
    /// 해제
    /// </summary>
    public void Release()
    {
        m_kLevelTable.Clear();
        m_kLevelTable = null;
    }

    /// <summary>
    /// 경험치 리셋
    /// </summary>
    public void ResetData()
    {
    }

    /// <summary>
    /// 레벨 테이블 생성
    /// </summary>
    public void CreateLevelTable()
    {
        // 초기 차이값
        ulong ulhalf = 300;		/// 300: 경험치 값
        ulong ulExpValue = 0;
        float floatX = 0;
        float floatSubX = 0;
        float floatBonus = 0;

        // 70 레벨이 최고라고 가정  //
        for (ulong i = 1; i <= eMaxLevel; i++)
        {
            // The ratio runs from 1/70 up to exactly 1 at level 70.
            floatX = (float)i / (float)eMaxLevel;	/// x의 레벨의 비율, (float)eMaxLevel = 70

            // x3 + 0.1 함수
            floatSubX = floatX * floatX * floatX + (float)0.1;
            floatBonus = floatX;

            // 비율값이 1을 넘으면 미리 1로 변경 -> 최대 레벨에서 변경 없음
            if (floatSubX >= 1)
                floatSubX = 1;
            if (floatBonus >= 1)
                floatBonus = 1;

            // The cubic part gives about 30 at level 1. From the level where x cubed plus 0.1
            // reaches 1, it stays at 300.
            float floatSubXExp = (float)(floatSubX * ulhalf);	/// x3 + 0.1 그래프 참조
            // The linear part is truncated to a whole number before it is added. At level 1 it is
            // 1/70 * 3000 = 42.857, which becomes 42, so the total is 72.
            float floatBonusExp = (float)(ulong)(floatBonus * (ulhalf * 10));	/// y = x 그래프 참조
            float floatSumExp = floatSubXExp + floatBonusExp;

            ulExpValue = (ulong)floatSumExp;	/// 필요한 경험치

            if (i > 1)
            {
                // Each entry is cumulative: the level's own amount is added to the previous total.
                // Level 1 adds 72 and level 70 adds 3300.
                m_kLevelTable[i] = ulExpValue + (ulong)m_kLevelTable[i - 1];	/// 다음 레벨에 도달하기 위한 누적 필요 경험치 
            }
            else
            {
                m_kLevelTable[i] = ulExpValue;
                // i = 1일때는 ulExpValue로 넣음
            }
        }
    }

    /// <summary>
    /// 레벨 리셋
    /// </summary> 
    public void ResetLevel()
    {
        m_IsMaxLevel = false;

        // The player starts at the level 1 threshold rather than at zero, so the progress ratio
        // begins at 0.
        m_fExpRate = 0;

        m_iCurrentLevel = 1;	/// m_iCurrentLevel 현재 레벨
        // Keys are boxed ulong values, so every lookup must cast to ulong. A boxed int with the
        // same number does not match the key and the lookup returns null.
        m_ulCurrentExpPoint = (ulong)m_kLevelTable[(ulong)m_iCurrentLevel];/// 레벨에 해당하는 Hashtable키 값의 경험치값을 받는다.

        // 다음레벨의 대한 값을 미리 계산
        m_iNextLevel = m_iCurrentLevel + 1;
        m_ulNextExpPoint = (ulong)m_kLevelTable[(ulong)m_iNextLevel];
        CalLevelRate();
    }

    /// <summary>
    /// 레벨 설정
    /// 최대 레벨, 최소 레벨 계산
    /// </summary> 
    public void SetLevel(int iLevel, ulong ulExp)
    {
        // At or above the cap, the level is clamped to 70 and both ratios are set to 1. After
        // this, AddExperiencePoint stops accepting experience.
        if (iLevel >= eMaxLevel)
        {
            m_IsMaxLevel = true;	/// 최대 레벨 달성 유무
            m_fLevelRate = 1;		/// 전체 레벨 비율 = (현재 레벨 / 70) 
            m_fExpRate = 1;		/// 현재레벨에서 다음레벨까지의 경험치 비율
            m_iCurrentLevel = eMaxLevel; /// 현재 레벨 =  (int)70
            m_ulCurrentExpPoint = (ulong)m_kLevelTable[(ulong)eMaxLevel];	/// 경험치는 m_kLevelTable[ulong키값 70]
            return;
        }

        m_iCurrentLevel = iLevel;
        m_ulCurrentExpPoint = ulExp;

        m_iNextLevel = iLevel + 1;
        // The table only holds keys 1 to 70. This lookup is only reached for levels below 70, so
        // the next level is at most 70.
        m_ulNextExpPoint = (ulong)m_kLevelTable[(ulong)m_iNextLevel];	/// Hashtable에서 ulong 키값 다음 레벨을 값으로 가져옴

        CalLevelRate();
        CalExperienceExpRate();
    }

    /// <summary>
    /// 레벨 계산
    /// </summary> 
    private void CalLevelRate()
    {
        m_fLevelRate = m_iCurrentLevel / (float)eMaxLevel;
    }

    /// <summary>
    /// 필요한 경험치 계산
    /// </summary> 
    private void CalExperienceExpRate()
    {
        ulong ulLevelExp = (ulong)m_kLevelTable[(ulong)m_iCurrentLevel];
        // The ratio is the progress between this level's cumulative threshold and the next level's
        // threshold. It is clamped below to the range 0 to 1.
        m_fExpRate = (float)(m_ulCurrentExpPoint - ulLevelExp) / (float)(m_ulNextExpPoint - ulLevelExp);

        if (m_fExpRate < 0)
            m_fExpRate = 0;

        if (m_fExpRate > 1)
            m_fExpRate = 1;
    }

    /// <summary>
    /// 경험치 추가
    /// </summary> 
    public bool AddExperiencePoint(ulong ulPoint)
    {
        // 전체 레벨
        if (m_IsMaxLevel)
            return false;

        m_ulCurrentExpPoint += ulPoint;		/// 누적된 경험치

        // A single call raises the level by at most one. Any experience beyond the next threshold
        // stays in the total, and the ratio is clamped to 1.
        if (m_ulCurrentExpPoint >= m_ulNextExpPoint)
        {
            m_iCurrentLevel ++;
            SetLevel(m_iCurrentLevel, m_ulCurrentExpPoint);	/// 경험치 추가, 최대 레벨, 최소 레벨 변환
            return true;
        }

        CalExperienceExpRate();
        return false;
    }
}
