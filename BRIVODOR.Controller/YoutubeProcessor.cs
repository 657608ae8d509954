/*
 * Searches YouTube through the GData client, using static settings, request and query fields that
 * every instance shares. Each new instance starts a background thread that rebuilds those fields
 * and runs a trial search for one video. Search then overwrites the query for each call and
 * returns the feed, or null on any failure.
 */
using Google.GData.Client;
using Google.GData.YouTube;
using Google.YouTube;
using System.Threading;

namespace _BRIVODOR.Controller {
    public class YoutubeProcessor {
        static YouTubeRequestSettings settings;
        static YouTubeRequest request;
        static YouTubeQuery query;

        public YoutubeProcessor() {
            // The constructor returns at once, so a Search made before this thread has set the
            // request fails and returns null.
            Thread t = new Thread(CreateConnection);
            t.Start();
        }

        public void CreateConnection() {
            try {
                settings = new YouTubeRequestSettings("BRIVODOR System", "YOUR_YOUTUBE_DEVELOPER_KEY");
                request = new YouTubeRequest(settings);

                query = new YouTubeQuery("https://gdata.youtube.com/feeds/api/videos");

                request.Settings.Timeout = 5000;
                query.NumberToRetrieve = 1;
                query.OrderBy = "viewCount";
                query.Query = "nyan";

                string res = "";
                // The title read here goes nowhere, so this call only checks the connection.
                Feed<Video> videoFeed = request.Get<Video>(query);
                foreach (Video video in videoFeed.Entries) {
                    res = video.Title;
                    break;
                }
            }
            catch {
                // No internet connection?
            }
        }


        public Feed<Video> Search(string keywords, int amount) {
            try {
                request.Settings.Timeout = 5000;
                query.NumberToRetrieve = amount;
                query.OrderBy = "viewCount";
                query.Query = keywords;

                return request.Get<Video>(query);
            }
            catch {
                return null;
            }
        }


    }
}
