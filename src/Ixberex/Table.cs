using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using SydaTia.Game;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// A table's file name (Resources/Tables/NAME) and its parse function.
    /// </summary>
    public class TDTableMetaData
    {
        public readonly Action<byte[]> onParse;
        public readonly string tableName;

        public TDTableMetaData(Action<byte[]> parse, string name)
        {
            onParse = parse;
            tableName = name;
        }
    }

    /// <summary>
    /// Reads a tab-separated table: a header row of column names, then one record a row. Empty
    /// lines are skipped. MoreFieldOnRow moves to the next cell of the current record and Read*
    /// read that cell.
    /// </summary>
    public class DataStreamReader
    {
        private readonly string[] m_Heads = new string[0];
        private readonly List<string[]> m_Rows = new List<string[]>();
        private int m_Row;
        private int m_Column = -1;

        public DataStreamReader(byte[] data)
        {
            string text = data == null ? string.Empty : Encoding.UTF8.GetString(data);
            text = text.TrimStart('\uFEFF');
            foreach (string line in text.Split('\n'))
            {
                string row = line.TrimEnd('\r');
                if (row.Trim().Length == 0)
                {
                    continue;
                }
                if (m_Heads.Length == 0)
                {
                    m_Heads = row.Split('\t');
                }
                else
                {
                    m_Rows.Add(row.Split('\t'));
                }
            }
        }

        public int GetRowCount()
        {
            return m_Rows.Count;
        }

        /// <summary>
        /// Field index of each file column by its header name, -1 for a column the caller does not
        /// know.
        /// </summary>
        public int[] GetFieldIndex(Dictionary<string, int> heads)
        {
            int[] result = new int[m_Heads.Length];
            for (int i = 0; i < m_Heads.Length; i++)
            {
                int index;
                result[i] = heads.TryGetValue(m_Heads[i].Trim(), out index) ? index : -1;
            }
            return result;
        }

        /// <summary>
        /// Moves to the next column of the current record and returns its index, or -1 at the end
        /// of the record (the next call starts the next record).
        /// </summary>
        public int MoreFieldOnRow()
        {
            if (m_Row >= m_Rows.Count)
            {
                return -1;
            }
            m_Column++;
            if (m_Column < m_Heads.Length)
            {
                return m_Column;
            }
            m_Column = -1;
            m_Row++;
            return -1;
        }

        public string ReadString()
        {
            string[] row = m_Rows[m_Row];
            return m_Column >= 0 && m_Column < row.Length ? row[m_Column] : string.Empty;
        }

        /// <summary>
        /// An empty cell is 0.
        /// </summary>
        public int ReadInt()
        {
            string cell = ReadString().Trim();
            int value = 0;
            if (cell.Length > 0
                && !int.TryParse(cell, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
            {
                Log.e("Table cell is not an int: " + cell);
            }
            return value;
        }

        /// <summary>
        /// "1" or "true" (any case) is true.
        /// </summary>
        public bool ReadBool()
        {
            string cell = ReadString().Trim();
            return cell == "1" || cell.Equals("true", StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>
    /// Loads and parses every table of TableConfig from Resources/Tables when added.
    /// </summary>
    public class TableModule : AbstractModule
    {
        private bool m_IsTableLoadFinish;

        public bool isTableLoadFinish
        {
            get { return m_IsTableLoadFinish; }
        }

        protected override void OnComAwake()
        {
            foreach (TDTableMetaData meta in TableConfig.preLoadTableArray)
            {
                TextAsset asset = Resources.Load<TextAsset>("Tables/" + meta.tableName);
                if (asset == null || asset.bytes == null || asset.bytes.Length == 0)
                {
                    Log.e("Table not found: Tables/" + meta.tableName);
                    continue;
                }
                try
                {
                    meta.onParse(asset.bytes);
                }
                catch (Exception e)
                {
                    Log.e("Table {0} failed to parse: {1}", meta.tableName, e);
                }
            }
            m_IsTableLoadFinish = true;
        }
    }
}
