using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Parses and checks every static data table once at start-up. Tables are records joined by '|',
/// fields joined by ',', every field an int; a wrong field count, a non-number or a repeated id
/// makes a table malformed.
/// </summary>
public class GameData_Checker : MonoBehaviour
{
    //---------------------------
    /// <summary>
    /// True when every table parsed. Each malformed table is logged by name. The flag has no
    /// effect.
    /// </summary>
    public bool LoadAllStaticClassData(bool _flag)
    {
        bool allLoaded = true;

        allLoaded &= CheckTable("GameData_Building", GameData_Building.LoadData());
        allLoaded &= CheckTable("GameData_Floor", GameData_Floor.LoadData());
        allLoaded &= CheckTable("GameData_Item", GameData_Item.LoadData());
        allLoaded &= CheckTable("GameData_MissionData", GameData_MissionData.LoadData());
        allLoaded &= CheckTable("GameData_MissionListData", GameData_MissionListData.LoadData());
        allLoaded &= CheckTable("GameData_Default", GameData_Default.LoadData());
        allLoaded &= CheckTable("GameData_WorkData", GameData_WorkData.LoadData());
        allLoaded &= CheckTable("GameData_LuckDrop", ParseRecords("GameData_LuckDrop.DropList", GameData_LuckDrop.GetDropList(), 2) != null);
        allLoaded &= CheckTable("ActorInforBox2DUI", ParseRecords("ActorInforBox2DUI.SellPackList", ActorInforBox2DUI.SellPackList, 4) != null);

        return allLoaded;
    }
    //---------------------------
    bool CheckTable(string _name, bool _loaded)
    {
        if (_loaded == false)
        {
            Debug.Log(string.Format("<color=red>GameData Error : {0}</color>", _name));
        }
        return _loaded;
    }
    //---------------------------
    /// <summary>
    /// Splits _data into records of ints. Each record must have one of _fieldCounts fields.
    /// Answers null, and logs why, when the text is empty or any record is malformed.
    /// </summary>
    public static List<int[]> ParseRecords(string _name, string _data, params int[] _fieldCounts)
    {
        if (string.IsNullOrEmpty(_data) || _data.Trim().Length == 0)
        {
            Debug.Log(string.Format("<color=red>{0} : empty table</color>", _name));
            return null;
        }

        List<int[]> records = new List<int[]>();
        string[] rows = _data.Split('|');

        for (int i = 0; i < rows.Length; i++)
        {
            string[] fields = rows[i].Split(',');

            if (Array.IndexOf(_fieldCounts, fields.Length) == -1)
            {
                Debug.Log(string.Format("<color=red>{0} : record {1} has {2} fields ({3})</color>", _name, i, fields.Length, rows[i]));
                return null;
            }

            int[] values = new int[fields.Length];
            for (int j = 0; j < fields.Length; j++)
            {
                if (int.TryParse(fields[j].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out values[j]) == false)
                {
                    Debug.Log(string.Format("<color=red>{0} : record {1} field {2} is not a number ({3})</color>", _name, i, j, rows[i]));
                    return null;
                }
            }
            records.Add(values);
        }

        return records;
    }

    //---------------------------
    /// <summary>
    /// One id-keyed table: the first field of a record is its id, the rest are its values, read by
    /// value index (the table's enum). The text is parsed on first use and again whenever the
    /// text has changed; a malformed text leaves the table empty. Missing values read as -1.
    /// </summary>
    public class DataTable
    {
        string tableName;
        int fieldCount;
        Func<string> getSource;

        bool parsed = false;
        string parsedSource = null;
        Dictionary<int, int[]> records = new Dictionary<int, int[]>();
        List<int> ids = new List<int>();

        public DataTable(string _tableName, int _fieldCount, Func<string> _getSource)
        {
            tableName = _tableName;
            fieldCount = _fieldCount;
            getSource = _getSource;
        }

        /// <summary>
        /// Parses the current text; false when it is malformed or repeats an id.
        /// </summary>
        public bool Load()
        {
            string source = getSource();

            parsed = true;
            parsedSource = source;
            records = new Dictionary<int, int[]>();
            ids = new List<int>();

            List<int[]> rows = ParseRecords(tableName, source, fieldCount);
            if (rows == null) return false;

            Dictionary<int, int[]> newRecords = new Dictionary<int, int[]>();
            List<int> newIds = new List<int>();
            for (int i = 0; i < rows.Count; i++)
            {
                int id = rows[i][0];
                if (newRecords.ContainsKey(id))
                {
                    Debug.Log(string.Format("<color=red>{0} : id {1} appears twice</color>", tableName, id));
                    return false;
                }

                int[] values = new int[rows[i].Length - 1];
                Array.Copy(rows[i], 1, values, 0, values.Length);
                newRecords.Add(id, values);
                newIds.Add(id);
            }

            records = newRecords;
            ids = newIds;
            return true;
        }

        void Refresh()
        {
            if (parsed == false || getSource() != parsedSource)
            {
                Load();
            }
        }

        public int GetValue(int _id, int _index)
        {
            Refresh();

            int[] values;
            if (records.TryGetValue(_id, out values) == false) return -1;
            if (_index < 0 || _index >= values.Length) return -1;

            return values[_index];
        }

        /// <summary>
        /// Record ids in table order.
        /// </summary>
        public List<int> GetIDs()
        {
            Refresh();
            return new List<int>(ids);
        }
    }
}
