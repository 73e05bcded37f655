/*
 * The members of the player's clan ranked by the damage they dealt in the running clan boss event,
 * read once from Clans/Boss/<EventCode>/Members/<clanId>: one row per member, "rank. name damage".
 */
using System.Collections.Generic;
using BRIVETO.Json;
using BRIVETO.Utility;
using Firebase.Extensions;
using TMPro;
using UnityEngine;

public class Popup_LeaderboardBoss_Member : Popup
{
    [SerializeField] private Transform _content;
    [SerializeField] private GameObject _rowRef;

    public override void Show()
    {
        // Shown first, so the popup is on top and the HUD is set even if no ranking ever loads.
        base.Show();

        GameEventData eventData = GameEventManager.Instance.GetEventData(GameEventType.ClanBossBattle);
        ClanManager clanManager = DataManagement.Instance.ClanManager;
        // With no boss event running or no clan, the popup stays open but empty.
        if (eventData == null || !clanManager.HasClan)
        {
            return;
        }

        // The clan boss event's meta is cast to BossEventMeta; any other meta type throws here.
        string eventCode = ((BossEventMeta)eventData.Meta).EventCode;
        FirebaseManager.Instance.DatabaseRoot.Child("Clans").Child("Boss").Child(eventCode).Child("Members")
            .Child(clanManager.ClanId).GetValueAsync().ContinueWithOnMainThread(task =>
            {
                // The popup may be closed before the read returns, and Unity's null check catches
                // the destroyed object; a failed read leaves the list empty.
                if (this == null || task.IsFaulted || task.Result == null)
                {
                    return;
                }
                List<KeyValuePair<string, double>> ranking = new List<KeyValuePair<string, double>>();
                foreach (var member in task.Result.Children)
                {
                    // Each child is one member's record, read from its raw JSON.
                    JsonReader reader = new JsonReader(member.GetRawJsonValue());
                    ranking.Add(new KeyValuePair<string, double>(reader.GetString("Name"), reader.GetDouble("Damage")));
                }
                // Highest damage first, e.g. 300, 120, 80; List.Sort is unstable, so members with
                // equal damage may swap places.
                ranking.Sort((a, b) => b.Value.CompareTo(a.Value));
                for (int i = 0; i < ranking.Count; i++)
                {
                    TextMeshProUGUI row = Instantiate(_rowRef, _content, false).GetComponent<TextMeshProUGUI>();
                    // The cast drops any fraction of the damage, so 80.9 is passed on as 80.
                    row.text = (i + 1) + ". " + ranking[i].Key + " " + Formatter.NumberToString((long)ranking[i].Value, " ");
                }
            });
    }
}
