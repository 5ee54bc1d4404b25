using System.Collections.Generic;
using Ixberex;

namespace SydaTia.Game
{
/// <summary>
/// One upgrade item (table "upgrade_item"). Written by hand in the shape of the TDHelper.exe
/// output. PriceValueID and ValueID are ids in note_value, or -1 for none.
/// </summary>
public class TDUpgradeItem 
{

    private EInt m_Id = (EInt)0;
	private string m_Key = null;
	private string m_Belong = null;
	private string m_Handler = null;
	private bool m_RequireUnlock = false;
	private bool m_IsReset = false;
	private bool m_ReqLevel = false;
	private EInt m_MaxLevel = (EInt)0;
	private EInt m_PriceValueID = (EInt)0;
	private EInt m_ValueID = (EInt)0;
	private EInt m_InitValue = (EInt)0;
	private EInt m_ValueFactor = (EInt)0;

	public void Reset()
	{
	}
    /// <summary>
    /// 道具ID
    /// </summary>
    public int id { get { return m_Id; } }
	public string key { get { return m_Key; } }
	/// <summary>
	/// Owner key matched by UpgradeInfoHelper.InitAsTable.
	/// </summary>
	public string belong { get { return m_Belong; } }
	/// <summary>
	/// Full class name for Type.GetType, e.g. SydaTia.Game.IntUpgradeHandler.
	/// </summary>
	public string handler { get { return m_Handler; } }
	public bool requireUnlock { get { return m_RequireUnlock; } }
	public bool isReset { get { return m_IsReset; } }
	public bool reqLevel { get { return m_ReqLevel; } }
	public int maxLevel { get { return m_MaxLevel; } }
	public int priceValueID { get { return m_PriceValueID; } }
	public int valueID { get { return m_ValueID; } }
	public int initValue { get { return m_InitValue; } }
	public int valueFactor { get { return m_ValueFactor; } }

	/// <summary>
	/// Columns missing from a row keep their defaults: ints 0, bools false, strings null.
	/// </summary>
	public void ReadRow( DataStreamReader dataR, int[] filedIndex )
	{
		while( true )
		{
			int readFiledIndex = dataR.MoreFieldOnRow();
			if( readFiledIndex == -1 ) {
				break;
			}
			switch( filedIndex[readFiledIndex] )
			{                
    			//Id
    			case 0:
            		m_Id = (EInt)dataR.ReadInt();
    			break;
    			//Key
    			case 1:
            		m_Key = dataR.ReadString();
    			break;
    			//Belong
    			case 2:
            		m_Belong = dataR.ReadString();
    			break;
    			//Handler
    			case 3:
            		m_Handler = dataR.ReadString();
    			break;
    			//RequireUnlock
    			case 4:
            		m_RequireUnlock = dataR.ReadBool();
    			break;
    			//IsReset
    			case 5:
            		m_IsReset = dataR.ReadBool();
    			break;
    			//ReqLevel
    			case 6:
            		m_ReqLevel = dataR.ReadBool();
    			break;
    			//MaxLevel
    			case 7:
            		m_MaxLevel = (EInt)dataR.ReadInt();
    			break;
    			//PriceValueID
    			case 8:
            		m_PriceValueID = (EInt)dataR.ReadInt();
    			break;
    			//ValueID
    			case 9:
            		m_ValueID = (EInt)dataR.ReadInt();
    			break;
    			//InitValue
    			case 10:
            		m_InitValue = (EInt)dataR.ReadInt();
    			break;
    			//ValueFactor
    			case 11:
            		m_ValueFactor = (EInt)dataR.ReadInt();
    			break;
    			default:
				break;
			}
		}
	}

	/// <summary>
	/// Adding a column needs an entry here and a matching case in ReadRow.
	/// </summary>
	public static Dictionary<string, int> GetFieldHeadIndex()
	{
		Dictionary<string, int> fieldHeadIndex = new Dictionary<string, int>() {
			{"Id", 0},
			{"Key", 1},
			{"Belong", 2},
			{"Handler", 3},
			{"RequireUnlock", 4},
			{"IsReset", 5},
			{"ReqLevel", 6},
			{"MaxLevel", 7},
			{"PriceValueID", 8},
			{"ValueID", 9},
			{"InitValue", 10},
			{"ValueFactor", 11},
		};
		return fieldHeadIndex;
	}
}
}
