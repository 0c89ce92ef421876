/*
 * Keeps one save adapter and places a memory cache in front of it, so that every save key has a
 * typed way to read, write, query, check and remove its value. There are two kinds of key. Scalar
 * keys each pair a cached value with a loaded flag. Dictionary keys keep one cache per group,
 * indexed by a suffix, and are stored under the key "Group-" plus the suffix's ToString(). Reads
 * try the cache first and only go to the adapter on a miss. Writes go to both the cache and the
 * adapter. Clear and Delete wipe the whole cache through ResetMem, so that later reads are fetched
 * from the adapter again.
 */
using DL.Saving;
using System;
using System.Collections.Generic;

namespace FishIdle
{
/// <summary>
/// 序列化 (Save) 脚本 (exhaustive per-key)。
/// </summary>
public class SaveScript_Enum
{
    /// <summary>
    /// The adapter is the only store this class writes to. It is exposed as-is, so a Set or Remove
    /// made directly on adapter bypasses the caches below. A scalar that is already loaded, or a
    /// dictionary entry already cached, then keeps returning its old value until its own setter,
    /// its Remove or ResetMem runs.
    /// </summary>
    private SaveAdapter _api; public SaveAdapter adapter => _api;
    /// <summary>
    /// All three arguments are passed to the SaveAdapter constructor unchanged. Every cache starts
    /// empty: dictionaries are null and loaded flags are false. The first read of each key
    /// therefore always goes to the adapter.
    /// </summary>
    public SaveScript_Enum(string path, string password, bool suppressTypeError)
    {
        _api = new SaveAdapter(path, password, suppressTypeError);
    }
    /// <summary>
    /// Forwards to the adapter only. No cache or loaded flag is touched, so values already cached
    /// stay in use after the call.
    /// </summary>
    public void Flush() { _api.Flush(); }
    /// <summary>
    /// This is passed straight to the adapter. The memory caches and loaded flags of this class are
    /// then reset, so the next reads go back to the adapter.
    /// </summary>
    public void Clear() { _api.Clear(); ResetMem(); }
    /// <summary>
    /// This is passed straight to the adapter. The memory caches and loaded flags of this class are
    /// then reset, so the next reads go back to the adapter.
    /// </summary>
    public void Delete() { _api.DeleteFile(); ResetMem(); }
    /// <summary>
    /// Puts every cache back into the state the constructor leaves it in. This covers the
    /// dictionary caches of all eight suffix groups and the loaded flags of all thirty-four scalar
    /// keys, which together are the forty-two names in AllKeys. Clear and Delete call it after the
    /// adapter call returns, so if the adapter throws, the caches are left as they were.
    /// </summary>
    private void ResetMem()
    {
        // Setting a dictionary cache to null is enough, because every Set, OrDefault and Query
        // recreates it lazily when it next needs to store an entry.
        _mem_ADBUFF_Timer = null; _mem_GD_Step = null; _mem_SkinStates = null; _mem_WS_FishMat = null;
        _mem_WS_Levles = null; _mem_WS_Product = null; _mem_WS_Stages = null; _mem_WS_States = null;
        // Clearing each loaded flag is what forces the next read back to the adapter.
        // Reference-typed caches are also set to null. Value-typed caches such as ints, floats and
        // bools keep their old contents, but nothing returns them: OrDefault and Query both test
        // the flag first and reload while it is false.
        _loaded_AppVerLog = false; _mem_AppVerLog = null; _loaded_Boat_Fish = false; _loaded_Boat_FishDic = false; _mem_Boat_FishDic = null;
        _loaded_BoatStates = false; _mem_BoatStates = null; _loaded_BoatWeaponID = false; _loaded_BoatWeaponLevel = false;
        _loaded_CurrentExp = false; _loaded_CurSkinID = false; _loaded_DL_GraphQuality = false; _loaded_FactoryLevel = false;
        _loaded_FC_Bot_FishMaterial = false; _loaded_FC_Fish = false; _loaded_FC_FishMaterial = false; _loaded_FishCdData = false; _mem_FishCdData = null;
        _loaded_FishPondLevel = false; _loaded_FishRespawnLeaveTime = false; _loaded_FishRespawnWait = false; _loaded_FishSpawnables = false;
        _loaded_FlockData = false; _mem_FlockData = null; _loaded_FreighterID = false; _loaded_FreighterLevel = false;
        _loaded_GD_Open = false; _loaded_GD_Over = false; _loaded_GemCount = false; _loaded_GoldCount = false;
        _loaded_LogoutTime = false; _mem_LogoutTime = null; _loaded_OfflineTotalTime = false; _loaded_RodCount = false; _loaded_RunningTime = false;
        _loaded_StructData = false; _loaded_Switch_Music = false; _loaded_Switch_Vibrator = false; _loaded_TempPos = false; _loaded_UAVUnlock = false;
    }

    // ------------------------------------------------------------------
    // ADBUFF_Timer — 按 CDTimerType 后缀, 字典
    // ------------------------------------------------------------------

    private Dictionary<CDTimerType, float> _mem_ADBUFF_Timer;
    /// <summary>
    /// A missing timer reads as 0f. Callers who must tell "never stored" apart from a stored zero
    /// should use ADBUFF_TimerQuery or ADBUFF_TimerExists.
    /// </summary>
    public float ADBUFF_TimerGet(CDTimerType suffix) { return ADBUFF_TimerOrDefault(suffix, 0f); }
    /// <summary>
    /// Unlike the scalar setters, the cache is written before the adapter. If the adapter's Set
    /// throws, the new value is still in the cache, and later reads in this session will return it.
    /// </summary>
    public void ADBUFF_TimerSet(CDTimerType suffix, float value)
    {
        // The cache dictionary is created on first use. Every path that stores into it repeats
        // this null check, because ResetMem can set it back to null at any time between calls.
        if (_mem_ADBUFF_Timer == null) _mem_ADBUFF_Timer = new Dictionary<CDTimerType, float>();
        _mem_ADBUFF_Timer[suffix] = value;
        // The stored key is the group name, a dash and the enum's ToString(). For a named member
        // that is the member name. An enum value with no member name turns into its number
        // instead, so it gets its own key and does not collide with a named one.
        _api.Set("ADBUFF_Timer-" + suffix.ToString(), value);
    }
    /// <summary>
    /// Lookup runs from the cache to the adapter and then to defaultValue. Only hits found in the
    /// adapter are put into the cache. A miss is not remembered, so asking again for an absent
    /// suffix goes back to the adapter each time.
    /// </summary>
    public float ADBUFF_TimerOrDefault(CDTimerType suffix, float defaultValue)
    {
        // A cache hit returns at once, so whatever defaultValue was passed plays no part when the
        // suffix has already been read or set in this session.
        float _cv; if (_mem_ADBUFF_Timer != null && _mem_ADBUFF_Timer.TryGetValue(suffix, out _cv)) return _cv;
        float v;
        // The adapter lookup is made only on a cache miss. A value found there is copied into the
        // cache, so later reads of the same suffix do not reach the adapter.
        if (_api.TryGet("ADBUFF_Timer-" + suffix.ToString(), out v))
        {
            if (_mem_ADBUFF_Timer == null) _mem_ADBUFF_Timer = new Dictionary<CDTimerType, float>();
            _mem_ADBUFF_Timer[suffix] = v; return v;
        }
        // defaultValue is returned but not cached. With nothing stored, ADBUFF_TimerOrDefault(t,
        // 5f) returns 5f and a later ADBUFF_TimerGet(t) returns 0f.
        return defaultValue;
    }
    /// <summary>
    /// Has the same lookup order as OrDefault, but reports whether a value was found instead of
    /// taking a fallback. It returns true only for a cache hit or an adapter hit.
    /// </summary>
    public bool ADBUFF_TimerQuery(CDTimerType suffix, out float value)
    {
        // TryGetValue assigns value even when it misses, so value is always definitely assigned
        // before the adapter lookup on the next line overwrites it.
        if (_mem_ADBUFF_Timer != null && _mem_ADBUFF_Timer.TryGetValue(suffix, out value)) return true;
        if (_api.TryGet("ADBUFF_Timer-" + suffix.ToString(), out value))
        {
            if (_mem_ADBUFF_Timer == null) _mem_ADBUFF_Timer = new Dictionary<CDTimerType, float>();
            _mem_ADBUFF_Timer[suffix] = value; return true;
        }
        // Resets value explicitly, so a caller never sees whatever the adapter's TryGet may have
        // left in it on failure.
        value = default(float); return false;
    }
    /// <summary>
    /// Asks the adapter directly and never looks at the cache. The answer therefore reflects what
    /// the adapter holds, not what this session has cached.
    /// </summary>
    public bool ADBUFF_TimerExists(CDTimerType suffix) { return _api.HasKey("ADBUFF_Timer-" + suffix.ToString()); }
    /// <summary>
    /// The cached entry is dropped before the adapter removal. A read that follows finds no cache
    /// hit and asks the adapter, so it sees the removal.
    /// </summary>
    public void ADBUFF_TimerRemove(CDTimerType suffix)
    {
        if (_mem_ADBUFF_Timer != null) _mem_ADBUFF_Timer.Remove(suffix);
        _api.Remove("ADBUFF_Timer-" + suffix.ToString());
    }

    // ------------------------------------------------------------------
    // AppVerLog — string[], 默认 null
    // ------------------------------------------------------------------

