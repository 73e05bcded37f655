/*
 * One campaign chapter: its id ("Campaign.N", a hard chapter "Campaign.N.101"), its place in the
 * table, the name, icon and thumbnail the chapter list shows, the level it needs, whether it is
 * still to come, its difficulty, the map and chapter prefabs CampaignController builds, and its
 * stages in play order.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

public class ChapterAsset : SerializedScriptableObject
{
    public string ChapterId;
    public int Index;
    public string Name;
    public Sprite Icon;
    public Sprite Thumbnail;
    public int LevelRequired;
    public bool ComingSoon;
    public Difficulty _difficulty = Difficulty.Normal;

    [AssetsOnly]
    public GameObject MapRef;
    [AssetsOnly]
    public GameObject ChapterRef;

    public List<StageData_Editor> Stages = new List<StageData_Editor>();
}
