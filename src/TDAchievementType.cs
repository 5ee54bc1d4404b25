/*
 * Holds one row of the achievement type table, an id and a process string, filled field by field
 * from a data stream.
 */
using System.Collections.Generic;
using Ixberex;

namespace SydaTia.Game
{
public class TDAchievementType 
{

    private EInt m_Id = (EInt)0;
	private string m_Process = null;

	public void Reset()
	{
	}

    public int id { get { return m_Id; } }
	public string process { get { return m_Process; } }

	public void ReadRow( DataStreamReader dataR, int[] filedIndex )
	{
		while( true )
		{
			// A result of -1 ends the row; any other value is a column position looked up in
			// filedIndex.
			int readFiledIndex = dataR.MoreFieldOnRow();
			if( readFiledIndex == -1 ) {
				break;
			}
			// filedIndex turns a file column into this class's field number from
			// GetFieldHeadIndex, so columns may come in any order; unmapped numbers fall to
			// default and nothing is read.
			switch( filedIndex[readFiledIndex] )
			{                
    			//Id
    			case 0:
            		m_Id = (EInt)dataR.ReadInt();
    			break;
    			//Process
    			case 1:
            		m_Process = dataR.ReadString();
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
			{"Process", 1},
		};
		return fieldHeadIndex;
	}
}
}
