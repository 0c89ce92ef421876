using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DL.SimpleJSON
{
    /// <summary>A JSON object built key by key; ToString gives it as compact JSON text.</summary>
    public class JSONObject
    {
        private readonly JObject _obj = new JObject();

        public void Add(string key, string value)
        {
            _obj[key] = value;
        }

        public void Add(string key, int value)
        {
            _obj[key] = value;
        }

        public override string ToString()
        {
            return _obj.ToString(Formatting.None);
        }
    }
}