    private string[] _mem_AppVerLog;
    /// <summary>
    /// A separate flag is needed because null, zero and false are all valid stored values. The
    /// cached field alone cannot tell "loaded" from "never read". Once the flag is true, the cached
    /// value is returned without consulting the adapter.
    /// </summary>
    private bool _loaded_AppVerLog;
    /// <summary>
    /// The getter passes null as the fallback. The setter writes the adapter first and only then
    /// updates the cache and sets the flag. If Set throws, the cache keeps its earlier state.
    /// </summary>
    public string[] AppVerLog { get { return AppVerLogOrDefault(null); } set { _api.Set("AppVerLog", value); _mem_AppVerLog = value; _loaded_AppVerLog = true; } }
    /// <summary>
    /// Only the first call after a reset reaches the adapter. Its result, which may be that call's
    /// defaultValue, is cached and the flag is set. Every later call returns the cache and ignores
    /// its own defaultValue. A first call of AppVerLogOrDefault(x) therefore fixes what the
    /// AppVerLog getter returns afterwards.
    /// </summary>
    public string[] AppVerLogOrDefault(string[] defaultValue) { if (!_loaded_AppVerLog) { _mem_AppVerLog = _api.Get<string[]>("AppVerLog", defaultValue); _loaded_AppVerLog = true; } return _mem_AppVerLog; }
    /// <summary>
    /// Returns true whenever the flag is set, whatever set it. This includes an earlier OrDefault
    /// call, even if that call cached a fallback because the key was not stored. Only while the
    /// flag is false does the result depend on the adapter's TryGet.
    /// </summary>
    public bool AppVerLogQuery(out string[] value) { if (_loaded_AppVerLog) { value = _mem_AppVerLog; return true; } if (_api.TryGet("AppVerLog", out value)) { _mem_AppVerLog = value; _loaded_AppVerLog = true; return true; } value = null; return false; }
    /// <summary>
    /// Bypasses the loaded flag and the cache entirely. It can return false even after a getter has
    /// cached a fallback value for this key.
    /// </summary>
    public bool AppVerLogExists() { return _api.HasKey("AppVerLog"); }
    /// <summary>
    /// The flag and the cache are cleared before the adapter removal. The next read goes to the
    /// adapter again instead of returning the removed value.
    /// </summary>
    public void AppVerLogRemove() { _loaded_AppVerLog = false; _mem_AppVerLog = null; _api.Remove("AppVerLog"); }

    // ------------------------------------------------------------------
    // Boat_Fish — HugeNum, 默认 default(DL.Math.HugeNum)
    // ------------------------------------------------------------------

    private DORLABEX.Math.HugeNum _mem_Boat_Fish;
    private bool _loaded_Boat_Fish;
    /// <summary>
    /// The getter's fallback is default(HugeNum), and that value becomes the cached value if the
    /// key is absent on first read. Use Boat_FishQuery or Boat_FishExists to tell a stored value
    /// from that fallback.
    /// </summary>
    public DORLABEX.Math.HugeNum Boat_Fish { get { return Boat_FishOrDefault(default(DORLABEX.Math.HugeNum)); } set { _api.Set("Boat_Fish", value); _mem_Boat_Fish = value; _loaded_Boat_Fish = true; } }
    public DORLABEX.Math.HugeNum Boat_FishOrDefault(DORLABEX.Math.HugeNum defaultValue) { if (!_loaded_Boat_Fish) { _mem_Boat_Fish = _api.Get<DORLABEX.Math.HugeNum>("Boat_Fish", defaultValue); _loaded_Boat_Fish = true; } return _mem_Boat_Fish; }
    /// <summary>
    /// As with every scalar key, a set loaded flag makes this return true at once with the cached
    /// value, without asking the adapter.
    /// </summary>
    public bool Boat_FishQuery(out DORLABEX.Math.HugeNum value) { if (_loaded_Boat_Fish) { value = _mem_Boat_Fish; return true; } if (_api.TryGet("Boat_Fish", out value)) { _mem_Boat_Fish = value; _loaded_Boat_Fish = true; return true; } value = default(DORLABEX.Math.HugeNum); return false; }
    public bool Boat_FishExists() { return _api.HasKey("Boat_Fish"); }
    /// <summary>
    /// Resetting the cached field to default along with the flag leaves no old number in memory
    /// after the removal.
    /// </summary>
    public void Boat_FishRemove() { _loaded_Boat_Fish = false; _mem_Boat_Fish = default(DORLABEX.Math.HugeNum); _api.Remove("Boat_Fish"); }

    // ------------------------------------------------------------------
    // Boat_FishDic — string, 默认 null
    // ------------------------------------------------------------------

    private string _mem_Boat_FishDic;
    private bool _loaded_Boat_FishDic;
    /// <summary>
    /// A string key whose getter falls back to null. A cached null and a cached stored value look
    /// the same to the getter, so only Query while unloaded, or Exists, can tell them apart.
    /// </summary>
    public string Boat_FishDic { get { return Boat_FishDicOrDefault(null); } set { _api.Set("Boat_FishDic", value); _mem_Boat_FishDic = value; _loaded_Boat_FishDic = true; } }
    public string Boat_FishDicOrDefault(string defaultValue) { if (!_loaded_Boat_FishDic) { _mem_Boat_FishDic = _api.Get<string>("Boat_FishDic", defaultValue); _loaded_Boat_FishDic = true; } return _mem_Boat_FishDic; }
    public bool Boat_FishDicQuery(out string value) { if (_loaded_Boat_FishDic) { value = _mem_Boat_FishDic; return true; } if (_api.TryGet("Boat_FishDic", out value)) { _mem_Boat_FishDic = value; _loaded_Boat_FishDic = true; return true; } value = null; return false; }
    public bool Boat_FishDicExists() { return _api.HasKey("Boat_FishDic"); }
    public void Boat_FishDicRemove() { _loaded_Boat_FishDic = false; _mem_Boat_FishDic = null; _api.Remove("Boat_FishDic"); }

    // ------------------------------------------------------------------
    // BoatStates — List[SkinState], 默认 null
    // ------------------------------------------------------------------

    private List<SkinState> _mem_BoatStates;
    private bool _loaded_BoatStates;
    /// <summary>
    /// The cache holds the very List instance that the setter received or that the adapter
    /// returned, and the getter returns that same instance. Changing the list's items changes what
    /// later getters return. The adapter, however, is only written through this setter.
    /// </summary>
    public List<SkinState> BoatStates { get { return BoatStatesOrDefault(null); } set { _api.Set("BoatStates", value); _mem_BoatStates = value; _loaded_BoatStates = true; } }
    /// <summary>
    /// With no stored value and the null fallback, null is cached, so callers must be ready for a
    /// null list until something has been assigned.
    /// </summary>
    public List<SkinState> BoatStatesOrDefault(List<SkinState> defaultValue) { if (!_loaded_BoatStates) { _mem_BoatStates = _api.Get<List<SkinState>>("BoatStates", defaultValue); _loaded_BoatStates = true; } return _mem_BoatStates; }
    public bool BoatStatesQuery(out List<SkinState> value) { if (_loaded_BoatStates) { value = _mem_BoatStates; return true; } if (_api.TryGet("BoatStates", out value)) { _mem_BoatStates = value; _loaded_BoatStates = true; return true; } value = null; return false; }
    public bool BoatStatesExists() { return _api.HasKey("BoatStates"); }
    /// <summary>
    /// Reference keys set their cache back to null on removal. That releases the cached list, and a
    /// later read starts again from the adapter.
    /// </summary>
    public void BoatStatesRemove() { _loaded_BoatStates = false; _mem_BoatStates = null; _api.Remove("BoatStates"); }

    // ------------------------------------------------------------------
    // BoatWeaponID — int, 默认 default(int)
    // ------------------------------------------------------------------

    private int _mem_BoatWeaponID;
    private bool _loaded_BoatWeaponID;
    /// <summary>
    /// An absent key reads as 0 through this getter. Stored zero and missing cannot be told apart
    /// here.
    /// </summary>
    public int BoatWeaponID { get { return BoatWeaponIDOrDefault(0); } set { _api.Set("BoatWeaponID", value); _mem_BoatWeaponID = value; _loaded_BoatWeaponID = true; } }
    public int BoatWeaponIDOrDefault(int defaultValue) { if (!_loaded_BoatWeaponID) { _mem_BoatWeaponID = _api.Get<int>("BoatWeaponID", defaultValue); _loaded_BoatWeaponID = true; } return _mem_BoatWeaponID; }
    public bool BoatWeaponIDQuery(out int value) { if (_loaded_BoatWeaponID) { value = _mem_BoatWeaponID; return true; } if (_api.TryGet("BoatWeaponID", out value)) { _mem_BoatWeaponID = value; _loaded_BoatWeaponID = true; return true; } value = default(int); return false; }
    public bool BoatWeaponIDExists() { return _api.HasKey("BoatWeaponID"); }
    /// <summary>
    /// Clearing the flag is what matters for later reads. Zeroing the cached int only keeps the
    /// field consistent with the flag.
    /// </summary>
    public void BoatWeaponIDRemove() { _loaded_BoatWeaponID = false; _mem_BoatWeaponID = default(int); _api.Remove("BoatWeaponID"); }

    // ------------------------------------------------------------------
    // BoatWeaponLevel — int, 默认 default(int)
    // ------------------------------------------------------------------

    private int _mem_BoatWeaponLevel;
    private bool _loaded_BoatWeaponLevel;
    /// <summary>
    /// Follows the same cache rules as BoatWeaponID: the first read after a reset fixes the cached
    /// value until the setter, the Remove or ResetMem runs.
    /// </summary>
    public int BoatWeaponLevel { get { return BoatWeaponLevelOrDefault(0); } set { _api.Set("BoatWeaponLevel", value); _mem_BoatWeaponLevel = value; _loaded_BoatWeaponLevel = true; } }
    /// <summary>
    /// Example: BoatWeaponLevelOrDefault(1) on a fresh instance caches whatever the adapter's Get
    /// returns for the fallback 1. A later BoatWeaponLevel read passes 0 but gets that cached value
    /// back.
    /// </summary>
    public int BoatWeaponLevelOrDefault(int defaultValue) { if (!_loaded_BoatWeaponLevel) { _mem_BoatWeaponLevel = _api.Get<int>("BoatWeaponLevel", defaultValue); _loaded_BoatWeaponLevel = true; } return _mem_BoatWeaponLevel; }
    public bool BoatWeaponLevelQuery(out int value) { if (_loaded_BoatWeaponLevel) { value = _mem_BoatWeaponLevel; return true; } if (_api.TryGet("BoatWeaponLevel", out value)) { _mem_BoatWeaponLevel = value; _loaded_BoatWeaponLevel = true; return true; } value = default(int); return false; }
    public bool BoatWeaponLevelExists() { return _api.HasKey("BoatWeaponLevel"); }
    public void BoatWeaponLevelRemove() { _loaded_BoatWeaponLevel = false; _mem_BoatWeaponLevel = default(int); _api.Remove("BoatWeaponLevel"); }

