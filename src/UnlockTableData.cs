/*
 * Keeps unlock tables by id in a dictionary and stores them as parallel key and value lists, since
 * Unity's serializer does not keep dictionaries. OnBeforeSerialize flattens the dictionary into
 * the lists and OnAfterDeserialize rebuilds it; Save and Load call them around the UnlockTable
 * entry in Data.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class UnlockTableData {

    private Dictionary<string, UnlockTables> Tables;


    [SerializeField]
    private List<string> _keys = new List<string>();
    [SerializeField]
    private List<UnlockTables> _values = new List<UnlockTables>();


    public void OnAfterDeserialize() {
        Tables = new Dictionary<string, UnlockTables>();
        // Pairs entries up to the shorter list's length; a repeated key makes Add throw.
        for (int i = 0; i != Mathf.Min(_keys.Count, _values.Count); i++)
            Tables.Add(_keys[i], _values[i]);
    }

    public void OnBeforeSerialize() {
        // With no dictionary yet, the lists keep their contents.
        if (Tables == null) return;
        _keys.Clear();
        _values.Clear();

        foreach (KeyValuePair<string, UnlockTables> kvp in Tables) {
            _keys.Add(kvp.Key);
            _values.Add(kvp.Value);
        }
    }

    /// <summary>
    /// Init or Load must run before GetTable or AddTable, since Tables is only created there.
    /// </summary>
    public void Init() {
        Load();
    }

    public void Save() {
        OnBeforeSerialize();
        Data.SaveObject(this, "UnlockTable");
    }

    public UnlockTables GetTable(string name) {
        UnlockTables t;
        // Returns null when no table has that name.
        Tables.TryGetValue(name, out t);
        return t;
    }

    public void Load() {
         var p = Data.LoadObject<UnlockTableData>("UnlockTable");
         // No saved data gives an empty set of tables.
         if (p == null) {
             Tables = new Dictionary<string, UnlockTables>();
             return;
         }
        _keys = p._keys;
        _values = p._values;
        OnAfterDeserialize();


    }

    public void AddTable(UnlockTables t,string id) {
        // Add throws if id already has a table.
        Tables.Add(id, t);
    }
}

/// <summary>
/// Unlock flags for one skin bundle's meshes, textures and colours.
/// </summary>
[Serializable]
public class UnlockTables {
    public string BundleName;
    public BoolCollection[] Textures;
    public BoolCollection[] Colors;
    public bool[] Meshes;
}
