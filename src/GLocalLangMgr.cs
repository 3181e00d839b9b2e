/*
 * Holds the current UI language, Korean or English, and returns the game's fixed message texts in
 * that language. SetLanguage and ToString use the same "Kor" and "Eng" codes, so a code written
 * out by ToString can be read back in. GetGameString picks a message by a numeric index and then
 * by language. Some of these messages contain a {0} placeholder for the caller to fill.
 */
using UnityEngine;

class GLocalLangMgr
{
    public enum eLangType
    {
        /// <summary>
        /// SwitchLanguage relies on these two members having the default values 0 and 1.
        /// </summary>
        eLang_Kor,
        eLang_Eng,
    } ;

    static private GLocalLangMgr         ms_Instance        = null ;
    static public GLocalLangMgr		    ms_Inst
    {	get{ return ms_Instance; } }

    // public
    public eLangType                    m_eCurLangType = eLangType.eLang_Eng ;

    // static function
    public static bool sCreateInstance()
    {
        if ( ms_Instance != null )
            return false;

        ms_Instance = new GLocalLangMgr();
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


    public void Create()
    {

    }
    
    public void Release()
    {
    }

    /// <summary>
    /// Declared without override, so it only runs when called through a GLocalLangMgr reference;
    /// through an object reference the base ToString runs instead.
    /// </summary>
    public string ToString()
    {
        string sStr = string.Empty ;
        switch( m_eCurLangType )
        {
            case eLangType.eLang_Kor:
                sStr = "Kor" ;
                break ;
            case eLangType.eLang_Eng:
                sStr = "Eng";
                break;
        }
        return sStr ;
    }

    public void SwitchLanguage()
    {
        // 1 minus the value flips 0 to 1 and 1 to 0, toggling between the two languages.
        m_eCurLangType = (eLangType)( 1 - (int)m_eCurLangType );
    }

    public void SetLanguage( string strLang )
    {
        // Any code other than "Kor" or "Eng" leaves the current language unchanged.
        switch ( strLang )
        {
            case "Kor":
                m_eCurLangType = eLangType.eLang_Kor ;
                break ;
            case "Eng":
                m_eCurLangType = eLangType.eLang_Eng;
                break;
        }
    }

    /// <summary>
    /// Indexes 0 to 15 each have one text per language; any other index, or an unmatched language,
    /// falls through to an empty string.
    /// </summary>
    public string GetGameString( int iSel )
    {
        switch( iSel )
        {
            case 0:
                switch( m_eCurLangType )
                {
                    case eLangType.eLang_Kor:
                        return "기간만료 아이템이 삭제 되었습니다." ;
                    case eLangType.eLang_Eng:
                        return "The Expiration item has been deleted." ;
                }

                break ;
            case 1:
                switch ( m_eCurLangType )
                {
                    case eLangType.eLang_Kor:
                        return "아이템 구입 갯수 제한 때문에\n구입할 수 없습니다." ;
                    case eLangType.eLang_Eng:
                        return "You can not buy right now,\nExceed the purchase limit." ;
                }
                break ;

            case 2:
                switch ( m_eCurLangType )
                {
                    case eLangType.eLang_Kor:
                        return "G 코인이 부족 합니다.\n충전 하세요." ;
                    case eLangType.eLang_Eng:
                        return "There is not enough G Coin." ;
                }
                break ;

            case 3:
                switch ( m_eCurLangType )
                {
                    case eLangType.eLang_Kor:
                        // Texts for indexes 3, 4, 6 and 7 carry a {0} slot, so callers should pass
                        // them through string.Format with the item name or slot number.
                        return "{0} 아이템을 구입 하시겠습니까?" ;
                    case eLangType.eLang_Eng:
                        return "Do you want to buy an {0} item?" ;
                }
                break ;

            case 4:
                switch ( m_eCurLangType )
                {
                    case eLangType.eLang_Kor:
                        return "{0} 아이템 구입완료." ;
                    case eLangType.eLang_Eng:
                        return "Purchased the {0} item." ;
                }
                break ;

            case 5:
                switch ( m_eCurLangType )
                {
                    case eLangType.eLang_Kor:
                        return "빈 슬롯이 없습니다." ;
                    case eLangType.eLang_Eng:
                        return "Does not exist in the empty slot." ;
                }
                break ;

            case 6:
                switch ( m_eCurLangType )
                {
                    case eLangType.eLang_Kor:
                        return "{0} 번 슬롯에 아이템 장착." ;
                    case eLangType.eLang_Eng:
                        return "Mounting {0}slot." ;
                }
                break ;

            case 7:
                switch ( m_eCurLangType )
                {
                    case eLangType.eLang_Kor:
                        return "{0} 번 슬롯 아이템 해제." ;
                    case eLangType.eLang_Eng:
                        return "Released from the {0}slot." ;
                }
                break ;

            case 8:
                switch ( m_eCurLangType )
                {
                    case eLangType.eLang_Kor:
                        return "새로운 게임 점수 기록을\n달성하셨습니다!";
                    case eLangType.eLang_Eng:
                        return "Record Breaking Score!";
                }
                break;

            case 9:
                switch ( m_eCurLangType )
                {
                    case eLangType.eLang_Kor:
                        return "새로운 게임 스테이지 기록을\n달성하셨습니다!";
                    case eLangType.eLang_Eng:
                        return "Record Breaking Stage!";
                }
                break;

            case 10:
                switch ( m_eCurLangType )
                {
                    case eLangType.eLang_Kor:
                        return "진행중인 스테이지가 있습니다.\n이어서 하시겠습니까?";
                    case eLangType.eLang_Eng:
                        return "The stage is now in progress.\nDo you want to continue?";
                }
                break;

            case 11:
                switch ( m_eCurLangType )
                {
                    case eLangType.eLang_Kor:
                        return "나의 랭킹을 확인하세요.";
                    case eLangType.eLang_Eng:
                        return "Check out the rankings.";
                }
                break;

            case 12:
                switch ( m_eCurLangType )
                {
                    case eLangType.eLang_Kor:
                        return "구매";
                    case eLangType.eLang_Eng:
                        return "Purchase";
                }
                break;

            case 13:
                switch ( m_eCurLangType )
                {
                    case eLangType.eLang_Kor:
                        return "버블껌";
                    case eLangType.eLang_Eng:
                        return "BubbleGum";
                }
                break;

            case 14:
                switch ( m_eCurLangType )
                {
                    case eLangType.eLang_Kor:
                        return "구글 클라우드 세이브에 오류가 발생했습니다. 복구 합니다.";
                    case eLangType.eLang_Eng:
                        return "An error has occurred in the Google cloud saves. Recovers.";
                }
                break;

            case 15:
                switch ( m_eCurLangType )
                {
                    case eLangType.eLang_Kor:
                        return "구글 플레이 서비스에 로그인이 필요합니다.";
                    case eLangType.eLang_Eng:
                        return "You must be logged in to the Google Play services.";
                }
                break;
        }

        return string.Empty ;
    }
}
