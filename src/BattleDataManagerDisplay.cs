/*
 * Inspector view, live in edit mode, for editing the attacker and defender armies of the battle
 * data manager. On every inspector change, both editor armies are converted into battle armies and
 * stored for the player and enemy teams. RestoreArmy and RestoreChar copy battle data the other
 * way, back into the editor slots. GetManager and SetManager let generic code read or swap the
 * manager through IManagerDisplay.
 */
using Sirenix.OdinInspector;
using UnityEngine;

[ExecuteInEditMode]
public class BattleDataManagerDisplay : SerializedMonoBehaviour, IManagerDisplay
{
	[SerializeField][HideLabel]
	private BattleDataManager _battleDataManager;
	public BattleDataManager BattleDataManager { get { return _battleDataManager; } set { _battleDataManager = value; } }

	[HorizontalGroup("Split")]
	[BoxGroup("Split/Attacker")]
	[HideLabel]
	public ArmyData_Editor Attacker;
	[BoxGroup("Split/Defender")]
	[HideLabel]
	public ArmyData_Editor Defender;

	/// <summary>
	/// Unassigned, it takes the manager DataManagement holds; with none yet an edit changes nothing.
	/// </summary>
	private void OnValidate()
	{
		UpdateBattleData();
	}

	private void UpdateBattleData()
	{
		if (_battleDataManager == null && DataManagement.Instance != null)
		{
			_battleDataManager = DataManagement.Instance.BattleDataManager;
		}
		if (_battleDataManager == null)
		{
			return;
		}
		// The attacker is always stored as Team.Player and the defender as Team.Enemy.
		BattleDataManager.SetArmyData(new ArmyData_Battle(Attacker), Team.Player);
		BattleDataManager.SetArmyData(new ArmyData_Battle(Defender), Team.Enemy);
	}

	public IManager GetManager()
	{
		return _battleDataManager;
	}

	public void SetManager(IManager manager)
	{
		// Throws InvalidCastException for any non-null manager that is not a BattleDataManager.
		_battleDataManager = (BattleDataManager)manager;
	}

	private void RestoreArmy(ArmyData_Battle armyBattle, ArmyData_Editor armyEditor)
	{
		// Generals go to Gen and soldiers go to Inf, Skr or Cav by class, while any other type or
		// class is skipped. When several characters map to the same slot, the last one overwrites
		// the earlier ones.
		foreach(CharData_Battle charData in armyBattle.charDatas)
		{
			if(charData._charType == CharType.General)
			{
				RestoreChar(charData, armyEditor.Gen);
			}
			else if(charData._charType == CharType.Troop)
			{
				if(charData._charClass == CharClass.Inf)
				{
					RestoreChar(charData, armyEditor.Inf);
				}
				else if (charData._charClass == CharClass.Skr)
				{
					RestoreChar(charData, armyEditor.Skr);
				}
				else if (charData._charClass == CharClass.Cav)
				{
					RestoreChar(charData, armyEditor.Cav);
				}
			}
		}

		// The advisor is held outside charDatas, so it is restored separately.
		RestoreChar(armyBattle.advisorData, armyEditor.Adv);
	}

	private void RestoreChar(CharData_Battle charDataBattle, CharData_Editor charDataEditor)
    {
		charDataEditor.Id = charDataBattle._charId;
		charDataEditor.Lvl = charDataBattle._level;
		charDataEditor.Qty = charDataBattle._quantity;
		// Both refreshes run only after the id, level and quantity are all set, so they see the
		// new values.
		charDataEditor.UpdateSprite();
		charDataEditor.UpdateTotal();
	}
}
