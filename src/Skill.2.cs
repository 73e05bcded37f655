/*
 * Holds a character's skills and picks which to use. Start builds a map by hash id and two
 * rotations, offensive and defensive, by walking the configured trigger orders and matching each
 * trigger to the first skill that uses it. One shared tick, advanced by battle time and zeroed by
 * UseSkill, tells CanUse whether a skill's delay has passed. Each rotation's starting offset can
 * be randomised; the offsets are written into replay data or read back from it by character uid,
 * so SetCharUid must run before Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class Skill : MonoBehaviour {

    public const float      RangeMelee = 1;
    public const float      RangeRanged = 9;
    public const float      RangeCharge = 5;

    [SerializeField]
    private Transform   _launchpadFront = null;
    [SerializeField]
    private Transform   _launchpadTop = null;
    
    private BattleTimeManager   _timeManager = null;
    private ReplayManager       _replayManager = null;
    private Battle              _battle = null;

    /// <summary>
    /// Set by UseSkill and returned by UsingSkill.
    /// </summary>
    private SkillModel          _skillUsing = null;
    [SerializeField]
    private bool                _randomSeek;

    /// <summary>
    /// Keys this character's entry in the replay data.
    /// </summary>
    private int _charUid;

    private float _delayTick = 0;

    private void Awake() {
        _timeManager = BattleTimeManager.Instance;
        _battle = Battle.Instance;
        _replayManager = ReplayManager.Instance;

        // When only one launch point is configured it stands in for both, so either launchpad type
        // resolves to it.
        if (_launchpadFront==null && _launchpadTop!=null) {
            _launchpadFront = _launchpadTop;
        } else if (_launchpadTop == null && _launchpadFront != null) {
            _launchpadTop = _launchpadFront;
        }

    }

    // Use this for initialization
    private void Start() {
        SetupSkills();
    }

    // Update is called once per frame
    private void Update() {
        // The tick grows every frame, so it measures battle time since the last UseSkill.
        _delayTick += _timeManager.DeltaTime;
    }

    [Sirenix.OdinInspector.ValueDropdown("TriggerOrderValues")]
    [SerializeField]
    private List<AnimTrigger> _aggressiveOrder = new List<AnimTrigger>();
    [Sirenix.OdinInspector.ValueDropdown("TriggerOrderValues")]
    [SerializeField]
    private List<AnimTrigger> _defensiveOrder = new List<AnimTrigger>();
    [SerializeField]
    private List<SkillModel> _skills = new List<SkillModel>();
    public List<SkillModel> SkillModels {
        get {
            return _skills;
        }
    }
    /// <summary>
    /// Filled in SetupSkills, keyed by each skill's hash id.
    /// </summary>
    private Dictionary<int, SkillModel> _skillById =
      new Dictionary<int, SkillModel>();
    public SkillModel FirstSkill {
        get {
            if (_skills.Count > 0) {
                SkillModel skillModel = _skills[0];
                return skillModel;
            }
            return null;
        }
    }

    // Order
    private CircleList<SkillModel>  _offensiveSkills =
        new CircleList<SkillModel>(CircleList<SkillModel>.FixType.Reset);
    private CircleList<SkillModel>  _defensiveSkills =
        new CircleList<SkillModel>(CircleList<SkillModel>.FixType.Reset);
    /// <summary>
    /// The current skill of each rotation, advanced by MoveNextOffensive or MoveNextDefensive; both
    /// rotations are filled only in Start.
    /// </summary>
    public SkillModel OffensiveSkill {
        get {
            SkillModel skillModel = (SkillModel)_offensiveSkills.Top();
            return skillModel;
        }
    }
    public SkillModel DefensiveSkill {
        get {
            SkillModel skillModel = (SkillModel)_defensiveSkills.Top();
            return skillModel;
        }
    }

    public void ResetDelayTick_ForNextTurn() {
        // A very large tick makes CanUse true for any delay up to 99999, so the next turn can pick
        // any skill at once.
        _delayTick = 99999;
    }

    public void SetCharUid(int charUid) {
        _charUid = charUid;
    }

    public void MoveNextOffensive() {
        _offensiveSkills.Next();
    }
    public void MoveNextDefensive() {
        _defensiveSkills.Next();
    }

    public SkillModel GetSkill(int skillId) {
        SkillModel skillModel = null;
        // Returns null when no skill has this hash id, including before Start fills the map.
        _skillById.TryGetValue(skillId, out skillModel);
        return skillModel;
    }

    public SkillModel GetSkill(string skillId) {
        SkillModel skillModel = null;
        // A linear scan that returns the first skill with this string id, or null; the trigger
        // overload below works the same way.
        for (int i = 0, n = _skills.Count; i < n; i++) {
            SkillModel tmpSkillModel = _skills[i];
            if (tmpSkillModel._skillId == skillId) {
                skillModel = tmpSkillModel;
                break;
            }
        }

        return skillModel;
    }

    public SkillModel GetSkill(AnimTrigger animTrigger) {
        SkillModel skillModel = null;
        for (int i = 0, n = _skills.Count; i < n; i++) {
            SkillModel tmpSkillModel = _skills[i];
            if (tmpSkillModel._animTrigger == animTrigger) {
                skillModel = tmpSkillModel;
                break;
            }
        }

        return skillModel;
    }

    public bool CanUse(SkillModel skillModel) {
        // For example, a delay of 1.5 with 2 seconds since the last UseSkill returns true.
        bool canUse = skillModel._delay <= _delayTick;

        return canUse;
    }

    public void UseSkill(SkillModel skillModel) {
        _skillUsing = skillModel;

        // Zeroing the shared tick makes every skill wait out its own delay again, not just the one
        // used.
        _delayTick = 0;
    }
    public SkillModel UsingSkill() {
        return _skillUsing;
    }

    public Vector3 GetLaunchpad(LaunchpadType launchpadType) {
        Vector3 shootPoint = Vector3.zero;
        if (launchpadType == LaunchpadType.Top) {
            // Reads the transform's current world position, so the point follows the character as
            // it moves.
            shootPoint = _launchpadTop.position;
        } else {
            shootPoint = _launchpadFront.position;
        }

        return shootPoint;
    }

    private void SetupSkills() {
        Dictionary<AnimTrigger, SkillModel> skillsMap = 
            new Dictionary<AnimTrigger, SkillModel>();

        for (int i = 0, n = _skills.Count; i < n; i++) {
            SkillModel skillModel = _skills[i];
            string skillId = skillModel._skillId;
            int hashId = skillModel._hashId;
            AnimTrigger animTrigger = skillModel._animTrigger;

            // A zero hash id means none was assigned, so one is generated and the returned value
            // keys the map.
            if (hashId == 0) { // Create hashId
                hashId = skillModel.GenHashId();
            }

            // Dictionary.Add throws on a repeated key, so every skill's hash id must be distinct.
            _skillById.Add(hashId, skillModel);

            // Only the first skill per trigger is kept, so later skills sharing a trigger never
            // enter the rotations.
            if (!skillsMap.ContainsKey(animTrigger)) {
                skillsMap.Add(animTrigger, skillModel);
            }
        }

        int aggressiveSize = _aggressiveOrder.Count;
        int defensiveSize = _defensiveOrder.Count;
        int offCount = 0;
        int defCount = 0;

        for (int i = 0; i < aggressiveSize; i++) {
            AnimTrigger animTrigger = _aggressiveOrder[i];
            SkillModel skillModel = null;
            skillsMap.TryGetValue(animTrigger, out skillModel);
            // Triggers with no skill, or whose skill has an empty string id, are skipped, so the
            // counts cover only pushed skills.
            if (skillModel != null &&
                !string.IsNullOrEmpty(skillModel._skillId)) {
                _offensiveSkills.Push(skillModel);
                offCount++;
            }
        }
        for (int i = 0; i < defensiveSize; i++) {
            AnimTrigger animTrigger = _defensiveOrder[i];
            SkillModel skillModel = null;
            skillsMap.TryGetValue(animTrigger, out skillModel);
            if (skillModel != null &&
                !string.IsNullOrEmpty(skillModel._skillId)) {
                _defensiveSkills.Push(skillModel);
                defCount++;
            }
        }

        // Starting with the tick maxed keeps the first turn from being held back by skill delays.
        ResetDelayTick_ForNextTurn();

        int offSeek = 0;
        int defSeek = 0;
        if (_randomSeek) {
            // Integer Random.Range excludes the maximum, so a count of 3 gives 0, 1 or 2, and an
            // empty list gives 0.
            offSeek = Random.Range(0, offCount);
            defSeek = Random.Range(0, defCount);
        }

        if (_replayManager != null) {
            // Recording stores this character's offsets; playback swaps in the recorded ones so a
            // replay rotates the same way, and keeps the local offsets when no record exists.
            bool needRecord = _replayManager.ReplayMode == ReplayMode.Record;
            bool needPlayback = _replayManager.ReplayMode == ReplayMode.Playback;

            if (needRecord) {
                PB.RGlobalData globalData = _replayManager.GlobalData;
                PB.RSkillSeek skillSeek = new PB.RSkillSeek();
                {
                    skillSeek.CharId = _charUid;
                    skillSeek.OffensiveSeek = offSeek;
                    skillSeek.DefensiveSeek = defSeek;
                }
                globalData.SkillSeeks.Add(skillSeek);
            } else if (needPlayback) {
                PB.RGlobalData globalData = _replayManager.GlobalData;
                PB.RSkillSeek rSkillSeek = 
                    ReplayUtils.GetSkillSeek(_charUid, globalData.SkillSeeks);
                if (rSkillSeek != null) {
                    offSeek = rSkillSeek.OffensiveSeek;
                    defSeek = rSkillSeek.DefensiveSeek;
                }
            }
        }
        // Moves each rotation's starting position to the chosen offset.
        _offensiveSkills.Seek(offSeek);
        _defensiveSkills.Seek(defSeek);
    }
}
