/*
 * Each test starts the host under a chosen file name through HostProcess.Conf and reads back the
 * JSON of the resolved Conf. File_name_configuration carries the fields parsed from the name, and
 * the rest are top-level Conf values. The recovery tests also write an install.log into the temp
 * folder handed to the host, to show which name values a log from an earlier install replaces.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace fenrivo.Tests
{
    /// <summary>
    /// The installer takes its settings from its file name.
    /// </summary>
    public class FileNameConfigurationTests
    {
        [Fact]
        public void BrowserNameGivesCampaignAffiliateTrackingLocaleScreenBetaOverridesAndAgree()
        {
            // One name carries many tokens: c-spring, aid-ab12, tid-abcd1234, lc-fr_ca, cs3, beta
            // and inst-agreed. The asserts below check what each one yields.
            var conf = HostProcess.Conf("normetia-browser-setup-c-spring-aid-ab12-tid-abcd1234-lc-fr_ca-cs3-beta-inst-agreed");
            var file = conf["File_name_configuration"];

            Assert.Equal("browser", (string)conf["InstallerTypeName"]);
            Assert.Equal("spring", (string)file["Campaign"]);
            Assert.Equal("ab12", (string)file["Affiliate"]);
            // The tracking id comes back upper-cased, although the name has it in lower case.
            Assert.Equal("ABCD1234", (string)file["TrackingId"]);
            // The underscore of fr_ca becomes a hyphen.
            Assert.Equal("fr-ca", (string)file["Locale"]);
            Assert.True((bool)file["Use_beta"]);
            // cs3 sets the forced screen number and also becomes the only experiment. Single
            // throws if there are zero or several.
            Assert.Equal(3, (int)conf["Force_consent_screen"]);
            var experiment = conf["Experiments"].Single();
            Assert.Equal("installer_agree_consent_screen", (string)experiment["Name"]);
            Assert.Equal("cs3", (string)experiment["Parameter"]);
            // For this name the domain and the first CDN differ from the main-site.example value
            // that the plain names in the next test resolve to.
            Assert.Equal("primary-setup.example", (string)conf["Normetia_domain"]);
            Assert.Equal("https://cdn4.primary-setup.example/static", (string)conf["Setup_cdn_list"][0]);
            Assert.Equal(4, conf["Fallback_domains"].Count());
            Assert.True((bool)conf["Agree"]);
            Assert.True((bool)conf["Silent"]);
        }

        /// <summary>
        /// A bare "setup" with no product prefix resolves to the browser type. None of these names
        /// turns Agree on.
        /// </summary>
        [Theory]
        [InlineData("earnapp-setup", "earnapp")]
        [InlineData("rewardgum-setup", "rewardgum")]
        [InlineData("normetia-gaming", "gaming")]
        [InlineData("normetia-cleanup", "cleanup")]
        [InlineData("reclick-setup", "reclick")]
        [InlineData("setup", "browser")]
        public void NamePicksTheInstallationType(string name, string type)
        {
            var conf = HostProcess.Conf(name);

            Assert.Equal(type, (string)conf["InstallerTypeName"]);
            Assert.False((bool)conf["Agree"]);
            Assert.Equal("main-site.example", (string)conf["Normetia_domain"]);
        }

        [Fact]
        public void GamingForcesItsAppId()
        {
            // The v2 token does not stop the gaming name from forcing its app id.
            var conf = HostProcess.Conf("normetia-setup-v2-gaming");

            Assert.Equal("win_normetia.gaming.normetia.org", (string)conf["File_name_configuration"]["Force_appid"]);
        }

        [Fact]
        public void ForceVersionWithoutVersionIsIgnored()
        {
            // A forceversion token with nothing after it leaves the version null, while a version
            // after it is kept as written.
            var file = HostProcess.Conf("normetia-browser-setup-forceversion-")["File_name_configuration"];

            Assert.Null((string)file["Force_installer_version"]);
            Assert.Equal("1.2.34", (string)HostProcess.Conf("normetia-browser-setup-forceversion-1.2.34")
                ["File_name_configuration"]["Force_installer_version"]);
        }

        [Fact]
        public void ConsentFlagsOfTheBrowserName()
        {
            // noconsent sets Only_peer and its own app id. np sets Is_nopeer without Only_peer,
            // and a trailing -s sets the top-level Is_small_consent.
            var noconsent = HostProcess.Conf("normetia-browser-setup-noconsent");
            Assert.True((bool)noconsent["Only_peer"]);
            Assert.Equal("win_normetia.noconsent.normetia.org", (string)noconsent["File_name_configuration"]["Force_appid"]);

            var nopeer = HostProcess.Conf("normetia-browser-setup-np")["File_name_configuration"];
            Assert.True((bool)nopeer["Is_nopeer"]);
            Assert.False((bool)nopeer["Only_peer"]);

            Assert.True((bool)HostProcess.Conf("earnapp-setup-s")["Is_small_consent"]);
        }

        [Fact]
        public void ComboNameEnablesTheEulaTermsExperiment()
        {
            // The combo token yields exactly one experiment, in group 1.
            var experiment = HostProcess.Conf("earnapp-setup-combo")["Experiments"].Single();

            Assert.Equal("eula_terms_combo", (string)experiment["Name"]);
            Assert.Equal(1, (int)experiment["Group"]);
        }
    }

    /// <summary>
    /// Campaign and affiliate come back from an earlier install's log in the temp folder.
    /// </summary>
    public class ConfigurationRecoveryTests
    {
        private static string TempWithLog(string content)
        {
            // Each call makes a new folder, so no test sees another's log.
            string dir = TempDir.Create();
            File.WriteAllText(Path.Combine(dir, "install.log"), content);
            return dir;
        }

        private static JToken Recovered(string name, string log)
        {
            return HostProcess.Conf(name, TempWithLog(log))["File_name_configuration"];
        }

        /// <summary>
        /// A JSON line followed by a ##### line. The tests below show that nothing is recovered
        /// without that delimiter after the JSON.
        /// </summary>
        private const string Log = "some line\n{\"uuid\":\"u1\",\"campaign\":\"autumn\",\"affiliate\":\"aff9\",\"install_ts\":\"1\"}\n#####\nlater line\n";

        [Fact]
        public void RecoveredCampaignReplacesAnEmptyOneOrOneStartingWithH()
        {
            // The name has no campaign or affiliate, so both come from the log.
            var none = Recovered("earnapp-setup", Log);
            Assert.Equal("autumn", (string)none["Campaign"]);
            Assert.Equal("aff9", (string)none["Affiliate"]);

            // hpe1 starts with h, so the log's campaign replaces it.
            Assert.Equal("autumn", (string)Recovered("earnapp-setup-c-hpe1", Log)["Campaign"]);

            // The name's own campaign is kept, yet the log's affiliate still replaces aid-mine.
            var own = Recovered("earnapp-setup-c-spring-aid-mine", Log);
            Assert.Equal("spring", (string)own["Campaign"]);
            Assert.Equal("aff9", (string)own["Affiliate"]);
        }

        [Fact]
        public void NullTextCountsAsNone()
        {
            // "(NULL)" in the log counts as no value, so the name's hx and mine stay, even though
            // hx starts with h.
            var file = Recovered("earnapp-setup-c-hx-aid-mine", "{\"campaign\":\"(NULL)\",\"affiliate\":\"(NULL)\"}\n#####\n");

            Assert.Equal("hx", (string)file["Campaign"]);
            Assert.Equal("mine", (string)file["Affiliate"]);
        }

        [Fact]
        public void LogWithoutDelimiterOrPastFiveMegabytesGivesNothing()
        {
            Assert.Null((string)Recovered("earnapp-setup", "{\"campaign\":\"autumn\"}\n")["Campaign"]);
            Assert.Null((string)Recovered("earnapp-setup", "#####\n{\"campaign\":\"autumn\"}\n")["Campaign"]);

            // Five mebibytes of filler before an otherwise valid log means nothing is recovered.
            string big = new string('x', 5 * 1024 * 1024) + "\n" + Log;
            Assert.Null((string)Recovered("earnapp-setup", big)["Campaign"]);
        }
    }
}
