/*
 * Mirrors the JSON record's shape for Newtonsoft deserialization, and FromDto turns it into
 * ConfigurationRecovered.
 */
using Newtonsoft.Json;

namespace fenrivo.Services.Configurations.Recovery.Models
{
    public class ConfigurationRecoveredDto
    {
        public string Uuid { get; set; }
        public string Campaign { get; set; }
        public string Affiliate { get; set; }
        /// <summary>
        /// Maps the snake_case key install_ts.
        /// </summary>
        [JsonProperty("install_ts")]
        public string InstallTs { get; set; } 
    }
}
