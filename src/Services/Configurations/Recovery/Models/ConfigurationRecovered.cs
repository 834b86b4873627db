/*
 * Converts the deserialized DTO into settings that are read-only from outside, mapping the literal
 * "(NULL)" marker in Campaign and Affiliate to a real null.
 */
namespace fenrivo.Services.Configurations.Recovery.Models
{
    public class ConfigurationRecovered
    {
        public string Uuid { get; private set; }
        public string Campaign { get; private set; }
        public string Affiliate { get; private set; }
        public string InstallTs { get; private set; }

        public static ConfigurationRecovered FromDto(ConfigurationRecoveredDto dto)
        {
            // Uuid and InstallTs are copied unchanged, so they keep "(NULL)" if it appears.
            return new ConfigurationRecovered
            {
                Campaign = dto.Campaign == "(NULL)" ? null : dto.Campaign,
                Affiliate = dto.Affiliate == "(NULL)" ? null : dto.Affiliate,
                Uuid = dto.Uuid,
                InstallTs = dto.InstallTs
            };
        }
    }
}
