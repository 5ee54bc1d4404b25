/*
 * Holds the wheel table parsed from raw bytes: a dictionary by id for lookups and a list keeping
 * file row order. Parse, run through metaData or Reload, clears both, reads each row into a
 * TDWheel through the column map from TDWheel.GetFieldHeadIndex, and stores it via OnAddRow.
 */
using System.Collections.Generic;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
/// <summary>
/// Table "wheel" (Resources/Tables/wheel.txt): the eight wheel slots keyed by Id.
/// Written by hand in the shape of TDCardsTable.
/// </summary>
public static class TDWheelTable 
{
	public static void Parse( byte[] fileData )
	{
		m_DataCache.Clear ();
		m_DataList.Clear ();

		DataStreamReader dataR = new DataStreamReader( fileData );
		int rowCount = dataR.GetRowCount();
		int[] fieldsIndex = dataR.GetFieldIndex( TDWheel.GetFieldHeadIndex() );
		for( int i=0; i<rowCount; ++i )
		{
			TDWheel memberInstance = new TDWheel();
			memberInstance.ReadRow( dataR, fieldsIndex );

			OnAddRow( memberInstance );
			memberInstance.Reset();

			CompleteRowAdd(memberInstance);
		}
		Log.i( string.Format( "Parse Success TDWheel" ) );
	}

	static void CompleteRowAdd(TDWheel tdData)
	{


	}
	
	private static void OnAddRow(TDWheel memberInstance)
	{
		//int=int情况
		int key = memberInstance.id;
		// On a duplicate Id the first row stays and the later one is logged and dropped from both
		// collections; a row without an Id column gets id 0.
		if( m_DataCache.ContainsKey(key) )
		{
			Log.e( string.Format( "Invaild,  TDWheelTable Id already exists {0}", key ) );
			return;
		}
		m_DataCache.Add( key, memberInstance);
		m_DataList.Add(memberInstance);
	}
    
	private static Ixberex.TDTableMetaData m_MetaData = new Ixberex.TDTableMetaData(Parse, "wheel");
	public static TDTableMetaData metaData
	{
		get
		{
			return m_MetaData;
		}
	}
	
	private static Dictionary<int, TDWheel> m_DataCache = new Dictionary<int, TDWheel>();
	private static List<TDWheel> m_DataList = new List<TDWheel>();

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

    public static List<TDWheel> dataList {
        get {
            return m_DataList;
        }
    }
	
	public static TDWheel GetData( int key )
	{
		// A missing id logs a warning and returns null rather than throwing.
		if( m_DataCache.ContainsKey( key ) ) {
			return m_DataCache[key];
		}
        Log.w(string.Format("Can't find key {0} in TDWheel", key));
 		return null;
	}
}
}
