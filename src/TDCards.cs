/*
 * Holds one row of the cards table, with id, icon and needed tickets, read from a data stream
 * column by column.
 */
using System.Collections.Generic;
using Ixberex;

namespace SydaTia.Game
{
public class TDCards 
{

    private EInt m_Id = (EInt)0;
	private string m_Icon = null;
	private string m_NeedTikcets = null;

	public void Reset()
	{
	}
    /// <summary>
    /// 卡牌ID
    /// </summary>
    public int id { get { return m_Id; } }
	public string icon { get { return m_Icon; } }
	public string needTikcets { get { return m_NeedTikcets; } }

	/// <summary>
	/// Reads until MoreFieldOnRow returns -1; fields missing from the row keep their defaults, 0
	/// for the id and null for both strings.
	/// </summary>
	public void ReadRow( DataStreamReader dataR, int[] filedIndex )
	{
		while( true )
		{
			int readFiledIndex = dataR.MoreFieldOnRow();
			if( readFiledIndex == -1 ) {
				break;
			}
			// For example, if readFiledIndex is 0 and filedIndex[0] is 1, the next value is read
			// as a string into m_Icon.
			switch( filedIndex[readFiledIndex] )
			{                
    			//Id
    			case 0:
            		m_Id = (EInt)dataR.ReadInt();
    			break;
    			//Icon
    			case 1:
            		m_Icon = dataR.ReadString();
    			break;
    			//NeedTikcets
    			case 2:
            		m_NeedTikcets = dataR.ReadString();
    			break;
    			default:
				break;
			}
		}
	}

	public static Dictionary<string, int> GetFieldHeadIndex()
	{
		Dictionary<string, int> fieldHeadIndex = new Dictionary<string, int>() {
			{"Id", 0},
			{"Icon", 1},
			{"NeedTikcets", 2},
		};
		return fieldHeadIndex;
	}
}
}
