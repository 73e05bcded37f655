/*
 * Defines league data for the editor: an asset that holds the league list and hands it to the sync
 * controller as a plain object, and a per-league record of cards, GP thresholds, shop values for
 * common, rare and epic cards, and an id. The id also locates each league's icon sprite, which is
 * loaded from Resources on first access and then cached.
 */
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using Sirenix.Utilities;
using BRIVETO.ReferenceValue;
using BRIVETO.Json;
using System.Collections.Generic;
using UnityEngine;

public class LeagueContainerAsset : SerializedScriptableObject,ISyncMasterdata {

    public List<LeagueData> Leagues;

    public SyncMasterdataController SyncController;

    /// <summary>
    /// SyncMasterdataController で使用
    /// </summary>
    public object GetDataObject() {
        return Leagues;
    }
}

[System.Serializable]
public class LeagueData {
    /// <summary>
    /// The tab label comes from this entry's Id field through Odin's $ member reference.
    /// </summary>
    [Space(5),LabelText("$Id")]
    [TabGroup("Cards")]
    public List<CardAsset> Cards;

    [Space(5), Range(0, 5000), TabGroup("Info")]
    public int GpRequired;

    [Space(5),Range(0, 200), TabGroup("Info")]
    public int GpBuffer;

    [Space(5), TabGroup("Shop")]
    public int ShopCardCommon;
    [Space(5), TabGroup("Shop")]
    public int ShopCardCommonVar;
    [Space(5), TabGroup("Shop")]
    public int ShopCardRare;
    [Space(5), TabGroup("Shop")]
    public int ShopCardRareVar;
    [Space(5), TabGroup("Shop")]
    public int ShopCardEpic;
    [Space(5), TabGroup("Shop")]
    public int ShopCardEpicVar;

    [Space(5), JsonIgnore("Server")]
    [TabGroup("Info")]
    public string Id;


    Sprite _icon;

    public Sprite Icon {
        get {
            // The cache is filled once, so later reads skip Resources.Load; the path is
            // "LeagueIcons/Icon." plus Id, so an Id of 3 loads LeagueIcons/Icon.3.
            if (_icon == null) {
                var data = Resources.Load<SpriteAsset>("LeagueIcons/Icon." + Id);
                _icon = data.Value;
            }
            return _icon;
        }
    }

}
