using fenrivo.Utilities;
using Xunit;

namespace fenrivo.Tests
{
    /// <summary>
    /// The login's proof key: the browser gets the verifier's hash, base64url without padding.
    /// </summary>
    public class UtilTests
    {
        [Fact]
        public void ChallengeOfAVerifierIsItsSha256InBase64UrlWithoutPadding()
        {
            // SHA-256 of "abc" is ba7816bf...f20015ad: its base64 has a '+', a '/' and one '='.
            string challenge = Util.base64urlencode_no_padding(Util.sha256("abc"));

            Assert.Equal("ungWv48Bz-pBQUDeXa4iI7ADYaOWF3qctBD_YfIAFa0", challenge);
        }

        [Fact]
        public void RandomVerifierIsUrlSafeAndDiffersEachTime()
        {
            string verifier = Util.random_base64url(32);

            Assert.Matches("^[A-Za-z0-9_-]{43}$", verifier);
            Assert.NotEqual(verifier, Util.random_base64url(32));
        }
    }
}
