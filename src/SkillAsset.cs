/*
 * Names a skill: the asset's name is the skill id that a SkillModel carries in _skillId, so an AI
 * finds the skill on its character with Skill.GetSkill(asset.name).
 */
using Sirenix.OdinInspector;

public class SkillAsset : SerializedScriptableObject
{
}
