using System.Collections.Generic;
using Ixberex;

namespace SydaTia.Game
{
/// <summary>
/// One slot of the wheel (table "wheel"). Written by hand in the shape of the TDHelper.exe output;
/// WheelCount and WheelWeights are comma lists read into LstWheelCount and LstWheelWeights.
/// </summary>
public class TDWheel 
{

    private EInt m_Id = (EInt)0;
	private EInt m_Amount = (EInt)0;
	private string m_DesIcon = null;
	private string m_HandlerName = null;
	private string m_CheckMethod = null;
	private EInt m_RewardCount = (EInt)0;
	private List<int> m_LstWheelCount = new List<int>();
	private List<int> m_LstWheelWeights = new List<int>();

	public void Reset()
	{
	}
    /// <summary>
    /// 轮盘格ID, also the slot index on the wheel (0..7)
    /// </summary>
    public int id { get { return m_Id; } }
	public int amount { get { return m_Amount; } }
	public string desIcon { get { return m_DesIcon; } }
	/// <summary>
	/// Class name given to HandlerMgr.GetHandlerByName when the slot is won.
	/// </summary>
	public string handlerName { get { return m_HandlerName; } }
	/// <summary>
	/// "0" coin guarantee, "1" score guarantee, empty for none.
	/// </summary>
	public string checkMethod { get { return m_CheckMethod; } }
	public int rewardCount { get { return m_RewardCount; } }
	/// <summary>
	/// Spin numbers of the guaranteed grants; empty when the column is blank.
	/// </summary>
	public List<int> LstWheelCount { get { return m_LstWheelCount; } }
	/// <summary>
	/// One weight per wheel weight level.
	/// </summary>
	public List<int> LstWheelWeights { get { return m_LstWheelWeights; } }

	/// <summary>
	/// Columns missing from a row keep their defaults: ints 0, strings null, lists empty.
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
    			//Amount
    			case 1:
            		m_Amount = (EInt)dataR.ReadInt();
    			break;
    			//DesIcon
    			case 2:
            		m_DesIcon = dataR.ReadString();
    			break;
    			//HandlerName
    			case 3:
            		m_HandlerName = dataR.ReadString();
    			break;
    			//CheckMethod
    			case 4:
            		m_CheckMethod = dataR.ReadString();
    			break;
    			//RewardCount
    			case 5:
            		m_RewardCount = (EInt)dataR.ReadInt();
    			break;
    			//WheelCount
    			case 6:
            		m_LstWheelCount = ParseIntList(dataR.ReadString());
    			break;
    			//WheelWeights
    			case 7:
            		m_LstWheelWeights = ParseIntList(dataR.ReadString());
    			break;
    			default:
				break;
			}
		}
	}

	/// <summary>
	/// "3,10" gives {3, 10}; blank entries are skipped, so "" gives an empty list.
	/// </summary>
	private static List<int> ParseIntList(string value)
	{
		List<int> result = new List<int>();
		if (string.IsNullOrEmpty(value))
		{
			return result;
		}
		string[] parts = value.Split(',');
		for (int i = 0; i < parts.Length; i++)
		{
			if (parts[i].Trim().Length > 0)
			{
				result.Add(int.Parse(parts[i].Trim()));
			}
		}
		return result;
	}

	/// <summary>
	/// Adding a column needs an entry here and a matching case in ReadRow.
	/// </summary>
	public static Dictionary<string, int> GetFieldHeadIndex()
	{
		Dictionary<string, int> fieldHeadIndex = new Dictionary<string, int>() {
			{"Id", 0},
			{"Amount", 1},
			{"DesIcon", 2},
			{"HandlerName", 3},
			{"CheckMethod", 4},
			{"RewardCount", 5},
			{"WheelCount", 6},
			{"WheelWeights", 7},
		};
		return fieldHeadIndex;
	}
}
}
