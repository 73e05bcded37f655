/*
 * Describes one card as a ScriptableObject holding its ids, rarity, names and description, edited
 * through Odin inspector tabs. CharClass and CharType are not stored but derived on each read from
 * the dot-separated segments of CharId. Both icon properties load a SpriteAsset from Resources on
 * first access and keep its sprite for later reads. The static Load fetches a card asset by id
 * from the folder named in Define.
 */
using System;
using UnityEngine;
using BRIVETO.Json;
using BRIVETO.ReferenceValue;
using Sirenix.OdinInspector;
using Sirenix.Serialization;

[Serializable]
public class CardAsset : ScriptableObject
{
		[TabGroup("Source")]
		[LabelWidth(80)]
		[OnValueChanged("Refresh")]
		[JsonIgnore("Server")]
		public StringAsset CardIdRef;

		[ReadOnly]
		[TabGroup("Info")]
		[LabelWidth(80)]
		public string CardId;

		[TabGroup("Source")]
		[LabelWidth(50)]
		[EnumToggleButtons]
		[Space(5)]
		public CardRarity Rarity;

		public bool Hidden;

		[TabGroup("Source")]
		[LabelWidth(80)]
		[JsonIgnore("Server")]
		[ReadOnly]
		public StringAsset CharIdRef;

		[ReadOnly]
		[TabGroup("Info")]
		[LabelWidth(80)]
		public string CharId;

		[TabGroup("Source")]
		[LabelWidth(80)]
		[JsonIgnore("Server")]
		[Space(5)]
		public string displayName;

		[TabGroup("Source")]
		[LabelWidth(80)]
		[JsonIgnore("Server")]
		[Space(5)]
		public string shortName;

		[TabGroup("Info")]
		[LabelWidth(80)]
		[JsonIgnore("Server")]
		public string Description;

		[TabGroup("Info")]
		[LabelWidth(80)]
		[ShowInInspector]
		public CharClass CharClass {
				get {
						// Only the second dot-separated segment of CharId decides the class, so a
						// non-empty CharId must contain at least one dot; for example "x.Cav.y"
						// yields Cav, while any other segment or an empty CharId yields None.
						if (!string.IsNullOrEmpty (CharId)) {
								switch (CharId.Split ('.') [1]) {
								case "Inf":
										return global::CharClass.Inf;
								case "Skr":
										return global::CharClass.Skr;
								case "Cav":
										return global::CharClass.Cav;
								default:
										return global::CharClass.None;
								}
						}
						return global::CharClass.None;
				}

		}

		[TabGroup("Info")]
		[LabelWidth(80)]
		[ShowInInspector]
		public CharType CharType {
				get {
						if (!string.IsNullOrEmpty (CharId)) {
								// The first segment is lowercased before it is compared with
								// Define's lowercase names; an empty CharId or a segment matching
								// none of them falls through to Troop.
								var t = CharId.Split ('.') [0].ToLower ();

								if (t == Define.GeneralLC)
										return global::CharType.General;

								if (t == Define.AdvisorLC)
										return global::CharType.Advisor;

								if (t == Define.TroopLC)
										return global::CharType.Troop;
						}

						return global::CharType.Troop;
				}
		}

		[TabGroup("Info")]
		[PreviewField]
		[ShowInInspector]
		public Sprite cardIcon {
				get {
						// A missing resource leaves the cached sprite null, so every later read
						// tries the load again until one succeeds.
						if (_cardIcon == null) {
								var icon = Resources.Load<SpriteAsset> ("CardIcons/CardIcon." + CardId);
								if (icon != null)
										_cardIcon = icon.Value;
						}

						return _cardIcon;
				}
		}

		[TabGroup("Info")]
		[PreviewField]
		[ShowInInspector]
		public Sprite charIcon {
				get {
						if (_charIcon == null) {
								var icon = Resources.Load<SpriteAsset> ("CharIcons/CharIcon." + CardId);
								if (icon != null)
										_charIcon = icon.Value;
						}

						return _charIcon;
				}
		}

		private Sprite _cardIcon;
		private Sprite _charIcon;

		/// <summary>
		/// Returns null when no asset exists at Define.CardAssetFolder plus "/" plus cardId, as
		/// Resources.Load does.
		/// </summary>
		public static CardAsset Load (string cardId)
		{
				var assetPath = Define.CardAssetFolder + "/" + cardId;
				var ret = Resources.Load<CardAsset> (assetPath);
				return ret;
		}
}
