// Stand-in for the YouTube GData client library (Google.GData.Client, Google.GData.YouTube,
// Google.YouTube): the video service can't be reached here, so a search runs on a small local
// catalog (catalog/videos.xml beside this assembly, or the folder named by the environment
// variable BRIVODOR_YOUTUBE_CATALOG). Only the members the diary calls are here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Google.GData.Client;
using Google.GData.YouTube;

namespace Google.GData.Client
{
    public class Feed<T>
    {
        public Feed(IEnumerable<T> entries) { Entries = entries.ToList(); }

        public IEnumerable<T> Entries { get; private set; }
    }
}

namespace Google.GData.YouTube
{
    public class YouTubeQuery
    {
        public YouTubeQuery(string uri) { Uri = uri; }

        public string Uri { get; private set; }
        public int NumberToRetrieve { get; set; }
        public string OrderBy { get; set; }
        public string Query { get; set; }
    }
}

namespace Google.YouTube
{
    public class Thumbnail
    {
        public string Url { get; set; }
    }

    public class Video
    {
        public string VideoId { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public long ViewCount { get; set; }
        public List<Thumbnail> Thumbnails { get; set; }
    }

    public class YouTubeRequestSettings
    {
        public YouTubeRequestSettings(string applicationName, string developerKey)
        {
            ApplicationName = applicationName;
            DeveloperKey = developerKey;
        }

        public string ApplicationName { get; private set; }
        public string DeveloperKey { get; private set; }
        public int Timeout { get; set; }
    }

    public class YouTubeRequest
    {
        public YouTubeRequest(YouTubeRequestSettings settings) { Settings = settings; }

        public YouTubeRequestSettings Settings { get; private set; }

        /// <summary>
        /// The catalog folder: the environment variable's, else catalog beside this assembly.
        /// </summary>
        public static string CatalogFolder
        {
            get
            {
                return Environment.GetEnvironmentVariable("BRIVODOR_YOUTUBE_CATALOG")
                    ?? Path.Combine(Path.GetDirectoryName(typeof(YouTubeRequest).Assembly.Location), "catalog");
            }
        }

        /// <summary>
        /// The catalog's videos whose title or description holds every keyword, ordered by view
        /// count when the query asks for it, at most NumberToRetrieve of them.
        /// </summary>
        public Feed<T> Get<T>(YouTubeQuery query) where T : Video
        {
            string folder = CatalogFolder;
            string[] keywords = (query.Query ?? "").ToLowerInvariant().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            IEnumerable<Video> videos = XDocument.Load(Path.Combine(folder, "videos.xml")).Root.Elements("video")
                .Select(v => new Video
                {
                    VideoId = (string)v.Attribute("id"),
                    Title = (string)v.Element("title"),
                    Description = (string)v.Element("description"),
                    ViewCount = (long)v.Attribute("views"),
                    Thumbnails = new List<Thumbnail> { new Thumbnail { Url = new Uri(Path.Combine(folder, (string)v.Attribute("thumbnail"))).AbsoluteUri } }
                })
                .Where(v => keywords.All(k => (v.Title + " " + v.Description).ToLowerInvariant().Contains(k)));
            if (query.OrderBy == "viewCount")
                videos = videos.OrderByDescending(v => v.ViewCount);
            return new Feed<T>(videos.Take(query.NumberToRetrieve).Cast<T>());
        }
    }
}
