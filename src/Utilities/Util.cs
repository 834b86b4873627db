using System;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;

namespace fenrivo.Utilities
{
    public static class Util
    {
        /// <summary>
        /// True when the process runs with administrator rights (Windows only).
        /// </summary>
        public static bool is_elevated_proc()
        {
            using (var identity = WindowsIdentity.GetCurrent())
            {
                return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
            }
        }

        /// <summary>
        /// That many random bytes, base64url encoded without padding.
        /// </summary>
        public static string random_base64url(int bytes)
        {
            var data = new byte[bytes];
            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(data);
            }

            return base64urlencode_no_padding(data);
        }

        public static string base64urlencode_no_padding(byte[] data)
        {
            return Convert.ToBase64String(data).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        /// <summary>
        /// SHA-256 of the text's ASCII bytes.
        /// </summary>
        public static byte[] sha256(string text)
        {
            using (var sha = SHA256.Create())
            {
                return sha.ComputeHash(Encoding.ASCII.GetBytes(text));
            }
        }

        /// <summary>
        /// A duration as hh:mm:ss.fff.
        /// </summary>
        public static string format_ts(TimeSpan ts)
        {
            return ts.ToString(@"hh\:mm\:ss\.fff");
        }
    }
}
