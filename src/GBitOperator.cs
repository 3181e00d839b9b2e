/*
 * Keeps one 32-bit flag word and sets, clears and tests bits in it through eBitOP masks. A mask
 * names one bit, a four-bit nibble or all bits. The word starts at zero, so every bit is cleared
 * until SetupBit or SetBit is called.
 */
using UnityEngine;

/// <summary>
/// 비트를 마스크처럼 on/off시키는 시스템.
/// </summary>
//========================================================
public class GBitOperator
{
	/// <summary>
	/// BIT_01 to BIT_32 are single bits in ascending order. The nibble and ALLSET values cover
	/// several bits, so passing one of them to the methods below acts on all of those bits at once.
	/// </summary>
	public	enum eBitOP : uint
	{
	    BIT_01			= 0x00000001,
		BIT_02			= 0x00000002,
		BIT_03			= 0x00000004,
		BIT_04			= 0x00000008,
		BIT_05			= 0x00000010,
		BIT_06			= 0x00000020,
		BIT_07			= 0x00000040,
		BIT_08			= 0x00000080,
		BIT_09			= 0x00000100,
		BIT_10			= 0x00000200,
		BIT_11			= 0x00000400,
		BIT_12			= 0x00000800,
		BIT_13			= 0x00001000,
		BIT_14			= 0x00002000,
		BIT_15			= 0x00004000,
		BIT_16			= 0x00008000,
		BIT_17			= 0x00010000,
		BIT_18			= 0x00020000,
		BIT_19			= 0x00040000,
		BIT_20			= 0x00080000,
		BIT_21			= 0x00100000,
		BIT_22			= 0x00200000,
		BIT_23			= 0x00400000,
		BIT_24			= 0x00800000,
		BIT_25			= 0x01000000,
		BIT_26			= 0x02000000,
		BIT_27			= 0x04000000,
		BIT_28			= 0x08000000,
		BIT_29			= 0x10000000,
		BIT_30			= 0x20000000,
		BIT_31			= 0x40000000,
		BIT_32			= 0x80000000,
		BIT_0000000F	= 0x0000000F,
		BIT_000000F0	= 0x000000F0,
		BIT_00000F00	= 0x00000F00,
		BIT_0000F000	= 0x0000F000,
		BIT_000F0000	= 0x000F0000,
		BIT_00F00000	= 0x00F00000,
		BIT_0F000000	= 0x0F000000,
		BIT_F0000000	= 0xF0000000,
		BIT_ALLSET		= 0xFFFFFFFF,
	};
	
	uint	m_uiBit;
	uint	m_iwValue;

	//---------------------------------------------------------
	public GBitOperator()
	{
	}

	//---------------------------------------------------------
	public uint GetBit()	{	return	m_uiBit;	}

	//---------------------------------------------------------
	public void SetupBit()	{	m_uiBit = (uint)eBitOP.BIT_ALLSET;	}

	//---------------------------------------------------------
	public void ClearBit()	{	m_uiBit = 0x00000000;	}

	//---------------------------------------------------------
	public void SetBit( eBitOP eBit )	{	m_uiBit |= (uint)eBit;			}

	//---------------------------------------------------------
	public void ClearBit( eBitOP eBit )	{	m_uiBit &= ~((uint)eBit);		}

	//---------------------------------------------------------
	public bool IsSetBit( eBitOP eBit )	
	{	
		// This returns true when any masked bit is set, not only when all are. With the word at
		// 0x12, BIT_0000000F leaves 0x02, so the call returns true. The result goes through a
		// field, so every call overwrites it.
		m_iwValue = m_uiBit & (uint)eBit;

		if( m_iwValue > 0 )	return	true;	

		return	false;
	}
}