    // ------------------------------------------------------------------
    // CurrentExp — int, 默认 default(int)
    // ------------------------------------------------------------------

    private int _mem_CurrentExp;
    private bool _loaded_CurrentExp;
    /// <summary>
    /// The setter is the only way a changed value reaches the adapter. Incrementing this property
    /// means a getter call followed by a setter call, and each call updates both the cache and the
    /// adapter.
    /// </summary>
    public int CurrentExp { get { return CurrentExpOrDefault(0); } set { _api.Set("CurrentExp", value); _mem_CurrentExp = value; _loaded_CurrentExp = true; } }
    public int CurrentExpOrDefault(int defaultValue) { if (!_loaded_CurrentExp) { _mem_CurrentExp = _api.Get<int>("CurrentExp", defaultValue); _loaded_CurrentExp = true; } return _mem_CurrentExp; }
    /// <summary>
    /// If no other read has happened yet and the key is absent, this returns false with value 0 and
    /// leaves the flag false. A later getter call still goes to the adapter.
    /// </summary>
    public bool CurrentExpQuery(out int value) { if (_loaded_CurrentExp) { value = _mem_CurrentExp; return true; } if (_api.TryGet("CurrentExp", out value)) { _mem_CurrentExp = value; _loaded_CurrentExp = true; return true; } value = default(int); return false; }
    public bool CurrentExpExists() { return _api.HasKey("CurrentExp"); }
    public void CurrentExpRemove() { _loaded_CurrentExp = false; _mem_CurrentExp = default(int); _api.Remove("CurrentExp"); }

    // ------------------------------------------------------------------
    // CurSkinID — int, 默认 default(int)
    // ------------------------------------------------------------------

    private int _mem_CurSkinID;
    private bool _loaded_CurSkinID;
    /// <summary>
    /// An int key like the others, read with a 0 fallback, so an unset value is indistinguishable
    /// from a stored 0 through this getter.
    /// </summary>
    public int CurSkinID { get { return CurSkinIDOrDefault(0); } set { _api.Set("CurSkinID", value); _mem_CurSkinID = value; _loaded_CurSkinID = true; } }
    public int CurSkinIDOrDefault(int defaultValue) { if (!_loaded_CurSkinID) { _mem_CurSkinID = _api.Get<int>("CurSkinID", defaultValue); _loaded_CurSkinID = true; } return _mem_CurSkinID; }
    public bool CurSkinIDQuery(out int value) { if (_loaded_CurSkinID) { value = _mem_CurSkinID; return true; } if (_api.TryGet("CurSkinID", out value)) { _mem_CurSkinID = value; _loaded_CurSkinID = true; return true; } value = default(int); return false; }
    public bool CurSkinIDExists() { return _api.HasKey("CurSkinID"); }
    public void CurSkinIDRemove() { _loaded_CurSkinID = false; _mem_CurSkinID = default(int); _api.Remove("CurSkinID"); }

    // ------------------------------------------------------------------
    // DL_GraphQuality — enum, 默认 default(DL_GraphQuality)
    // ------------------------------------------------------------------

    private DL_GraphQuality _mem_DL_GraphQuality;
    private bool _loaded_DL_GraphQuality;
    /// <summary>
    /// default(DL_GraphQuality) is the enum value whose underlying number is 0, whether or not a
    /// named member has that value. That value is what an unread, absent key caches.
    /// </summary>
    public DL_GraphQuality DL_GraphQuality { get { return DL_GraphQualityOrDefault(default(DL_GraphQuality)); } set { _api.Set("DL_GraphQuality", value); _mem_DL_GraphQuality = value; _loaded_DL_GraphQuality = true; } }
    public DL_GraphQuality DL_GraphQualityOrDefault(DL_GraphQuality defaultValue) { if (!_loaded_DL_GraphQuality) { _mem_DL_GraphQuality = _api.Get<DL_GraphQuality>("DL_GraphQuality", defaultValue); _loaded_DL_GraphQuality = true; } return _mem_DL_GraphQuality; }
    /// <summary>
    /// On failure value is set to default(DL_GraphQuality), the same number the getter falls back
    /// to, so the return value is the only sign of a miss.
    /// </summary>
    public bool DL_GraphQualityQuery(out DL_GraphQuality value) { if (_loaded_DL_GraphQuality) { value = _mem_DL_GraphQuality; return true; } if (_api.TryGet("DL_GraphQuality", out value)) { _mem_DL_GraphQuality = value; _loaded_DL_GraphQuality = true; return true; } value = default(DL_GraphQuality); return false; }
    public bool DL_GraphQualityExists() { return _api.HasKey("DL_GraphQuality"); }
    /// <summary>
    /// Remove follows the pattern of every scalar key: the flag is cleared, the cache is reset and
    /// the adapter entry is removed, in that order.
    /// </summary>
    public void DL_GraphQualityRemove() { _loaded_DL_GraphQuality = false; _mem_DL_GraphQuality = default(DL_GraphQuality); _api.Remove("DL_GraphQuality"); }

    // ------------------------------------------------------------------
    // FactoryLevel — int, 默认 default(int)
    // ------------------------------------------------------------------

    private int _mem_FactoryLevel;
    private bool _loaded_FactoryLevel;
    /// <summary>
    /// Uses the same loaded-flag caching as every int key. The first read after construction or
    /// ResetMem decides the cached value.
    /// </summary>
    public int FactoryLevel { get { return FactoryLevelOrDefault(0); } set { _api.Set("FactoryLevel", value); _mem_FactoryLevel = value; _loaded_FactoryLevel = true; } }
    public int FactoryLevelOrDefault(int defaultValue) { if (!_loaded_FactoryLevel) { _mem_FactoryLevel = _api.Get<int>("FactoryLevel", defaultValue); _loaded_FactoryLevel = true; } return _mem_FactoryLevel; }
    public bool FactoryLevelQuery(out int value) { if (_loaded_FactoryLevel) { value = _mem_FactoryLevel; return true; } if (_api.TryGet("FactoryLevel", out value)) { _mem_FactoryLevel = value; _loaded_FactoryLevel = true; return true; } value = default(int); return false; }
    public bool FactoryLevelExists() { return _api.HasKey("FactoryLevel"); }
    public void FactoryLevelRemove() { _loaded_FactoryLevel = false; _mem_FactoryLevel = default(int); _api.Remove("FactoryLevel"); }

    // ------------------------------------------------------------------
    // FC_Bot_FishMaterial — HugeNum, 默认 default(DL.Math.HugeNum)
    // ------------------------------------------------------------------

    private DORLABEX.Math.HugeNum _mem_FC_Bot_FishMaterial;
    private bool _loaded_FC_Bot_FishMaterial;
    /// <summary>
    /// A HugeNum key read with the default(HugeNum) fallback. Its first read after a reset decides
    /// the cached value until the setter, the Remove or ResetMem runs.
    /// </summary>
    public DORLABEX.Math.HugeNum FC_Bot_FishMaterial { get { return FC_Bot_FishMaterialOrDefault(default(DORLABEX.Math.HugeNum)); } set { _api.Set("FC_Bot_FishMaterial", value); _mem_FC_Bot_FishMaterial = value; _loaded_FC_Bot_FishMaterial = true; } }
    public DORLABEX.Math.HugeNum FC_Bot_FishMaterialOrDefault(DORLABEX.Math.HugeNum defaultValue) { if (!_loaded_FC_Bot_FishMaterial) { _mem_FC_Bot_FishMaterial = _api.Get<DORLABEX.Math.HugeNum>("FC_Bot_FishMaterial", defaultValue); _loaded_FC_Bot_FishMaterial = true; } return _mem_FC_Bot_FishMaterial; }
    /// <summary>
    /// The flag set by any earlier read makes this succeed without contacting the adapter.
    /// </summary>
    public bool FC_Bot_FishMaterialQuery(out DORLABEX.Math.HugeNum value) { if (_loaded_FC_Bot_FishMaterial) { value = _mem_FC_Bot_FishMaterial; return true; } if (_api.TryGet("FC_Bot_FishMaterial", out value)) { _mem_FC_Bot_FishMaterial = value; _loaded_FC_Bot_FishMaterial = true; return true; } value = default(DORLABEX.Math.HugeNum); return false; }
    public bool FC_Bot_FishMaterialExists() { return _api.HasKey("FC_Bot_FishMaterial"); }
    public void FC_Bot_FishMaterialRemove() { _loaded_FC_Bot_FishMaterial = false; _mem_FC_Bot_FishMaterial = default(DORLABEX.Math.HugeNum); _api.Remove("FC_Bot_FishMaterial"); }

    // ------------------------------------------------------------------
    // FC_Fish — HugeNum, 默认 default(DL.Math.HugeNum)
    // ------------------------------------------------------------------

    private DORLABEX.Math.HugeNum _mem_FC_Fish;
    private bool _loaded_FC_Fish;
    /// <summary>
    /// Uses the same HugeNum caching as FC_Bot_FishMaterial but keeps its own cache and flag, so
    /// reading or removing one key never affects the other.
    /// </summary>
    public DORLABEX.Math.HugeNum FC_Fish { get { return FC_FishOrDefault(default(DORLABEX.Math.HugeNum)); } set { _api.Set("FC_Fish", value); _mem_FC_Fish = value; _loaded_FC_Fish = true; } }
    public DORLABEX.Math.HugeNum FC_FishOrDefault(DORLABEX.Math.HugeNum defaultValue) { if (!_loaded_FC_Fish) { _mem_FC_Fish = _api.Get<DORLABEX.Math.HugeNum>("FC_Fish", defaultValue); _loaded_FC_Fish = true; } return _mem_FC_Fish; }
    public bool FC_FishQuery(out DORLABEX.Math.HugeNum value) { if (_loaded_FC_Fish) { value = _mem_FC_Fish; return true; } if (_api.TryGet("FC_Fish", out value)) { _mem_FC_Fish = value; _loaded_FC_Fish = true; return true; } value = default(DORLABEX.Math.HugeNum); return false; }
    public bool FC_FishExists() { return _api.HasKey("FC_Fish"); }
    public void FC_FishRemove() { _loaded_FC_Fish = false; _mem_FC_Fish = default(DORLABEX.Math.HugeNum); _api.Remove("FC_Fish"); }

