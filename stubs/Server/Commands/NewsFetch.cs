// The game server stand-in: "Cmd.News.Fetch" answers the news of title data "News" as Data, each
// item under its key with its listing and body together ({Type: "NewsFeed", Timestamp, Title,
// Content}).
using Newtonsoft.Json.Linq;

namespace Server
{
    public class NewsFetch : Command
    {
        public override string Name { get { return "Cmd.News.Fetch"; } }

        public override void Run(CommandContext context)
        {
            context.Data = Actions.TitleData(context, "News") ?? new JObject();
        }
    }
}
