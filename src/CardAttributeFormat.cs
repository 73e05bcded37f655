/*
 * Data asset describing how a card attribute is shown: an icon, a display name, a phrase, a growth
 * rate and a suffix, laid out side by side in the Odin inspector.
 */
using UnityEngine;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using TMPro;

public class CardAttributeFormat : SerializedScriptableObject
{
		[HorizontalGroup ("Split", 0.1f)]
		[HideLabel]
		[PreviewField]
		public Sprite icon;

		[BoxGroup ("Split/Right", false)]
		[HideLabel]
		[SuffixLabel ("name", true)]
		public string displayName;

		[BoxGroup ("Split/Right", false)]
		[HideLabel]
		[SuffixLabel ("phrase", true)]
		public string phrase;

		[BoxGroup ("Split/Right", ShowLabel = true)]
		public float grownRate;

		[BoxGroup ("Split/Right", ShowLabel = true)]
		public string suffix;
}
