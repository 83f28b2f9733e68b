/*
 * Holds lookup tables for monsters, player levels and stages. On Start, each table loads a text
 * asset named after its class through LoadAsync and parses the JSON into an array of rows.
 * IsLoadComplete is set only after parsing, and the getters read m_Table directly, so callers
 * should wait for that flag before any lookup. Lookups scan the array linearly.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MonsterDataTable : SingletonMonoBehaviour<MonsterDataTable> {
    /// <summary>
    /// One row of the monster table; the field names must match the JSON keys for JsonUtility to
    /// fill them.
    /// </summary>
    [System.Serializable]
    public class Data {
        public int TypeId;
        public int FallinHoleLevel;
        public float MoveSpeed;
        public float EXP;
        public float HP;
        public float ATK;
        public float CT;
    }

    /// <summary>
    /// This wrapper is needed because JsonUtility cannot parse a top-level array, so the JSON must
    /// be an object holding an Elements array.
    /// </summary>
    [System.Serializable]
    public class Table {
        public Data[] Elements;
    }

    public Table m_Table;
    public bool IsLoadComplete { get; private set; }

    void Start() { StartCoroutine(TableLoad()); }

    IEnumerator TableLoad() {
        yield return this.LoadAsync<TextAsset>("MonsterDataTable", asset => {
            m_Table = JsonUtility.FromJson<Table>(asset.text);
            IsLoadComplete = true;
        });
    }

    /// <summary>
    /// Returns the first row with that TypeId, or null if there is none; any later rows with the
    /// same id are ignored.
    /// </summary>
    public Data GetData(int typeId) { return m_Table.Elements.FirstOrDefault(data => data.TypeId == typeId); }
}

public class PlayerDataTable : SingletonMonoBehaviour<PlayerDataTable> {
    [System.Serializable]
    public class Data {
        public int Level;
        public float HoleSize;
        public float MoveSpeed;
        public float NeedEXP;
        public float Scale;
    }

    [System.Serializable]
    public class Table {
        public Data[] Elements;
    }

    public Table m_Table;
    public bool IsLoadComplete { get; private set; }
    public int LevelMin { get; private set; }
    public int LevelMax { get; private set; }

    void Start() { StartCoroutine(TableLoad()); }

    IEnumerator TableLoad() {
        yield return this.LoadAsync<TextAsset>("PlayerDataTable", asset => {
            m_Table = JsonUtility.FromJson<Table>(asset.text);
            // The level range is recorded once at load, from the rows that are present at that
            // point.
            LevelMin = m_Table.Elements.Min(data => data.Level);
            LevelMax = m_Table.Elements.Max(data => data.Level);
            IsLoadComplete = true;
        });
    }

    /// <summary>
    /// Returns false and sets data to null when no row has that level, for example a level above
    /// LevelMax.
    /// </summary>
    public bool TryGetData(int level, out Data data) {
        data = m_Table.Elements.FirstOrDefault(element => element.Level == level);
        return data != null;
    }

    public Data GetData(int level) { return TryGetData(level, out var data) ? data : null; }
}

public class StageDataTable : SingletonMonoBehaviour<StageDataTable> {
    [System.Serializable]
    public class Data {
        public int StageId;
        public float Timer;
        public float BossHP;
        public float BossATK;
        public float BossCT;
    }

    [System.Serializable]
    public class Table {
        public Data[] Elements;
    }

    public Table m_Table;
    public bool IsLoadComplete { get; private set; }
    public int StageMin { get; private set; }
    public int StageMax { get; private set; }

    void Start() { StartCoroutine(TableLoad()); }

    IEnumerator TableLoad() {
        yield return this.LoadAsync<TextAsset>("StageDataTable", asset => {
            m_Table = JsonUtility.FromJson<Table>(asset.text);
            StageMin = m_Table.Elements.Min(data => data.StageId);
            StageMax = m_Table.Elements.Max(data => data.StageId);
            IsLoadComplete = true;
        });
    }

    // 範囲外のステージは最初か最後のステージのデータ
    public Data GetData(int stageId) { return GetCreateDataList(Mathf.Clamp(stageId, StageMin, StageMax)).FirstOrDefault(); }

    /// <summary>
    /// Several rows may share one StageId. GetData clamps the id first, so 0 with a StageMin of 1
    /// becomes 1, and then takes the first row of this list, or null if that id has no rows.
    /// </summary>
    public List<Data> GetCreateDataList(int stageId) { return m_Table.Elements.Where(data => data.StageId == stageId).ToList(); }
}
