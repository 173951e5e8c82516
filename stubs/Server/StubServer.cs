// Part of the stand-in server: builds the one web app that stands in for the identity server, the app's API, POLi and Stripe.
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace PelveBex.StubServer
{
    /// <summary>
    /// Builds the stand-in server with every route, and prints one line for each request it handles.
    /// </summary>
    public static class StubServer
    {
        /// <summary>
        /// The options the data file and request bodies are read with: web defaults (camelCase, case-insensitive).
        /// </summary>
        internal static readonly JsonSerializerOptions Json = new JsonSerializerOptions(JsonSerializerDefaults.Web);

        private const string OutcomeKey = "PelveBex.StubServer.Outcome";

        /// <summary>
        /// Builds the app from the command line (e.g. <c>--urls http://127.0.0.1:5005</c>) and the data file
        /// beside the program; call <c>Run</c> or <c>StartAsync</c> on the result.
        /// </summary>
        public static WebApplication Create(string[] args)
        {
            WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
            builder.Logging.ClearProviders();

            WebApplication app = builder.Build();
            Catalogue catalogue = Catalogue.Load(Path.Combine(AppContext.BaseDirectory, "stalls.json"));
            var identity = new Identity(catalogue.Client);

            app.Lifetime.ApplicationStarted.Register(() => Console.WriteLine($"Stand-in server listening on {string.Join(", ", app.Urls)}"));
            app.Use(async (context, next) =>
            {
                try
                {
                    await next(context);
                }
                catch (Exception exception) when (!context.Response.HasStarted)
                {
                    context.Response.StatusCode = StatusCodes.Status500InternalServerError;
                    context.Items[OutcomeKey] = $"{exception.GetType().Name}: {exception.Message}";
                }

                string outcome = context.Items[OutcomeKey] as string ?? string.Empty;
                Console.WriteLine($"{context.Request.Method} {context.Request.Path} -> {context.Response.StatusCode} {outcome}".TrimEnd());
            });

            identity.Map(app);
            Api.Map(app, catalogue, identity);
            Poli.Map(app, catalogue);
            Stripe.Map(app);
            return app;
        }

        /// <summary>
        /// Answers <paramref name="body"/> as JSON with <paramref name="status"/>, and keeps <paramref name="outcome"/> for the log line.
        /// </summary>
        internal static IResult Answer(HttpContext context, int status, object body, string outcome, JsonSerializerOptions? options = null)
        {
            context.Items[OutcomeKey] = outcome;
            return Results.Json(body, options, statusCode: status);
        }

        /// <summary>
        /// Reads the JSON body, or gives null when it is missing or not valid for <typeparamref name="T"/>.
        /// </summary>
        internal static async Task<T?> ReadJson<T>(HttpContext context)
            where T : class
        {
            try
            {
                return await JsonSerializer.DeserializeAsync<T>(context.Request.Body, Json, context.RequestAborted);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        /// <summary>
        /// Reads the form body, or an empty form when the request has none.
        /// </summary>
        internal static async Task<IFormCollection> ReadForm(HttpContext context)
        {
            return context.Request.HasFormContentType ? await context.Request.ReadFormAsync(context.RequestAborted) : FormCollection.Empty;
        }

        /// <summary>
        /// The user name and password of a <c>Basic</c> Authorization header, or null.
        /// </summary>
        internal static (string User, string Password)? ReadBasic(HttpContext context)
        {
            string header = context.Request.Headers.Authorization.ToString();
            if (!header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            byte[] bytes = new byte[header.Length];
            if (!Convert.TryFromBase64String(header.Substring(6).Trim(), bytes, out int length))
            {
                return null;
            }

            string text = Encoding.UTF8.GetString(bytes, 0, length);
            int colon = text.IndexOf(':');
            return colon < 0 ? null : (text.Substring(0, colon), text.Substring(colon + 1));
        }

        /// <summary>
        /// The token of a <c>Bearer</c> Authorization header, or null.
        /// </summary>
        internal static string? ReadBearer(HttpContext context)
        {
            string header = context.Request.Headers.Authorization.ToString();
            return header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? header.Substring(7).Trim() : null;
        }

        /// <summary>
        /// A new random string of <paramref name="length"/> characters taken from <paramref name="characters"/>.
        /// </summary>
        internal static string Random(int length, string characters = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789")
        {
            return RandomNumberGenerator.GetString(characters, length);
        }
    }
}
