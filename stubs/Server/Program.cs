// Stand-in for the web API server the app signs in to and syncs with (see README). A minimal API on
// 127.0.0.1 serving every route the app calls under the base of SITEMASTER_WEBAPI (path base, "api/"
// after it optional, doubled slashes folded), from the store in data/. Requests need a Bearer token of
// the sign-in stand-in (SignIn.SignInToken) naming a user of the store.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;
using SignIn;

namespace Server
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            // The path base and, unless --urls is given, the address come from the app's own setting.
            string webApi = Environment.GetEnvironmentVariable("SITEMASTER_WEBAPI");
            var baseUri = new Uri(string.IsNullOrEmpty(webApi) ? "http://127.0.0.1:5080/sitemasterwebapi/" : webApi);
            if (!args.Any(a => a.StartsWith("--urls")))
            {
                args = args.Concat(new[] { "--urls", baseUri.GetLeftPart(UriPartial.Authority) }).ToArray();
            }
            string dataFolder = args.SkipWhile(a => a != "--data").Skip(1).FirstOrDefault() ?? Path.Combine(AppContext.BaseDirectory, "data");
            var store = Store.Load(dataFolder, Environment.GetEnvironmentVariable("SITEMASTER_SERVER_STATE"));

            var builder = WebApplication.CreateBuilder(args);
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            var app = builder.Build();
            string pathBase = baseUri.AbsolutePath.TrimEnd('/');

            app.Use((context, next) =>
            {
                string path = Regex.Replace(context.Request.Path.Value ?? "/", "/{2,}", "/");
                if (pathBase.Length > 0 && path.StartsWith(pathBase + "/", StringComparison.OrdinalIgnoreCase))
                {
                    path = path.Substring(pathBase.Length);
                }
                if (path.StartsWith("/api/", StringComparison.OrdinalIgnoreCase))
                {
                    path = path.Substring(4);
                }
                context.Request.Path = path;
                return next();
            });
            app.Use(async (context, next) =>
            {
                string header = context.Request.Headers.Authorization.ToString();
                string userName = header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? SignInToken.Validate(header.Substring(7).Trim()) : null;
                var user = userName == null ? null : store.Locked(() => store.User(userName));
                if (user == null)
                {
                    context.Response.StatusCode = StatusCodes.Status401Unauthorized;
                    context.Response.ContentType = "text/plain";
                    await context.Response.WriteAsync(Http.Denied);
                    Console.WriteLine(context.Request.Method + " " + context.Request.Path + " -> 401");
                    return;
                }
                context.Items["user"] = user;
                await next();
                Console.WriteLine(context.Request.Method + " " + context.Request.Path + " -> " + context.Response.StatusCode);
            });
            app.UseRouting();

            Routes.Map(app, store);
            foreach (var region in store.Locked(() => store.Regions()))
            {
                _ = Blobs.Seed(Path.Combine(dataFolder, "blobs"), region);
            }
            app.Run();
        }
    }
}
