// Stand-in for the sign-in service's access tokens: the rule the sign-in stand-in issues them by and the
// server stand-in checks them by. A token is "user.signature", the signature an HMAC-SHA256 of the user
// name with the key of the shared setting SITEMASTER_SIGNIN_KEY (a fixed development key when unset).
using System;
using System.Security.Cryptography;
using System.Text;

namespace SignIn
{
    public static class SignInToken
    {
        public const string KeySetting = "SITEMASTER_SIGNIN_KEY";
        private const string DefaultKey = "sitemaster-stand-in-signing-key";

        public static string Issue(string userName)
        {
            return Encode(Encoding.UTF8.GetBytes(userName)) + "." + Encode(Sign(userName));
        }

        /// <summary>
        /// The user name a token was issued for, or null when the token is not one this rule issued.
        /// </summary>
        public static string Validate(string token)
        {
            int dot = string.IsNullOrEmpty(token) ? -1 : token.IndexOf('.');
            if (dot <= 0)
            {
                return null;
            }
            try
            {
                string userName = Encoding.UTF8.GetString(Decode(token.Substring(0, dot)));
                return CryptographicOperations.FixedTimeEquals(Decode(token.Substring(dot + 1)), Sign(userName)) ? userName : null;
            }
            catch (FormatException)
            {
                return null;
            }
        }

        private static byte[] Sign(string userName)
        {
            string key = Environment.GetEnvironmentVariable(KeySetting);
            using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(string.IsNullOrEmpty(key) ? DefaultKey : key)))
            {
                return hmac.ComputeHash(Encoding.UTF8.GetBytes(userName));
            }
        }

        internal static string Encode(byte[] bytes)
        {
            return Convert.ToBase64String(bytes).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        internal static byte[] Decode(string text)
        {
            text = text.Replace('-', '+').Replace('_', '/');
            return Convert.FromBase64String(text + new string('=', (4 - text.Length % 4) % 4));
        }
    }
}
