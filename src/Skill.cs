/*
 * Drives a character's skill choice in battle. It indexes the inspector-set skills by hash id and
 * by animation trigger, then builds cyclic offensive and defensive lists in the order the two
 * trigger lists give. A cooldown tick gates skill use: Update advances it each frame, scaled by
 * attack-speed buffs, CanUse compares a skill's delay against it, and UseSkill restarts it from
 * zero. At Start both lists are seeked to a starting position that is random when enabled,
 * recorded into the replay data, or read back from it during playback, so a replay starts each
 * character on the same skills.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Sirenix.OdinInspector;

public class Skill : MonoBehaviour {
	public const float RangeMelee		= 1;
	public const float RangeRanged		= 9;
	public const float RangeCharge		= 5;

	[SerializeField] Transform _launchpadFront;
	[SerializeField] Transform _launchpadTop;
	[SerializeField] bool _randomSeek = false;
	[SerializeField, ValueDropdown("TriggerOrderValues")] List<AnimTrigger> _aggressiveOrder = new List<AnimTrigger>();
	[SerializeField, ValueDropdown("TriggerOrderValues")] List<AnimTrigger> _defensiveOrder = new List<AnimTrigger>();
	[SerializeField] List<SkillModel> _skills = new List<SkillModel>();
              
	BattleTimeManager _timeManager;
	ReplayManager _replayManager;
	Dictionary<int, SkillModel> _skillById = new Dictionary<int, SkillModel>();

	CircleList<SkillModel> _offensiveSkills = new CircleList<SkillModel>(CircleList<SkillModel>.FixType.Reset);
	CircleList<SkillModel> _defensiveSkills = new CircleList<SkillModel>(CircleList<SkillModel>.FixType.Reset);

	Battle _battle;
	Character _character;
	SkillModel _skillUsing;
	int _charUid = 0;
	float _delayTick = 0.0f;
	
	void Awake() {
		_timeManager = BattleTimeManager.Instance;
		_battle = Battle.Instance;
		_replayManager = ReplayManager.Instance;
		_character = GetComponent<Character>();
		
		// setup lanchpad
		if(_launchpadFront == null && _launchpadTop != null) {
			_launchpadFront = _launchpadTop;
		} else if(_launchpadTop == null && _launchpadFront != null) {
			_launchpadTop = _launchpadFront;
		} else if(_launchpadFront == null && _launchpadTop == null) {
			Log.LogE(string.Format("Launchpad is null, reference is front of {0}", name));			
		} 
	}

	void Start() {
		SetupSkills();
	}

	void Update() {
		float delayScale = 0.0f;

		// attack speed buffs scale the delay ticking
		if(_character != null) {
			List<Buffstat> buffstats = _character.GetBuffstats();
			for(int i = 0; i < buffstats.Count; ++i) {
				Buffstat buffstat = buffstats[i];
				if(buffstat.Type == BuffType.AtkSpeed) {
					delayScale += buffstat.Value;
				}
			}
		}

		// The speed multiplier is 1 plus the sum of all AtkSpeed buff values: buffs of 0.2 and 0.3
		// make the tick run 1.5 times as fast, so a 3 second delay clears after 2 seconds of
		// battle time.
		_delayTick += _timeManager.DeltaTime * (1 + delayScale);
	}

	public List<SkillModel> SkillModels {
		get { return _skills; }
	}

	public SkillModel FirstSkill {
		get {
			if(_skills.Count > 0) {
				SkillModel skillModel = _skills[0];
				return skillModel;
			}
			return null;
		}
	}

	public SkillModel OffensiveSkill {
		get {
			SkillModel skillModel = _offensiveSkills.Top();
			return skillModel;
		}
	}

	public SkillModel DefensiveSkill {
		get {
			SkillModel skillModel = _defensiveSkills.Top();
			return skillModel;
		}
	}

	public void ResetDelayTick_ForNextTurn() {
		// A tick this large satisfies CanUse for any skill whose delay is below it, so the
		// character can act at once on the next turn.
		_delayTick = 99999.0f;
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
		// Keys are the hash ids cached in SetupSkills, not the string skill ids; an unknown id
		// yields null.
		_skillById.TryGetValue(skillId, out skillModel);
		return skillModel;
	}
	
	public SkillModel GetSkill(string skillId) {
		for(int i = 0, num = _skills.Count; i < num; ++i) {
			SkillModel skillModel = _skills[i];
			if(skillModel._skillId == skillId) {
				return skillModel;
			}
		}
		return null;
	}

	public SkillModel GetSkill(AnimTrigger animTrigger) {
		// Returns the first skill in inspector order with this trigger, the same one SetupSkills
		// keeps for the order lists.
		for(int i = 0, num = _skills.Count; i < num; ++i) {
			SkillModel skillModel = _skills[i];
			if(skillModel._animTrigger == animTrigger) {
				return skillModel;
			}
		}
		return null;
	}

	public bool CanUse(SkillModel skillModel) {
		return (skillModel._delay <= _delayTick);
	}

	public void UseSkill(SkillModel skillModel) {
		_skillUsing = skillModel;
		// Restarting from zero makes the next skill wait its full delay, shortened only by buffs
		// through Update.
		_delayTick = 0.0f;
	}

	public SkillModel UsingSkill() {
		return _skillUsing;
	}
	
	public Vector3 GetLaunchpad(LaunchpadType launchpadType) {
		Vector3 pos = Vector3.zero;
		if(launchpadType == LaunchpadType.Top) {
			pos = _launchpadTop.position;
		} else {
			pos = _launchpadFront.position;
		}
		return pos;
	}

	void SetupSkills() {
		Dictionary<AnimTrigger, SkillModel> animTriggerDict = new Dictionary<AnimTrigger, SkillModel>();
		for(int i = 0, num = _skills.Count; i < num; ++i) {
			SkillModel skillModel = _skills[i];
			string skillId = skillModel._skillId;
			int hashId = skillModel._hashId;
			AnimTrigger animTrigger = skillModel._animTrigger;
			// A stored hash id of 0 is treated as unset and is generated here before caching.
			if(hashId == 0) {
				hashId = skillModel.GenHashId();
			}
			
			// caching index in dictionary
			_skillById.Add(hashId, skillModel);
			// Only the first skill per trigger is kept, so later skills sharing a trigger never
			// enter the order lists; the Add above throws if two skills share a hash id.
			if(!animTriggerDict.ContainsKey(animTrigger)) {
				animTriggerDict.Add(animTrigger, skillModel);
			}
		}

		// register offensive skills depend on _aggressiveOrder
		int offensiveOrderNum = _aggressiveOrder.Count;
		int defensiveOrderNum = _defensiveOrder.Count;
		for(int i = 0; i < offensiveOrderNum; ++i) {
			AnimTrigger animTrigger = _aggressiveOrder[i];
			SkillModel skillModel = null;
			animTriggerDict.TryGetValue(animTrigger, out skillModel);
			// Triggers with no matching skill, or whose skill has an empty id, are skipped, so a
			// built list can be shorter than its order list.
			if(skillModel != null && !string.IsNullOrEmpty(skillModel._skillId)) {
				_offensiveSkills.Push(skillModel);
			}
		}

		// register defensive skills depend on _defensiveOrder
		for(int i = 0; i < defensiveOrderNum; ++i) {
			AnimTrigger animTrigger = _defensiveOrder[i];
			SkillModel skillModel = null;
			animTriggerDict.TryGetValue(animTrigger, out skillModel);
			if(skillModel != null && !string.IsNullOrEmpty(skillModel._skillId)) {
				_defensiveSkills.Push(skillModel);
			}
		}
		
		// reset delay ticking
		ResetDelayTick_ForNextTurn();
		
		// seeking - use random seeking at the header
		// then if replaying we will use pb for re-seeking otherwise we'll random seek from the header
		int offensiveSeek = 0;
		int defensiveSeek = 0;
		// Random.Range with int arguments excludes the upper bound, so a seek falls between 0 and
		// the built list's count minus one; without random seeking both lists start at 0.
		if(Configs.USE_RANDOM_VAR && _randomSeek) {
			offensiveSeek = Random.Range(0, _offensiveSkills.Count);
			defensiveSeek = Random.Range(0, _defensiveSkills.Count);
		}
		
		// replay listener
		if(_replayManager != null) {
			bool record = _replayManager.ReplayMode == ReplayMode.Record;
			bool playback = _replayManager.ReplayMode == ReplayMode.Playback;
			// Seeks are stored under _charUid, so SetCharUid must run before Start; otherwise
			// every character records and looks up uid 0.
			if(record) {
				PB.RGlobalData globalData = _replayManager.GlobalData;
				PB.RSkillSeek skillSeek = new PB.RSkillSeek();
				skillSeek.CharId = _charUid;
				skillSeek.OffensiveSeek = offensiveSeek;
				skillSeek.DefensiveSeek = defensiveSeek;
				globalData.SkillSeeks.Add(skillSeek);
			} else if(playback) {
				PB.RGlobalData globalData = _replayManager.GlobalData;
				PB.RSkillSeek skillSeek = ReplayUtils.GetSkillSeek(_charUid, globalData.SkillSeeks);
				// If the playback data has no entry for this character, the seeks chosen above are
				// kept.
				if(skillSeek != null) {
					offensiveSeek = skillSeek.OffensiveSeek;
					defensiveSeek = skillSeek.DefensiveSeek;
				}
			}
		}

		_offensiveSkills.Seek(offensiveSeek);
		_defensiveSkills.Seek(defensiveSeek);
	}
}
