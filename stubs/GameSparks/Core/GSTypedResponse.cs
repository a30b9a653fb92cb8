// Stand-in for GameSparks (the game's server): the base of the responses, over the response body.
using Newtonsoft.Json.Linq;

namespace GameSparks.Core
{
    public class GSTypedResponse
    {
        protected readonly GSData response;

        public GSTypedResponse(GSData data)
        {
            response = data;
        }

        public bool HasErrors
        {
            get { return response.ContainsKey("error"); }
        }

        public GSData Errors
        {
            get
            {
                JToken error = response.Get("error");
                if (error == null)
                    return null;
                return error is JObject ? new GSData((JObject)error) : new GSData(new JObject { ["error"] = error });
            }
        }

        public GSData ScriptData
        {
            get { return response.GetGSData("scriptData"); }
        }

        public string JSONString
        {
            get { return response.JSON; }
        }
    }
}
