using System.Collections;
using System.Collections.Generic;

public class MonsterDataTable : SingletonMonoBehaviour<MonsterDataTable> {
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

    [System.Serializable]
    public class Table {
        public Data[] Elements;
    }

    public Table m_Table;
    public bool IsLoadComplete { get; private set; }

    void Start() { }

    IEnumerator TableLoad() { return null; }

    public Data GetData(int typeId) { return null; }
}

public class PlayerDataTable : SingletonMonoBehaviour<PlayerDataTable> {
    [System.Serializable]
    public class Data {
        public int Level;
        public float HoleSize;
        public float MoveSpeed;
        public float NeedEXP;
    }

    [System.Serializable]
    public class Table {
        public Data[] Elements;
    }

    public Table m_Table;
    public bool IsLoadComplete { get; private set; }
    public int LevelMin { get; private set; }
    public int LevelMax { get; private set; }

    void Start() { }

    IEnumerator TableLoad() { return null; }

    public bool TryGetData(int level, out Data data) { data = null; return false; }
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

    void Start() { }

    IEnumerator TableLoad() { return null; }

    public Data GetData(int stageId) { return null; }

    public List<Data> GetCreateDataList(int stageId) { return null; }
}
