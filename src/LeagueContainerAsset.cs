/*
 * Holds the league tiers as an editable asset and hands the whole list to master-data syncing
 * through GetDataObject. Each LeagueData carries an id and a name, a GP requirement and buffer, a
 * card pool, and per-rarity shop card amounts, each with a companion Var value. It also carries an
 * icon that is loaded the first time it is used.
 */
using Sirenix.OdinInspector;
using BRIVETO;
using BRIVETO.Json;
using BRIVETO.ReferenceValue;
using System.Collections.Generic;
using UnityEngine;

public class LeagueContainerAsset : SerializedScriptableObject, ISyncMasterdata {
	public List<LeagueData> Leagues;

	public SyncMasterdataController SyncController;

	public object GetDataObject() {
		return Leagues;
	}
}

[System.Serializable]
public class LeagueData {

	[TabGroup("Info")]
	[SpaceAttribute(5)]
	[JsonIgnore("Server")]
	public string Id;

	[TabGroup("Info")]
	[SpaceAttribute(5)]
	[JsonIgnore("Server")]
	public string Name;

	/// <summary>
	/// The Range attributes only bound inspector editing, to 0 through 5000 for GpRequired and 0
	/// through 200 for GpBuffer; values set from code or data are not clamped.
	/// </summary>
	[TabGroup("Info")]
	[SpaceAttribute(5)]
	[Range(0, 5000)]
	public int GpRequired;

	[TabGroup("Info")]
	[SpaceAttribute(5)]
	[Range(0, 200)]
	public int GpBuffer;

	[LabelTextAttribute("$Id")]
	[TabGroup("Cards")]
	[SpaceAttribute(5)]
	public List<CardAsset> Cards;

	[TabGroup("Shop")]
	[SpaceAttribute(5)]
	public int ShopCardCommon;

	[TabGroup("Shop")]
	[SpaceAttribute(5)]
	public int ShopCardCommonVar;

	[TabGroup("Shop")]
	[SpaceAttribute(5)]
	public int ShopCardRare;

	[TabGroup("Shop")]
	[SpaceAttribute(5)]
	public int ShopCardRareVar;

	[TabGroup("Shop")]
	[SpaceAttribute(5)]
	public int ShopCardEpic;

	[TabGroup("Shop")]
	[SpaceAttribute(5)]
	public int ShopCardEpicVar;

	private Sprite _icon;
	public Sprite Icon {
		get {
			// The icon is loaded once from Resources and then cached: an Id of "Gold", for
			// example, reads "LeagueIcons/Icon.Gold" and keeps that SpriteAsset's Value.
			if(_icon == null) {
				SpriteAsset icon = Resources.Load<SpriteAsset>($"LeagueIcons/Icon.{Id}");
				_icon = icon.Value;
			}
			return _icon;
		}
	}
}