    // ------------------------------------------------------------------
    // FC_FishMaterial — HugeNum, 默认 default(DL.Math.HugeNum)
    // ------------------------------------------------------------------

    private DORLABEX.Math.HugeNum _mem_FC_FishMaterial;
    private bool _loaded_FC_FishMaterial;
    /// <summary>
    /// Uses the same HugeNum pattern with its own stored key, its own cache and its own loaded
    /// flag.
    /// </summary>
    public DORLABEX.Math.HugeNum FC_FishMaterial { get { return FC_FishMaterialOrDefault(default(DORLABEX.Math.HugeNum)); } set { _api.Set("FC_FishMaterial", value); _mem_FC_FishMaterial = value; _loaded_FC_FishMaterial = true; } }
    public DORLABEX.Math.HugeNum FC_FishMaterialOrDefault(DORLABEX.Math.HugeNum defaultValue) { if (!_loaded_FC_FishMaterial) { _mem_FC_FishMaterial = _api.Get<DORLABEX.Math.HugeNum>("FC_FishMaterial", defaultValue); _loaded_FC_FishMaterial = true; } return _mem_FC_FishMaterial; }
    public bool FC_FishMaterialQuery(out DORLABEX.Math.HugeNum value) { if (_loaded_FC_FishMaterial) { value = _mem_FC_FishMaterial; return true; } if (_api.TryGet("FC_FishMaterial", out value)) { _mem_FC_FishMaterial = value; _loaded_FC_FishMaterial = true; return true; } value = default(DORLABEX.Math.HugeNum); return false; }
    public bool FC_FishMaterialExists() { return _api.HasKey("FC_FishMaterial"); }
    public void FC_FishMaterialRemove() { _loaded_FC_FishMaterial = false; _mem_FC_FishMaterial = default(DORLABEX.Math.HugeNum); _api.Remove("FC_FishMaterial"); }

    // ------------------------------------------------------------------
    // FishCdData — FishSaveItem [], 默认 null
    // ------------------------------------------------------------------

    private FishSaveItem[] _mem_FishCdData;
    private bool _loaded_FishCdData;
    /// <summary>
    /// An array key whose getter falls back to null. The cached array is the instance stored or
    /// returned, so writing into its elements changes what later getters return without writing to
    /// the adapter.
    /// </summary>
    public FishSaveItem[] FishCdData { get { return FishCdDataOrDefault(null); } set { _api.Set("FishCdData", value); _mem_FishCdData = value; _loaded_FishCdData = true; } }
    public FishSaveItem[] FishCdDataOrDefault(FishSaveItem[] defaultValue) { if (!_loaded_FishCdData) { _mem_FishCdData = _api.Get<FishSaveItem[]>("FishCdData", defaultValue); _loaded_FishCdData = true; } return _mem_FishCdData; }
    /// <summary>
    /// While unloaded, a miss gives null and false. Once loaded, the result is true even if the
    /// cached array is null.
    /// </summary>
    public bool FishCdDataQuery(out FishSaveItem[] value) { if (_loaded_FishCdData) { value = _mem_FishCdData; return true; } if (_api.TryGet("FishCdData", out value)) { _mem_FishCdData = value; _loaded_FishCdData = true; return true; } value = null; return false; }
    public bool FishCdDataExists() { return _api.HasKey("FishCdData"); }
    public void FishCdDataRemove() { _loaded_FishCdData = false; _mem_FishCdData = null; _api.Remove("FishCdData"); }

    // ------------------------------------------------------------------
    // FishPondLevel — int, 默认 default(int)
    // ------------------------------------------------------------------

    private int _mem_FishPondLevel;
    private bool _loaded_FishPondLevel;
    /// <summary>
    /// An int key with the standard scalar caching: the adapter is read on the first access after a
    /// reset and after that only through Query while the key is unloaded.
    /// </summary>
    public int FishPondLevel { get { return FishPondLevelOrDefault(0); } set { _api.Set("FishPondLevel", value); _mem_FishPondLevel = value; _loaded_FishPondLevel = true; } }
    public int FishPondLevelOrDefault(int defaultValue) { if (!_loaded_FishPondLevel) { _mem_FishPondLevel = _api.Get<int>("FishPondLevel", defaultValue); _loaded_FishPondLevel = true; } return _mem_FishPondLevel; }
    public bool FishPondLevelQuery(out int value) { if (_loaded_FishPondLevel) { value = _mem_FishPondLevel; return true; } if (_api.TryGet("FishPondLevel", out value)) { _mem_FishPondLevel = value; _loaded_FishPondLevel = true; return true; } value = default(int); return false; }
    public bool FishPondLevelExists() { return _api.HasKey("FishPondLevel"); }
    public void FishPondLevelRemove() { _loaded_FishPondLevel = false; _mem_FishPondLevel = default(int); _api.Remove("FishPondLevel"); }

    // ------------------------------------------------------------------
    // FishRespawnLeaveTime — DateTime, 默认 default(System.DateTime)
    // ------------------------------------------------------------------

    private System.DateTime _mem_FishRespawnLeaveTime;
    private bool _loaded_FishRespawnLeaveTime;
    /// <summary>
    /// An absent key reads as default(DateTime), which is DateTime.MinValue. Code that subtracts
    /// this value from a current time gets a very large span unless it checks
    /// FishRespawnLeaveTimeExists or FishRespawnLeaveTimeQuery first.
    /// </summary>
    public System.DateTime FishRespawnLeaveTime { get { return FishRespawnLeaveTimeOrDefault(default(System.DateTime)); } set { _api.Set("FishRespawnLeaveTime", value); _mem_FishRespawnLeaveTime = value; _loaded_FishRespawnLeaveTime = true; } }
    public System.DateTime FishRespawnLeaveTimeOrDefault(System.DateTime defaultValue) { if (!_loaded_FishRespawnLeaveTime) { _mem_FishRespawnLeaveTime = _api.Get<System.DateTime>("FishRespawnLeaveTime", defaultValue); _loaded_FishRespawnLeaveTime = true; } return _mem_FishRespawnLeaveTime; }
    /// <summary>
    /// A failed lookup leaves value as default(DateTime), so the bool result is the reliable sign
    /// of a miss.
    /// </summary>
    public bool FishRespawnLeaveTimeQuery(out System.DateTime value) { if (_loaded_FishRespawnLeaveTime) { value = _mem_FishRespawnLeaveTime; return true; } if (_api.TryGet("FishRespawnLeaveTime", out value)) { _mem_FishRespawnLeaveTime = value; _loaded_FishRespawnLeaveTime = true; return true; } value = default(System.DateTime); return false; }
    public bool FishRespawnLeaveTimeExists() { return _api.HasKey("FishRespawnLeaveTime"); }
    public void FishRespawnLeaveTimeRemove() { _loaded_FishRespawnLeaveTime = false; _mem_FishRespawnLeaveTime = default(System.DateTime); _api.Remove("FishRespawnLeaveTime"); }

    // ------------------------------------------------------------------
    // FishRespawnWait — float, 默认 default(float)
    // ------------------------------------------------------------------

    private float _mem_FishRespawnWait;
    private bool _loaded_FishRespawnWait;
    /// <summary>
    /// A float key read with a 0f fallback. The cache keeps the exact float the adapter returns.
    /// </summary>
    public float FishRespawnWait { get { return FishRespawnWaitOrDefault(0f); } set { _api.Set("FishRespawnWait", value); _mem_FishRespawnWait = value; _loaded_FishRespawnWait = true; } }
    public float FishRespawnWaitOrDefault(float defaultValue) { if (!_loaded_FishRespawnWait) { _mem_FishRespawnWait = _api.Get<float>("FishRespawnWait", defaultValue); _loaded_FishRespawnWait = true; } return _mem_FishRespawnWait; }
    public bool FishRespawnWaitQuery(out float value) { if (_loaded_FishRespawnWait) { value = _mem_FishRespawnWait; return true; } if (_api.TryGet("FishRespawnWait", out value)) { _mem_FishRespawnWait = value; _loaded_FishRespawnWait = true; return true; } value = default(float); return false; }
    public bool FishRespawnWaitExists() { return _api.HasKey("FishRespawnWait"); }
    public void FishRespawnWaitRemove() { _loaded_FishRespawnWait = false; _mem_FishRespawnWait = default(float); _api.Remove("FishRespawnWait"); }

    // ------------------------------------------------------------------
    // FishSpawnables — int, 默认 default(int)
    // ------------------------------------------------------------------

    private int _mem_FishSpawnables;
    private bool _loaded_FishSpawnables;
    /// <summary>
    /// An int key with the usual 0 fallback and loaded-flag caching.
    /// </summary>
    public int FishSpawnables { get { return FishSpawnablesOrDefault(0); } set { _api.Set("FishSpawnables", value); _mem_FishSpawnables = value; _loaded_FishSpawnables = true; } }
    public int FishSpawnablesOrDefault(int defaultValue) { if (!_loaded_FishSpawnables) { _mem_FishSpawnables = _api.Get<int>("FishSpawnables", defaultValue); _loaded_FishSpawnables = true; } return _mem_FishSpawnables; }
    public bool FishSpawnablesQuery(out int value) { if (_loaded_FishSpawnables) { value = _mem_FishSpawnables; return true; } if (_api.TryGet("FishSpawnables", out value)) { _mem_FishSpawnables = value; _loaded_FishSpawnables = true; return true; } value = default(int); return false; }
    public bool FishSpawnablesExists() { return _api.HasKey("FishSpawnables"); }
    public void FishSpawnablesRemove() { _loaded_FishSpawnables = false; _mem_FishSpawnables = default(int); _api.Remove("FishSpawnables"); }

    // ------------------------------------------------------------------
    // FlockData — FlockSaveItem [], 默认 null
    // ------------------------------------------------------------------

