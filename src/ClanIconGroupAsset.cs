/*
 * Lists clan icon entries and lazily maps each icon id to its sprite.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

public class ClanIconGroupAsset : SerializedScriptableObject
{
    [Space(10), InlineEditor(InlineEditorModes.FullEditor)]
    public List<ClanIconInfo> Data;

    Dictionary<string, Sprite> _iconDict;

    public Dictionary<string, Sprite> IconDict
    {
        get
        {
            // Built once on first access, so later edits to Data are not reflected. A repeated id
            // keeps the last sprite.
            if (_iconDict == null)
            {
                _iconDict = new Dictionary<string, Sprite>();

                foreach (var item in Data)
                {
                    _iconDict[item.ClanIconId] = item.ClanIconImage;
                }
            }

            return _iconDict;
        }
    }
}
