using System;
using System.IO;
using Newtonsoft.Json.Linq;

namespace Game.Tests
{
    // Answers of the stand-in servers for tests: the shipped start answers with the test's changes.
    public static class Answers
    {
        public static JObject Shipped(string path)
        {
            return JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "answers", path)));
        }

        // The shipped device login with the given wallet and level; edit changes its scriptData.
        public static string Login(long? coins = null, int? spins = null, int? level = null, Action<JObject> edit = null)
        {
            JObject login = Shipped("gamesparks/DeviceAuthenticationRequest.json");
            JObject data = (JObject)login["scriptData"];
            if (coins.HasValue)
            {
                data["COINS"] = coins.Value;
            }
            if (spins.HasValue)
            {
                data["FREE_SPINS"] = spins.Value;
            }
            if (level.HasValue)
            {
                data["PLAYER_LEVEL"] = level.Value;
            }
            if (edit != null)
            {
                edit(data);
            }
            return login.ToString();
        }

        public static string RemoteConfig(string maintenance = null, string forceUpdate = null)
        {
            JObject config = Shipped("firebase/remoteconfig.json");
            if (maintenance != null)
            {
                config["config_System_Maintenance"] = maintenance;
            }
            if (forceUpdate != null)
            {
                config["config_ForceUpdate"] = forceUpdate;
            }
            return config.ToString();
        }
    }
}
