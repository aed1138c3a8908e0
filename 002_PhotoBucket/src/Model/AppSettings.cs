/*
 * Settings read from JSON, with the project id under "project_id".
 */
using Newtonsoft.Json;

namespace PhotoBucket.Model
{
    internal class AppSettings
    {
        [JsonProperty("project_id")]
        public string ProjectId { get; set; }
    }
}
