// Stand-in for the ObsaDex cloud services, which cannot be had here: one in-memory ASP.NET Core
// program serving every route the library calls on one address. See the README.
using System.Text.Json;
using System.Text.Json.Serialization;

namespace CloudServices
{
    public static class CloudServicesApp
    {
        public static void Main(string[] args) => Build(args).Run();

        /// <summary>Builds the program with every route mapped; tests start it in-process.</summary>
        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.Services.ConfigureHttpJsonOptions(options =>
            {
                options.SerializerOptions.PropertyNameCaseInsensitive = true;
                options.SerializerOptions.NumberHandling = JsonNumberHandling.AllowReadingFromString;
                options.SerializerOptions.Converters.Add(new JsonStringEnumConverter());
            });
            var app = builder.Build();
            var store = Store.Load(Path.Combine(AppContext.BaseDirectory, "seed.json"));
            app.MapSts(store);
            app.MapStorage(store);
            app.MapMetadata(store);
            app.MapThumbnails(store);
            app.MapLibrary(store);
            app.MapProfiles(store);
            app.MapAssessments(store);
            app.MapAssets(store);
            app.MapPresentation(store);
            app.MapSurveys(store);
            app.MapActivationKeys(store);
            return app;
        }
    }
}