    private FlockSaveItem[] _mem_FlockData;
    private bool _loaded_FlockData;
    /// <summary>
    /// Array caching works as for FishCdData: null when absent, and the same instance returned on
    /// every read until it is set, removed or reset.
    /// </summary>
    public FlockSaveItem[] FlockData { get { return FlockDataOrDefault(null); } set { _api.Set("FlockData", value); _mem_FlockData = value; _loaded_FlockData = true; } }
    public FlockSaveItem[] FlockDataOrDefault(FlockSaveItem[] defaultValue) { if (!_loaded_FlockData) { _mem_FlockData = _api.Get<FlockSaveItem[]>("FlockData", defaultValue); _loaded_FlockData = true; } return _mem_FlockData; }
    public bool FlockDataQuery(out FlockSaveItem[] value) { if (_loaded_FlockData) { value = _mem_FlockData; return true; } if (_api.TryGet("FlockData", out value)) { _mem_FlockData = value; _loaded_FlockData = true; return true; } value = null; return false; }
    public bool FlockDataExists() { return _api.HasKey("FlockData"); }
    /// <summary>
    /// Setting the cache to null drops the cached array, so a later read reloads from the adapter.
    /// </summary>
    public void FlockDataRemove() { _loaded_FlockData = false; _mem_FlockData = null; _api.Remove("FlockData"); }

    // ------------------------------------------------------------------
    // FreighterID — int, 默认 default(int)
    // ------------------------------------------------------------------

    private int _mem_FreighterID;
    private bool _loaded_FreighterID;
    /// <summary>
    /// Follows the int-key pattern. Only the setter writes the adapter, and the getter reads it
    /// only while the flag is false.
    /// </summary>
    public int FreighterID { get { return FreighterIDOrDefault(0); } set { _api.Set("FreighterID", value); _mem_FreighterID = value; _loaded_FreighterID = true; } }
    public int FreighterIDOrDefault(int defaultValue) { if (!_loaded_FreighterID) { _mem_FreighterID = _api.Get<int>("FreighterID", defaultValue); _loaded_FreighterID = true; } return _mem_FreighterID; }
    public bool FreighterIDQuery(out int value) { if (_loaded_FreighterID) { value = _mem_FreighterID; return true; } if (_api.TryGet("FreighterID", out value)) { _mem_FreighterID = value; _loaded_FreighterID = true; return true; } value = default(int); return false; }
    public bool FreighterIDExists() { return _api.HasKey("FreighterID"); }
    public void FreighterIDRemove() { _loaded_FreighterID = false; _mem_FreighterID = default(int); _api.Remove("FreighterID"); }

    // ------------------------------------------------------------------
    // FreighterLevel — int, 默认 default(int)
    // ------------------------------------------------------------------

    private int _mem_FreighterLevel;
    private bool _loaded_FreighterLevel;
    /// <summary>
    /// Follows the same int-key pattern, with its own cache and flag.
    /// </summary>
    public int FreighterLevel { get { return FreighterLevelOrDefault(0); } set { _api.Set("FreighterLevel", value); _mem_FreighterLevel = value; _loaded_FreighterLevel = true; } }
    public int FreighterLevelOrDefault(int defaultValue) { if (!_loaded_FreighterLevel) { _mem_FreighterLevel = _api.Get<int>("FreighterLevel", defaultValue); _loaded_FreighterLevel = true; } return _mem_FreighterLevel; }
    public bool FreighterLevelQuery(out int value) { if (_loaded_FreighterLevel) { value = _mem_FreighterLevel; return true; } if (_api.TryGet("FreighterLevel", out value)) { _mem_FreighterLevel = value; _loaded_FreighterLevel = true; return true; } value = default(int); return false; }
    public bool FreighterLevelExists() { return _api.HasKey("FreighterLevel"); }
    public void FreighterLevelRemove() { _loaded_FreighterLevel = false; _mem_FreighterLevel = default(int); _api.Remove("FreighterLevel"); }

    // ------------------------------------------------------------------
    // GD_Open — bool, 默认 default(bool)
    // ------------------------------------------------------------------

    private bool _mem_GD_Open;
    private bool _loaded_GD_Open;
    /// <summary>
    /// The getter falls back to false, so an absent flag and a stored false read alike.
    /// GD_OpenExists asks the adapter which of the two it is.
    /// </summary>
    public bool GD_Open { get { return GD_OpenOrDefault(false); } set { _api.Set("GD_Open", value); _mem_GD_Open = value; _loaded_GD_Open = true; } }
    public bool GD_OpenOrDefault(bool defaultValue) { if (!_loaded_GD_Open) { _mem_GD_Open = _api.Get<bool>("GD_Open", defaultValue); _loaded_GD_Open = true; } return _mem_GD_Open; }
    public bool GD_OpenQuery(out bool value) { if (_loaded_GD_Open) { value = _mem_GD_Open; return true; } if (_api.TryGet("GD_Open", out value)) { _mem_GD_Open = value; _loaded_GD_Open = true; return true; } value = default(bool); return false; }
    public bool GD_OpenExists() { return _api.HasKey("GD_Open"); }
    public void GD_OpenRemove() { _loaded_GD_Open = false; _mem_GD_Open = default(bool); _api.Remove("GD_Open"); }

    // ------------------------------------------------------------------
    // GD_Over — bool, 默认 default(bool)
    // ------------------------------------------------------------------

    private bool _mem_GD_Over;
    private bool _loaded_GD_Over;
    /// <summary>
    /// A bool key like GD_Open, cached independently.
    /// </summary>
    public bool GD_Over { get { return GD_OverOrDefault(false); } set { _api.Set("GD_Over", value); _mem_GD_Over = value; _loaded_GD_Over = true; } }
    public bool GD_OverOrDefault(bool defaultValue) { if (!_loaded_GD_Over) { _mem_GD_Over = _api.Get<bool>("GD_Over", defaultValue); _loaded_GD_Over = true; } return _mem_GD_Over; }
    public bool GD_OverQuery(out bool value) { if (_loaded_GD_Over) { value = _mem_GD_Over; return true; } if (_api.TryGet("GD_Over", out value)) { _mem_GD_Over = value; _loaded_GD_Over = true; return true; } value = default(bool); return false; }
    public bool GD_OverExists() { return _api.HasKey("GD_Over"); }
    public void GD_OverRemove() { _loaded_GD_Over = false; _mem_GD_Over = default(bool); _api.Remove("GD_Over"); }

    // ------------------------------------------------------------------
    // GD_Step — 按 GD_Step 后缀, 字典
    // ------------------------------------------------------------------

    private Dictionary<GD_Step, GD_State> _mem_GD_Step;
    /// <summary>
    /// The miss fallback here is GD_State.None, but a failed GD_StepQuery sets default(GD_State).
    /// The two agree only when None has the underlying value 0.
    /// </summary>
    public GD_State GD_StepGet(GD_Step suffix) { return GD_StepOrDefault(suffix, GD_State.None); }
    public void GD_StepSet(GD_Step suffix, GD_State value)
    {
        if (_mem_GD_Step == null) _mem_GD_Step = new Dictionary<GD_Step, GD_State>();
        _mem_GD_Step[suffix] = value;
        // Each step is stored under its own key, such as "GD_Step-" followed by the step's
        // ToString(). Steps are therefore written and removed independently, and no single stored
        // value holds the whole map.
        _api.Set("GD_Step-" + suffix.ToString(), value);
    }
    public GD_State GD_StepOrDefault(GD_Step suffix, GD_State defaultValue)
    {
        // A cached state for this step is returned without asking the adapter, even if another
        // writer has changed the stored entry through adapter since.
        GD_State _cv; if (_mem_GD_Step != null && _mem_GD_Step.TryGetValue(suffix, out _cv)) return _cv;
        GD_State v;
        if (_api.TryGet("GD_Step-" + suffix.ToString(), out v))
        {
            if (_mem_GD_Step == null) _mem_GD_Step = new Dictionary<GD_Step, GD_State>();
            _mem_GD_Step[suffix] = v; return v;
        }
        // A missing step is not cached. Each GD_StepGet for a step that was never stored reaches
        // the adapter again.
        return defaultValue;
    }
    public bool GD_StepQuery(GD_Step suffix, out GD_State value)
    {
        if (_mem_GD_Step != null && _mem_GD_Step.TryGetValue(suffix, out value)) return true;
        if (_api.TryGet("GD_Step-" + suffix.ToString(), out value))
        {
            if (_mem_GD_Step == null) _mem_GD_Step = new Dictionary<GD_Step, GD_State>();
            _mem_GD_Step[suffix] = value; return true;
        }
        // Ensures callers see default(GD_State) on a miss instead of anything the adapter's TryGet
        // may have left in value.
        value = default(GD_State); return false;
    }
    /// <summary>
    /// Checks the adapter key for this step only. It says nothing about other steps or about the
    /// cache.
    /// </summary>
    public bool GD_StepExists(GD_Step suffix) { return _api.HasKey("GD_Step-" + suffix.ToString()); }
    public void GD_StepRemove(GD_Step suffix)
    {
        if (_mem_GD_Step != null) _mem_GD_Step.Remove(suffix);
        // The cache entry is removed first, so that the next GD_StepGet falls through to the
        // adapter and then to GD_State.None.
        _api.Remove("GD_Step-" + suffix.ToString());
    }

    // ------------------------------------------------------------------
    // GemCount — int, 默认 default(int)
    // ------------------------------------------------------------------

    private int _mem_GemCount;
    private bool _loaded_GemCount;
    /// <summary>
    /// An int key with the standard scalar caching. An unset value reads as 0 through this getter.
    /// </summary>
    public int GemCount { get { return GemCountOrDefault(0); } set { _api.Set("GemCount", value); _mem_GemCount = value; _loaded_GemCount = true; } }
    public int GemCountOrDefault(int defaultValue) { if (!_loaded_GemCount) { _mem_GemCount = _api.Get<int>("GemCount", defaultValue); _loaded_GemCount = true; } return _mem_GemCount; }
    public bool GemCountQuery(out int value) { if (_loaded_GemCount) { value = _mem_GemCount; return true; } if (_api.TryGet("GemCount", out value)) { _mem_GemCount = value; _loaded_GemCount = true; return true; } value = default(int); return false; }
    public bool GemCountExists() { return _api.HasKey("GemCount"); }
    public void GemCountRemove() { _loaded_GemCount = false; _mem_GemCount = default(int); _api.Remove("GemCount"); }

    // ------------------------------------------------------------------
    // GoldCount — HugeNum, 默认 default(DL.Math.HugeNum)
    // ------------------------------------------------------------------

