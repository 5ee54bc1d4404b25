/*
 * Loads the upgrade_item table from raw bytes into an id-keyed dictionary and a list in file row
 * order, and answers lookups by id. Parse, reached through metaData or Reload, empties both
 * collections, reads each row into a new TDUpgradeItem and passes it to OnAddRow, which stores it
 * under its id.
 */
using System.Collections.Generic;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
/// <summary>
/// Table "upgrade_item" (Resources/Tables/upgrade_item.txt): upgrade items keyed by Id.
/// Written by hand in the shape of TDCardsTable.
/// </summary>
public static class TDUpgradeItemTable 
{
	public static void Parse( byte[] fileData )
	{
		m_DataCache.Clear ();
		m_DataList.Clear ();

		DataStreamReader dataR = new DataStreamReader( fileData );
		int rowCount = dataR.GetRowCount();
		// Indexed by file column, each entry is the ReadRow case for that column.
		int[] fieldsIndex = dataR.GetFieldIndex( TDUpgradeItem.GetFieldHeadIndex() );
		for( int i=0; i<rowCount; ++i )
		{
			TDUpgradeItem memberInstance = new TDUpgradeItem();
			memberInstance.ReadRow( dataR, fieldsIndex );

			OnAddRow( memberInstance );
			memberInstance.Reset();

			CompleteRowAdd(memberInstance);
		}
		Log.i( string.Format( "Parse Success TDUpgradeItem" ) );
	}

	static void CompleteRowAdd(TDUpgradeItem tdData)
	{


	}
	
	private static void OnAddRow(TDUpgradeItem memberInstance)
	{
		//int=int情况
		int key = memberInstance.id;
		// A repeated Id keeps the first row: the later one is logged and added to neither
		// collection, so count matches dataList.Count.
		if( m_DataCache.ContainsKey(key) )
		{
			Log.e( string.Format( "Invaild,  TDUpgradeItemTable Id already exists {0}", key ) );
			return;
		}
		m_DataCache.Add( key, memberInstance);
		m_DataList.Add(memberInstance);
	}
    
	private static Ixberex.TDTableMetaData m_MetaData = new Ixberex.TDTableMetaData(Parse, "upgrade_item");
	public static TDTableMetaData metaData
	{
		get
		{
			return m_MetaData;
		}
	}
	
	private static Dictionary<int, TDUpgradeItem> m_DataCache = new Dictionary<int, TDUpgradeItem>();
	private static List<TDUpgradeItem> m_DataList = new List<TDUpgradeItem>();

    public static void Reload(byte[] fileData )
	{
        Parse(fileData);
    }
    
	public static int count
	{
		get
		{
			return m_DataCache.Count;
		}
	}

    /// <summary>
    /// Parse clears and refills this same list rather than replacing it, so a held reference sees
    /// reloaded rows.
    /// </summary>
    public static List<TDUpgradeItem> dataList {
        get {
            return m_DataList;
        }
    }
	
	public static TDUpgradeItem GetData( int key )
	{
		if( m_DataCache.ContainsKey( key ) ) {
			return m_DataCache[key];
		}
        Log.w(string.Format("Can't find key {0} in TDUpgradeItem", key));
 		return null;
	}
}
}
