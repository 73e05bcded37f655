/*
 * The campaign table of one difficulty: its chapters in play order. DatabaseManager loads the
 * normal one from Resources "CampaignData_Container" and the hard one from
 * "CampaignData_Container_Hard". Get and GetNext give null for an id not in the table.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;

public class CampaignData_Container : SerializedScriptableObject
{
    public List<ChapterAsset> _chapters = new List<ChapterAsset>();

    public ChapterAsset Get(string chapterId)
    {
        int index = IndexOf(chapterId);
        return index < 0 ? null : _chapters[index];
    }

    /// <summary>
    /// The chapter after chapterId; null after the last one.
    /// </summary>
    public ChapterAsset GetNext(string chapterId)
    {
        int index = IndexOf(chapterId);
        return index < 0 || index + 1 >= _chapters.Count ? null : _chapters[index + 1];
    }

    private int IndexOf(string chapterId)
    {
        for (int i = 0; i < _chapters.Count; i++)
        {
            if (_chapters[i] != null && _chapters[i].ChapterId == chapterId)
            {
                return i;
            }
        }
        return -1;
    }
}