    private DORLABEX.Math.HugeNum _mem_GoldCount;
    private bool _loaded_GoldCount;
    /// <summary>
    /// The HugeNum getter falls back to default(HugeNum). The first read after a reset decides the
    /// cached value.
    /// </summary>
    public DORLABEX.Math.HugeNum GoldCount { get { return GoldCountOrDefault(default(DORLABEX.Math.HugeNum)); } set { _api.Set("GoldCount", value); _mem_GoldCount = value; _loaded_GoldCount = true; } }
    public DORLABEX.Math.HugeNum GoldCountOrDefault(DORLABEX.Math.HugeNum defaultValue) { if (!_loaded_GoldCount) { _mem_GoldCount = _api.Get<DORLABEX.Math.HugeNum>("GoldCount", defaultValue); _loaded_GoldCount = true; } return _mem_GoldCount; }
    /// <summary>
    /// As with every scalar key, once the loaded flag is set, any earlier read makes this return
    /// true with the cached value.
    /// </summary>
    public bool GoldCountQuery(out DORLABEX.Math.HugeNum value) { if (_loaded_GoldCount) { value = _mem_GoldCount; return true; } if (_api.TryGet("GoldCount", out value)) { _mem_GoldCount = value; _loaded_GoldCount = true; return true; } value = default(DORLABEX.Math.HugeNum); return false; }
    public bool GoldCountExists() { return _api.HasKey("GoldCount"); }
    public void GoldCountRemove() { _loaded_GoldCount = false; _mem_GoldCount = default(DORLABEX.Math.HugeNum); _api.Remove("GoldCount"); }

    // ------------------------------------------------------------------
    // LogoutTime — string, 默认 null
    // ------------------------------------------------------------------

    private string _mem_LogoutTime;
    private bool _loaded_LogoutTime;
    /// <summary>
    /// A string key whose getter falls back to null. The cached string is returned as-is and this
    /// class does no parsing.
    /// </summary>
    public string LogoutTime { get { return LogoutTimeOrDefault(null); } set { _api.Set("LogoutTime", value); _mem_LogoutTime = value; _loaded_LogoutTime = true; } }
    public string LogoutTimeOrDefault(string defaultValue) { if (!_loaded_LogoutTime) { _mem_LogoutTime = _api.Get<string>("LogoutTime", defaultValue); _loaded_LogoutTime = true; } return _mem_LogoutTime; }
    public bool LogoutTimeQuery(out string value) { if (_loaded_LogoutTime) { value = _mem_LogoutTime; return true; } if (_api.TryGet("LogoutTime", out value)) { _mem_LogoutTime = value; _loaded_LogoutTime = true; return true; } value = null; return false; }
    public bool LogoutTimeExists() { return _api.HasKey("LogoutTime"); }
    public void LogoutTimeRemove() { _loaded_LogoutTime = false; _mem_LogoutTime = null; _api.Remove("LogoutTime"); }

    // ------------------------------------------------------------------
    // OfflineTotalTime — double, 默认 0
    // ------------------------------------------------------------------

    private double _mem_OfflineTotalTime;
    private bool _loaded_OfflineTotalTime;
    /// <summary>
    /// The 0d literal keeps the fallback a double, matching the stored type. An absent key
    /// therefore caches 0.0.
    /// </summary>
    public double OfflineTotalTime { get { return OfflineTotalTimeOrDefault(0d); } set { _api.Set("OfflineTotalTime", value); _mem_OfflineTotalTime = value; _loaded_OfflineTotalTime = true; } }
    public double OfflineTotalTimeOrDefault(double defaultValue) { if (!_loaded_OfflineTotalTime) { _mem_OfflineTotalTime = _api.Get<double>("OfflineTotalTime", defaultValue); _loaded_OfflineTotalTime = true; } return _mem_OfflineTotalTime; }
    /// <summary>
    /// Returns false and 0.0 only while unloaded and absent. After any getter call it returns true
    /// with the cached value.
    /// </summary>
    public bool OfflineTotalTimeQuery(out double value) { if (_loaded_OfflineTotalTime) { value = _mem_OfflineTotalTime; return true; } if (_api.TryGet("OfflineTotalTime", out value)) { _mem_OfflineTotalTime = value; _loaded_OfflineTotalTime = true; return true; } value = default(double); return false; }
    public bool OfflineTotalTimeExists() { return _api.HasKey("OfflineTotalTime"); }
    public void OfflineTotalTimeRemove() { _loaded_OfflineTotalTime = false; _mem_OfflineTotalTime = default(double); _api.Remove("OfflineTotalTime"); }

    // ------------------------------------------------------------------
    // RodCount — int, 默认 default(int)
    // ------------------------------------------------------------------

    private int _mem_RodCount;
    private bool _loaded_RodCount;
    /// <summary>
    /// An int key with the usual scalar caching.
    /// </summary>
    public int RodCount { get { return RodCountOrDefault(0); } set { _api.Set("RodCount", value); _mem_RodCount = value; _loaded_RodCount = true; } }
    public int RodCountOrDefault(int defaultValue) { if (!_loaded_RodCount) { _mem_RodCount = _api.Get<int>("RodCount", defaultValue); _loaded_RodCount = true; } return _mem_RodCount; }
    public bool RodCountQuery(out int value) { if (_loaded_RodCount) { value = _mem_RodCount; return true; } if (_api.TryGet("RodCount", out value)) { _mem_RodCount = value; _loaded_RodCount = true; return true; } value = default(int); return false; }
    public bool RodCountExists() { return _api.HasKey("RodCount"); }
    public void RodCountRemove() { _loaded_RodCount = false; _mem_RodCount = default(int); _api.Remove("RodCount"); }

    // ------------------------------------------------------------------
    // RunningTime — int, 默认 default(int)
    // ------------------------------------------------------------------

    private int _mem_RunningTime;
    private bool _loaded_RunningTime;
    /// <summary>
    /// An int key with the usual scalar caching. The setter writes the adapter before the cache, so
    /// a failed write leaves the old cached value in place.
    /// </summary>
    public int RunningTime { get { return RunningTimeOrDefault(0); } set { _api.Set("RunningTime", value); _mem_RunningTime = value; _loaded_RunningTime = true; } }
    public int RunningTimeOrDefault(int defaultValue) { if (!_loaded_RunningTime) { _mem_RunningTime = _api.Get<int>("RunningTime", defaultValue); _loaded_RunningTime = true; } return _mem_RunningTime; }
    public bool RunningTimeQuery(out int value) { if (_loaded_RunningTime) { value = _mem_RunningTime; return true; } if (_api.TryGet("RunningTime", out value)) { _mem_RunningTime = value; _loaded_RunningTime = true; return true; } value = default(int); return false; }
    public bool RunningTimeExists() { return _api.HasKey("RunningTime"); }
    public void RunningTimeRemove() { _loaded_RunningTime = false; _mem_RunningTime = default(int); _api.Remove("RunningTime"); }

    // ------------------------------------------------------------------
    // SkinStates — 按 int 后缀, 字典
    // ------------------------------------------------------------------

    private Dictionary<int, SkinState> _mem_SkinStates;
    /// <summary>
    /// A skin that was never stored reads as SkinState._0_None. A failed SkinStatesQuery instead
    /// sets default(SkinState), which matches only when that member's value is 0.
    /// </summary>
    public SkinState SkinStatesGet(int suffix) { return SkinStatesOrDefault(suffix, SkinState._0_None); }
    public void SkinStatesSet(int suffix, SkinState value)
    {
        if (_mem_SkinStates == null) _mem_SkinStates = new Dictionary<int, SkinState>();
        _mem_SkinStates[suffix] = value;
        // The int suffix becomes part of the key. SkinStatesSet(3, s) stores under "SkinStates-3"
        // and caches s at index 3, so each skin id is kept as a separate adapter entry.
        _api.Set("SkinStates-" + suffix.ToString(), value);
    }
    public SkinState SkinStatesOrDefault(int suffix, SkinState defaultValue)
    {
        // A cache hit for this skin id returns at once, so the fallback passed in is used only for
        // ids neither cached nor stored.
        SkinState _cv; if (_mem_SkinStates != null && _mem_SkinStates.TryGetValue(suffix, out _cv)) return _cv;
        SkinState v;
        if (_api.TryGet("SkinStates-" + suffix.ToString(), out v))
        {
            if (_mem_SkinStates == null) _mem_SkinStates = new Dictionary<int, SkinState>();
            // Only adapter hits are cached. Ids looked up but found nowhere are not remembered and
            // are fetched again on the next call.
            _mem_SkinStates[suffix] = v; return v;
        }
        return defaultValue;
    }
    public bool SkinStatesQuery(int suffix, out SkinState value)
    {
        if (_mem_SkinStates != null && _mem_SkinStates.TryGetValue(suffix, out value)) return true;
        if (_api.TryGet("SkinStates-" + suffix.ToString(), out value))
        {
            if (_mem_SkinStates == null) _mem_SkinStates = new Dictionary<int, SkinState>();
            _mem_SkinStates[suffix] = value; return true;
        }
        // value is reset to default(SkinState) on a miss, so the out value never carries leftovers
        // from the failed lookups.
        value = default(SkinState); return false;
    }
    /// <summary>
    /// Checks whether the adapter holds "SkinStates-" plus this id, independently of the cache.
    /// </summary>
    public bool SkinStatesExists(int suffix) { return _api.HasKey("SkinStates-" + suffix.ToString()); }
    public void SkinStatesRemove(int suffix)
    {
        if (_mem_SkinStates != null) _mem_SkinStates.Remove(suffix);
        // Removes a single skin id. Other ids, both cached and stored, are left untouched.
        _api.Remove("SkinStates-" + suffix.ToString());
    }

    // ------------------------------------------------------------------
    // StructData — DataGroup, 默认 default(DataGroup)
    // ------------------------------------------------------------------

