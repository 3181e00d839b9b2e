/*
 * Draws a number as a row of sprite children for an effect. The first GenNumberSprite call caches
 * the sprite of each entry in m_akNumberSprite. Each call then formats a prefix character with the
 * number, destroys the previous row, and instantiates one clone per character. The clones are
 * placed left to right by width and then shifted left by half the total width to centre the row.
 */
using UnityEngine;
using System.Collections;

// 게임 이펙트의 숫자 이펙트 표현
public class GGameNumberEffectComp : GBaseEffectDataSetComp
{
    public string m_strNumber = string.Empty;
    public GameObject[] m_akNumberSprite = null; // Sprite 배열
    public float m_fSpriteHalfHight = 0.0f; // -(Sprite Hight / 2)

    private Sprite[] m_akSprite = null; // spite
    private ArrayList m_akPrintSprite = null; 

    void OnDestroy()
    {
        m_akSprite = null;
        if (m_akPrintSprite != null)
        {
            m_akPrintSprite.Clear();
        }
        m_akPrintSprite = null;
    }

    // Sprite 초기화
    void Initialization()
    {
        // The cached sprites give each glyph's width through bounds, so the layout never has to
        // measure a live clone.
        m_akSprite = new Sprite[m_akNumberSprite.Length];
        int i = 0;
        foreach (GameObject kWGo in m_akNumberSprite)
        {
            m_akSprite[i++] = kWGo.GetComponent<SpriteRenderer>().sprite;
        }
        m_akPrintSprite = new ArrayList();
    }

    // 숫자 이펙트 생성
    public void GenNumberSprite(char cSpecialChar,long lNumber)
    {
        // The list doubles as the initialized flag, so the sprite cache is built only on the first
        // call.
        if (m_akPrintSprite == null)
        {
            Initialization();
        }

        // N0 in the invariant culture groups with ',', which has a sprite; a minus sign or a
        // prefix other than '+' still falls outside the switch.
        m_strNumber = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}{1:N0}", cSpecialChar, lNumber);
        int iIdx = 0;
        int iPreIdx = 0;
        float fVecX= 0.0f;
        float fFullLenght = 0.0f;

        // The old clones are destroyed right away, so repeated calls replace the row rather than
        // stacking new children on it.
        if (0 < m_akPrintSprite.Count)
        {
            foreach (GameObject kWGo in m_akPrintSprite)
            {
                DestroyImmediate(kWGo);
            }
            m_akPrintSprite.Clear();
        }

        #region
        for (int i = 0; i < m_strNumber.Length; ++i)
        {
            // Digits map to slots 0 to 9, '+' to slot 10 and ',' to slot 11, so m_akNumberSprite
            // needs at least 12 entries.
            switch (m_strNumber[i])
            {
                case '0': iIdx = 0; break;
                case '1': iIdx = 1; break;
                case '2': iIdx = 2; break;
                case '3': iIdx = 3; break;
                case '4': iIdx = 4; break;
                case '5': iIdx = 5; break;
                case '6': iIdx = 6; break;
                case '7': iIdx = 7; break;
                case '8': iIdx = 8; break;
                case '9': iIdx = 9; break;
                //special
                case '+': iIdx = 10; break;
                case ',': iIdx = 11; break;
            }

            GameObject kWGo = Instantiate(m_akNumberSprite[iIdx], Vector3.zero, Quaternion.identity) as GameObject;

            #region
            kWGo.transform.parent = gameObject.transform;
            GObjectTransform.sReSetLocalTransform(kWGo.transform);
            GCommonValues.vVec3 = kWGo.transform.localPosition;
            GCommonValues.vVec3.y += m_fSpriteHalfHight;

            // Each glyph after the first is placed at the summed width of the glyphs before it.
            // The first glyph keeps the x left by the reset. With '+' 0.4 wide and digits 0.5
            // wide, "+12" puts '1' at 0.4 and '2' at 0.9.
            if (0 < i)
            {
                fVecX += m_akSprite[iPreIdx].bounds.size.x;
                GCommonValues.vVec3.x = fVecX;
            }

            kWGo.transform.localPosition = GCommonValues.vVec3;
            fFullLenght += m_akSprite[iIdx].bounds.size.x;

            kWGo.SetActive(true);
            #endregion

            m_akPrintSprite.Add(kWGo);
            iPreIdx = iIdx;
        }
        #endregion

        // The row is centred on the parent's origin. In the "+12" example the full length is 1.4,
        // so every glyph moves 0.7 left.
        fFullLenght *= 0.5f;

        // 화면 중심으로 정규화
        foreach (GameObject kWGo in m_akPrintSprite)
        {
            GCommonValues.vVec3 = kWGo.transform.localPosition;
            GCommonValues.vVec3.x -= fFullLenght;
            kWGo.transform.localPosition = GCommonValues.vVec3;
        }
    }

    // Number의 Active
    public void SetSpriteAtive(bool bActive)
    {
        // This toggles the prefab entries in m_akNumberSprite, not the clones printed by
        // GenNumberSprite.
        foreach (GameObject kWGo in m_akNumberSprite)
        {
            kWGo.SetActive(bActive);
        }
    }
}
