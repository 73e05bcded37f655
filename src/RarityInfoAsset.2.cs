using UnityEngine;
using Sirenix.OdinInspector;
using Sirenix.Serialization;

/// <summary>
/// Visuals and text shared by every card of one rarity.
/// </summary>
public class RarityInfoAsset : SerializedScriptableObject
{
		[HorizontalGroup("Split", LabelWidth = 60)]
		[PreviewField]
		public Sprite LevelBar;

		[HorizontalGroup("Split")]
		[PreviewField]
		public Sprite CardBack;

		[ColorPalette("Card Pallete")]
		public Color TextColor;

		public string Phrase;

		private const string defaultPath = "RarityAsset/";

		/// <summary>
		/// Load the asset with a certain name.
		/// </summary>
		/// <param name="name">The name of the asset.</param>
		/// <param name="overridePath">The folder to use instead of the default one.</param>
		/// <returns></returns>
		public static RarityInfoAsset LoadAsset (string name, string overridePath = null)
		{
				string path = defaultPath;
				// overridePath replaces the default folder entirely and is joined directly to
				// name. It must end with '/', as defaultPath does.
				if (!string.IsNullOrEmpty (overridePath)) {
						path = overridePath;
				}
				return Resources.Load<RarityInfoAsset> (path + name);
		}
}