    private DataGroup _mem_StructData;
    private bool _loaded_StructData;
    /// <summary>
    /// The getter falls back to default(DataGroup), and that value is cached on first read when
    /// nothing is stored.
    /// </summary>
    public DataGroup StructData { get { return StructDataOrDefault(default(DataGroup)); } set { _api.Set("StructData", value); _mem_StructData = value; _loaded_StructData = true; } }
    public DataGroup StructDataOrDefault(DataGroup defaultValue) { if (!_loaded_StructData) { _mem_StructData = _api.Get<DataGroup>("StructData", defaultValue); _loaded_StructData = true; } return _mem_StructData; }
    /// <summary>
    /// On the unloaded path, a successful adapter lookup is cached and the flag is set, so later
    /// getters do not read the adapter.
    /// </summary>
    public bool StructDataQuery(out DataGroup value) { if (_loaded_StructData) { value = _mem_StructData; return true; } if (_api.TryGet("StructData", out value)) { _mem_StructData = value; _loaded_StructData = true; return true; } value = default(DataGroup); return false; }
    public bool StructDataExists() { return _api.HasKey("StructData"); }
    public void StructDataRemove() { _loaded_StructData = false; _mem_StructData = default(DataGroup); _api.Remove("StructData"); }

    // ------------------------------------------------------------------
    // Switch_Music — bool, 默认 default(bool)
    // ------------------------------------------------------------------

    private bool _mem_Switch_Music;
    private bool _loaded_Switch_Music;
    /// <summary>
    /// A bool key that falls back to false. Use Switch_MusicExists to tell a stored false from an
    /// absent key.
    /// </summary>
    public bool Switch_Music { get { return Switch_MusicOrDefault(false); } set { _api.Set("Switch_Music", value); _mem_Switch_Music = value; _loaded_Switch_Music = true; } }
    public bool Switch_MusicOrDefault(bool defaultValue) { if (!_loaded_Switch_Music) { _mem_Switch_Music = _api.Get<bool>("Switch_Music", defaultValue); _loaded_Switch_Music = true; } return _mem_Switch_Music; }
    public bool Switch_MusicQuery(out bool value) { if (_loaded_Switch_Music) { value = _mem_Switch_Music; return true; } if (_api.TryGet("Switch_Music", out value)) { _mem_Switch_Music = value; _loaded_Switch_Music = true; return true; } value = default(bool); return false; }
    public bool Switch_MusicExists() { return _api.HasKey("Switch_Music"); }
    public void Switch_MusicRemove() { _loaded_Switch_Music = false; _mem_Switch_Music = default(bool); _api.Remove("Switch_Music"); }

    // ------------------------------------------------------------------
    // Switch_Vibrator — bool, 默认 default(bool)
    // ------------------------------------------------------------------

    private bool _mem_Switch_Vibrator;
    private bool _loaded_Switch_Vibrator;
    /// <summary>
    /// A bool key like Switch_Music, with its own cache and flag.
    /// </summary>
    public bool Switch_Vibrator { get { return Switch_VibratorOrDefault(false); } set { _api.Set("Switch_Vibrator", value); _mem_Switch_Vibrator = value; _loaded_Switch_Vibrator = true; } }
    public bool Switch_VibratorOrDefault(bool defaultValue) { if (!_loaded_Switch_Vibrator) { _mem_Switch_Vibrator = _api.Get<bool>("Switch_Vibrator", defaultValue); _loaded_Switch_Vibrator = true; } return _mem_Switch_Vibrator; }
    public bool Switch_VibratorQuery(out bool value) { if (_loaded_Switch_Vibrator) { value = _mem_Switch_Vibrator; return true; } if (_api.TryGet("Switch_Vibrator", out value)) { _mem_Switch_Vibrator = value; _loaded_Switch_Vibrator = true; return true; } value = default(bool); return false; }
    public bool Switch_VibratorExists() { return _api.HasKey("Switch_Vibrator"); }
    public void Switch_VibratorRemove() { _loaded_Switch_Vibrator = false; _mem_Switch_Vibrator = default(bool); _api.Remove("Switch_Vibrator"); }

    // ------------------------------------------------------------------
    // TempPos — Vector3, 默认 default(UnityEngine.Vector3)
    // ------------------------------------------------------------------

    private UnityEngine.Vector3 _mem_TempPos;
    private bool _loaded_TempPos;
    /// <summary>
    /// An absent key reads as default(Vector3), the zero vector (0, 0, 0), which is also a valid
    /// position. TempPosExists or TempPosQuery distinguishes the two.
    /// </summary>
    public UnityEngine.Vector3 TempPos { get { return TempPosOrDefault(default(UnityEngine.Vector3)); } set { _api.Set("TempPos", value); _mem_TempPos = value; _loaded_TempPos = true; } }
    public UnityEngine.Vector3 TempPosOrDefault(UnityEngine.Vector3 defaultValue) { if (!_loaded_TempPos) { _mem_TempPos = _api.Get<UnityEngine.Vector3>("TempPos", defaultValue); _loaded_TempPos = true; } return _mem_TempPos; }
    /// <summary>
    /// The Vector3 is copied into the cache as a struct, so later changes to the caller's variable
    /// do not affect the cached value.
    /// </summary>
    public bool TempPosQuery(out UnityEngine.Vector3 value) { if (_loaded_TempPos) { value = _mem_TempPos; return true; } if (_api.TryGet("TempPos", out value)) { _mem_TempPos = value; _loaded_TempPos = true; return true; } value = default(UnityEngine.Vector3); return false; }
    public bool TempPosExists() { return _api.HasKey("TempPos"); }
    public void TempPosRemove() { _loaded_TempPos = false; _mem_TempPos = default(UnityEngine.Vector3); _api.Remove("TempPos"); }

    // ------------------------------------------------------------------
    // UAVUnlock — bool, 默认 default(bool)
    // ------------------------------------------------------------------

    private bool _mem_UAVUnlock;
    private bool _loaded_UAVUnlock;
    /// <summary>
    /// A bool key that falls back to false, with the usual loaded-flag caching.
    /// </summary>
    public bool UAVUnlock { get { return UAVUnlockOrDefault(false); } set { _api.Set("UAVUnlock", value); _mem_UAVUnlock = value; _loaded_UAVUnlock = true; } }
    public bool UAVUnlockOrDefault(bool defaultValue) { if (!_loaded_UAVUnlock) { _mem_UAVUnlock = _api.Get<bool>("UAVUnlock", defaultValue); _loaded_UAVUnlock = true; } return _mem_UAVUnlock; }
    public bool UAVUnlockQuery(out bool value) { if (_loaded_UAVUnlock) { value = _mem_UAVUnlock; return true; } if (_api.TryGet("UAVUnlock", out value)) { _mem_UAVUnlock = value; _loaded_UAVUnlock = true; return true; } value = default(bool); return false; }
    public bool UAVUnlockExists() { return _api.HasKey("UAVUnlock"); }
    /// <summary>
    /// The flag is cleared before the adapter removal. A following read asks the adapter again
    /// instead of returning the removed value.
    /// </summary>
    public void UAVUnlockRemove() { _loaded_UAVUnlock = false; _mem_UAVUnlock = default(bool); _api.Remove("UAVUnlock"); }

    // ------------------------------------------------------------------
    // WS_FishMat — 按 int 后缀, 字典
    // ------------------------------------------------------------------

    private Dictionary<int, DORLABEX.Math.HugeNum> _mem_WS_FishMat;
    /// <summary>
    /// Each int index has its own HugeNum, and a missing index reads as default(HugeNum).
    /// </summary>
    public DORLABEX.Math.HugeNum WS_FishMatGet(int suffix) { return WS_FishMatOrDefault(suffix, default(DORLABEX.Math.HugeNum)); }
    public void WS_FishMatSet(int suffix, DORLABEX.Math.HugeNum value)
    {
        if (_mem_WS_FishMat == null) _mem_WS_FishMat = new Dictionary<int, DORLABEX.Math.HugeNum>();
        _mem_WS_FishMat[suffix] = value;
        // WS_FishMatSet(4, n) caches n at index 4 and writes the adapter key "WS_FishMat-4".
        _api.Set("WS_FishMat-" + suffix.ToString(), value);
    }
    public DORLABEX.Math.HugeNum WS_FishMatOrDefault(int suffix, DORLABEX.Math.HugeNum defaultValue)
    {
        DORLABEX.Math.HugeNum _cv; if (_mem_WS_FishMat != null && _mem_WS_FishMat.TryGetValue(suffix, out _cv)) return _cv;
        DORLABEX.Math.HugeNum v;
        if (_api.TryGet("WS_FishMat-" + suffix.ToString(), out v))
        {
            if (_mem_WS_FishMat == null) _mem_WS_FishMat = new Dictionary<int, DORLABEX.Math.HugeNum>();
            _mem_WS_FishMat[suffix] = v; return v;
        }
        // Absent indices return the caller's fallback and are not cached, so every later call for
        // them asks the adapter again.
        return defaultValue;
    }
    public bool WS_FishMatQuery(int suffix, out DORLABEX.Math.HugeNum value)
    {
        if (_mem_WS_FishMat != null && _mem_WS_FishMat.TryGetValue(suffix, out value)) return true;
        if (_api.TryGet("WS_FishMat-" + suffix.ToString(), out value))
        {
            if (_mem_WS_FishMat == null) _mem_WS_FishMat = new Dictionary<int, DORLABEX.Math.HugeNum>();
            _mem_WS_FishMat[suffix] = value; return true;
        }
        value = default(DORLABEX.Math.HugeNum); return false;
    }
    public bool WS_FishMatExists(int suffix) { return _api.HasKey("WS_FishMat-" + suffix.ToString()); }
    public void WS_FishMatRemove(int suffix)
    {
        if (_mem_WS_FishMat != null) _mem_WS_FishMat.Remove(suffix);
        // Removes one index from the cache and from the adapter. Other indices are left as they
        // are.
        _api.Remove("WS_FishMat-" + suffix.ToString());
    }

    // ------------------------------------------------------------------
    // WS_Levles — 按 int 后缀, 字典
    // ------------------------------------------------------------------

