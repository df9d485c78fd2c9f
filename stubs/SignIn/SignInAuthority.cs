// Stand-in for the sign-in service's token endpoint, answered in-process (no network): it turns the
// authorization code of SignInWebUi, or a refresh token, into an access token by SignInToken's rule,
// an ID token and the client info MSAL keeps the account by.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using Microsoft.Identity.Client;

namespace SignIn
{
    /// <summary>
    /// Any code or refresh token that decodes to a user name is accepted here. The real token
    /// endpoint checks client_id, the redirect URI and the PKCE code_verifier; this stub checks
    /// none of them.
    /// </summary>
    internal class SignInAuthority : HttpMessageHandler, IMsalHttpClientFactory
    {
        public const string Authority = "https://signin.invalid/stand-in-tenant/";
        private const string TenantId = "5e0c9a6e-0000-4000-8000-000000000001";

        public HttpClient GetHttpClient()
        {
            return new HttpClient(this, false);
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            if (request.Method != HttpMethod.Post || !request.RequestUri.AbsolutePath.EndsWith("/oauth2/v2.0/token"))
            {
                return new HttpResponseMessage(HttpStatusCode.NotFound);
            }
            var form = HttpUtility.ParseQueryString(await request.Content.ReadAsStringAsync(cancellationToken));
            string grant = form["grant_type"] == "refresh_token" ? form["refresh_token"] : form["code"];
            string user = Encoding.UTF8.GetString(SignInToken.Decode(grant ?? string.Empty));
            if (string.IsNullOrEmpty(user))
            {
                return Json(HttpStatusCode.BadRequest, new Dictionary<string, object> { ["error"] = "invalid_grant" });
            }
            string objectId = new Guid(MD5.HashData(Encoding.UTF8.GetBytes(user))).ToString();
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            var claims = new Dictionary<string, object>
            {
                ["aud"] = form["client_id"], ["iss"] = Authority + "v2.0", ["iat"] = now, ["nbf"] = now, ["exp"] = now + 3600,
                ["name"] = user, ["preferred_username"] = user, ["oid"] = objectId, ["sub"] = objectId, ["tid"] = TenantId, ["ver"] = "2.0"
            };
            // The ID token is unsigned (alg none, empty signature part), whereas the real service
            // signs the ID tokens it issues.
            string idToken = Part(new Dictionary<string, object> { ["alg"] = "none", ["typ"] = "JWT" }) + "." + Part(claims) + ".";
            return Json(HttpStatusCode.OK, new Dictionary<string, object>
            {
                ["token_type"] = "Bearer", ["scope"] = form["scope"], ["expires_in"] = 3600, ["ext_expires_in"] = 3600,
                ["access_token"] = SignInToken.Issue(user), ["refresh_token"] = SignInToken.Encode(Encoding.UTF8.GetBytes(user)), ["id_token"] = idToken,
                ["client_info"] = Part(new Dictionary<string, object> { ["uid"] = objectId, ["utid"] = TenantId })
            });
        }

        private static string Part(Dictionary<string, object> values)
        {
            return SignInToken.Encode(JsonSerializer.SerializeToUtf8Bytes(values));
        }

        private static HttpResponseMessage Json(HttpStatusCode status, Dictionary<string, object> values)
        {
            return new HttpResponseMessage(status) { Content = new StringContent(JsonSerializer.Serialize(values), Encoding.UTF8, "application/json") };
        }
    }
}