    private Dictionary<int, int> _mem_WS_Levles;
    /// <summary>
    /// Example: after WS_LevlesSet(2, 7), WS_LevlesGet(2) returns 7 from the cache without reaching
    /// the adapter. WS_LevlesGet(5), with nothing stored for 5, misses both and returns 0, and
    /// nothing is cached for 5.
    /// </summary>
    public int WS_LevlesGet(int suffix) { return WS_LevlesOrDefault(suffix, 0); }
    public void WS_LevlesSet(int suffix, int value)
    {
        if (_mem_WS_Levles == null) _mem_WS_Levles = new Dictionary<int, int>();
        _mem_WS_Levles[suffix] = value;
        // The key built for index 2 is "WS_Levles-2", and it is written after the cache is
        // updated.
        _api.Set("WS_Levles-" + suffix.ToString(), value);
    }
    /// <summary>
    /// Like the other suffix groups, a hit in the adapter is cached but a miss is not, so the cache
    /// holds only indices that were set or found in the adapter.
    /// </summary>
    public int WS_LevlesOrDefault(int suffix, int defaultValue)
    {
        int _cv; if (_mem_WS_Levles != null && _mem_WS_Levles.TryGetValue(suffix, out _cv)) return _cv;
        int v;
        if (_api.TryGet("WS_Levles-" + suffix.ToString(), out v))
        {
            if (_mem_WS_Levles == null) _mem_WS_Levles = new Dictionary<int, int>();
            _mem_WS_Levles[suffix] = v; return v;
        }
        // Returns the caller's fallback for an index found nowhere, without storing it anywhere.
        return defaultValue;
    }
    public bool WS_LevlesQuery(int suffix, out int value)
    {
        if (_mem_WS_Levles != null && _mem_WS_Levles.TryGetValue(suffix, out value)) return true;
        if (_api.TryGet("WS_Levles-" + suffix.ToString(), out value))
        {
            if (_mem_WS_Levles == null) _mem_WS_Levles = new Dictionary<int, int>();
            _mem_WS_Levles[suffix] = value; return true;
        }
        value = default(int); return false;
    }
    public bool WS_LevlesExists(int suffix) { return _api.HasKey("WS_Levles-" + suffix.ToString()); }
    /// <summary>
    /// The cache entry is dropped before the adapter removal, so the next read of that index goes
    /// through to the adapter.
    /// </summary>
    public void WS_LevlesRemove(int suffix)
    {
        if (_mem_WS_Levles != null) _mem_WS_Levles.Remove(suffix);
        _api.Remove("WS_Levles-" + suffix.ToString());
    }

    // ------------------------------------------------------------------
    // WS_Product — 按 int 后缀, 字典
    // ------------------------------------------------------------------

    private Dictionary<int, DORLABEX.Math.HugeNum> _mem_WS_Product;
    /// <summary>
    /// A HugeNum per int index, with the same cache-then-adapter lookup as WS_FishMat but kept in a
    /// separate cache and under a separate key prefix.
    /// </summary>
    public DORLABEX.Math.HugeNum WS_ProductGet(int suffix) { return WS_ProductOrDefault(suffix, default(DORLABEX.Math.HugeNum)); }
    public void WS_ProductSet(int suffix, DORLABEX.Math.HugeNum value)
    {
        if (_mem_WS_Product == null) _mem_WS_Product = new Dictionary<int, DORLABEX.Math.HugeNum>();
        _mem_WS_Product[suffix] = value;
        // Keys take the form "WS_Product-" plus the index digits. The cache is written first and
        // the adapter second.
        _api.Set("WS_Product-" + suffix.ToString(), value);
    }
    public DORLABEX.Math.HugeNum WS_ProductOrDefault(int suffix, DORLABEX.Math.HugeNum defaultValue)
    {
        DORLABEX.Math.HugeNum _cv; if (_mem_WS_Product != null && _mem_WS_Product.TryGetValue(suffix, out _cv)) return _cv;
        DORLABEX.Math.HugeNum v;
        if (_api.TryGet("WS_Product-" + suffix.ToString(), out v))
        {
            if (_mem_WS_Product == null) _mem_WS_Product = new Dictionary<int, DORLABEX.Math.HugeNum>();
            _mem_WS_Product[suffix] = v; return v;
        }
        return defaultValue;
    }
    public bool WS_ProductQuery(int suffix, out DORLABEX.Math.HugeNum value)
    {
        if (_mem_WS_Product != null && _mem_WS_Product.TryGetValue(suffix, out value)) return true;
        if (_api.TryGet("WS_Product-" + suffix.ToString(), out value))
        {
            if (_mem_WS_Product == null) _mem_WS_Product = new Dictionary<int, DORLABEX.Math.HugeNum>();
            _mem_WS_Product[suffix] = value; return true;
        }
        value = default(DORLABEX.Math.HugeNum); return false;
    }
    public bool WS_ProductExists(int suffix) { return _api.HasKey("WS_Product-" + suffix.ToString()); }
    public void WS_ProductRemove(int suffix)
    {
        if (_mem_WS_Product != null) _mem_WS_Product.Remove(suffix);
        _api.Remove("WS_Product-" + suffix.ToString());
    }

    // ------------------------------------------------------------------
    // WS_Stages — 按 int 后缀, 字典
    // ------------------------------------------------------------------

    private Dictionary<int, int> _mem_WS_Stages;
    /// <summary>
    /// An int per index, read with a 0 fallback. The cache and key prefix are separate from
    /// WS_Levles even though the value types match.
    /// </summary>
    public int WS_StagesGet(int suffix) { return WS_StagesOrDefault(suffix, 0); }
    public void WS_StagesSet(int suffix, int value)
    {
        if (_mem_WS_Stages == null) _mem_WS_Stages = new Dictionary<int, int>();
        _mem_WS_Stages[suffix] = value;
        // The stored key for index i is "WS_Stages-" followed by i.ToString().
        _api.Set("WS_Stages-" + suffix.ToString(), value);
    }
    public int WS_StagesOrDefault(int suffix, int defaultValue)
    {
        int _cv; if (_mem_WS_Stages != null && _mem_WS_Stages.TryGetValue(suffix, out _cv)) return _cv;
        int v;
        if (_api.TryGet("WS_Stages-" + suffix.ToString(), out v))
        {
            if (_mem_WS_Stages == null) _mem_WS_Stages = new Dictionary<int, int>();
            _mem_WS_Stages[suffix] = v; return v;
        }
        return defaultValue;
    }
    public bool WS_StagesQuery(int suffix, out int value)
    {
        if (_mem_WS_Stages != null && _mem_WS_Stages.TryGetValue(suffix, out value)) return true;
        if (_api.TryGet("WS_Stages-" + suffix.ToString(), out value))
        {
            if (_mem_WS_Stages == null) _mem_WS_Stages = new Dictionary<int, int>();
            _mem_WS_Stages[suffix] = value; return true;
        }
        value = default(int); return false;
    }
    public bool WS_StagesExists(int suffix) { return _api.HasKey("WS_Stages-" + suffix.ToString()); }
    public void WS_StagesRemove(int suffix)
    {
        if (_mem_WS_Stages != null) _mem_WS_Stages.Remove(suffix);
        _api.Remove("WS_Stages-" + suffix.ToString());
    }

    // ------------------------------------------------------------------
    // WS_States — 按 int 后缀, 字典
    // ------------------------------------------------------------------

    private Dictionary<int, WSState> _mem_WS_States;
    /// <summary>
    /// The fallback for an index found nowhere is WSState.None, while a failed WS_StatesQuery sets
    /// default(WSState). The two match only if None has the underlying value 0.
    /// </summary>
    public WSState WS_StatesGet(int suffix) { return WS_StatesOrDefault(suffix, WSState.None); }
    public void WS_StatesSet(int suffix, WSState value)
    {
        if (_mem_WS_States == null) _mem_WS_States = new Dictionary<int, WSState>();
        _mem_WS_States[suffix] = value;
        // Each index's state is stored separately under "WS_States-" plus the index.
        _api.Set("WS_States-" + suffix.ToString(), value);
    }
    public WSState WS_StatesOrDefault(int suffix, WSState defaultValue)
    {
        WSState _cv; if (_mem_WS_States != null && _mem_WS_States.TryGetValue(suffix, out _cv)) return _cv;
        WSState v;
        if (_api.TryGet("WS_States-" + suffix.ToString(), out v))
        {
            if (_mem_WS_States == null) _mem_WS_States = new Dictionary<int, WSState>();
            _mem_WS_States[suffix] = v; return v;
        }
        // A missing index returns the fallback without caching it.
        return defaultValue;
    }
    public bool WS_StatesQuery(int suffix, out WSState value)
    {
        if (_mem_WS_States != null && _mem_WS_States.TryGetValue(suffix, out value)) return true;
        if (_api.TryGet("WS_States-" + suffix.ToString(), out value))
        {
            if (_mem_WS_States == null) _mem_WS_States = new Dictionary<int, WSState>();
            _mem_WS_States[suffix] = value; return true;
        }
        value = default(WSState); return false;
    }
    public bool WS_StatesExists(int suffix) { return _api.HasKey("WS_States-" + suffix.ToString()); }
    /// <summary>
    /// Clears one index from the cache and then from the adapter.
    /// </summary>
    public void WS_StatesRemove(int suffix)
    {
        if (_mem_WS_States != null) _mem_WS_States.Remove(suffix);
        _api.Remove("WS_States-" + suffix.ToString());
    }

    /// <summary>
    /// Lists the forty-two names used by this class, one for each scalar key and one for each
    /// suffix group. For the eight groups, the entry is the bare prefix, while the adapter holds
    /// one key per suffix, such as "SkinStates-3". The array is not a complete list of the adapter
    /// keys actually stored.
    /// </summary>
    public static readonly string[] AllKeys = new string[] { "ADBUFF_Timer", "AppVerLog", "Boat_Fish", "Boat_FishDic", "BoatStates", "BoatWeaponID", "BoatWeaponLevel", "CurrentExp", "CurSkinID", "DL_GraphQuality", "FactoryLevel", "FC_Bot_FishMaterial", "FC_Fish", "FC_FishMaterial", "FishCdData", "FishPondLevel", "FishRespawnLeaveTime", "FishRespawnWait", "FishSpawnables", "FlockData", "FreighterID", "FreighterLevel", "GD_Open", "GD_Over", "GD_Step", "GemCount", "GoldCount", "LogoutTime", "OfflineTotalTime", "RodCount", "RunningTime", "SkinStates", "StructData", "Switch_Music", "Switch_Vibrator", "TempPos", "UAVUnlock", "WS_FishMat", "WS_Levles", "WS_Product", "WS_Stages", "WS_States" };
}
}
