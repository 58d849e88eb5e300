// Stand-in for the Codeplex DynamicJson library (Codeplex.Data.DynamicJson), which no registry
// serves: a dynamic JSON object or array read and written through Newtonsoft.Json. As in that
// library, numbers read back as double, a missing member throws RuntimeBinderException, and
// ToString() gives the compact JSON text.
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Codeplex.Data
{
    public class DynamicJson : DynamicObject
    {
        private readonly JToken token;

        /// <summary>
        /// An empty JSON object.
        /// </summary>
        public DynamicJson()
        {
            token = new JObject();
        }

        private DynamicJson(JToken token)
        {
            this.token = token;
        }

        /// <summary>
        /// Parses JSON text. Objects and arrays come back as DynamicJson, other values as
        /// string, double, bool or null. Date-like strings stay strings.
        /// </summary>
        public static dynamic Parse(string json)
        {
            using (var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })
            {
                return ToValue(JToken.ReadFrom(reader));
            }
        }

        /// <summary>
        /// True when this is an object holding the member.
        /// </summary>
        public bool IsDefined(string name)
        {
            return token is JObject o && o.Property(name) != null;
        }

        public override string ToString()
        {
            return token.ToString(Formatting.None);
        }

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            JProperty p = (token as JObject)?.Property(binder.Name);
            result = p == null ? null : ToValue(p.Value);
            return p != null;
        }

        public override bool TrySetMember(SetMemberBinder binder, object value)
        {
            if (!(token is JObject o))
            {
                return false;
            }
            o[binder.Name] = ToToken(value);
            return true;
        }

        public override bool TryGetIndex(GetIndexBinder binder, object[] indexes, out object result)
        {
            JToken item = indexes[0] is int i ? (token as JArray)?[i] : (token as JObject)?.Property(indexes[0] as string)?.Value;
            result = item == null ? null : ToValue(item);
            return item != null;
        }

        /// <summary>
        /// To IEnumerable or object[]: an array gives its values, an object gives
        /// KeyValuePair&lt;string, object&gt; members. Any other type is deserialized.
        /// </summary>
        public override bool TryConvert(ConvertBinder binder, out object result)
        {
            if (binder.Type == typeof(IEnumerable) || binder.Type == typeof(object[]))
            {
                IEnumerable<object> items = token is JObject o
                    ? o.Properties().Select(p => (object)new KeyValuePair<string, object>(p.Name, ToValue(p.Value)))
                    : token.Children().Select(ToValue);
                result = items.ToArray();
            }
            else
            {
                result = token.ToObject(binder.Type);
            }
            return true;
        }

        private static object ToValue(JToken t)
        {
            switch (t.Type)
            {
                case JTokenType.Object:
                case JTokenType.Array:
                    return new DynamicJson(t);
                case JTokenType.Integer:
                case JTokenType.Float:
                    return (double)t;
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;
                default:
                    return ((JValue)t).Value;
            }
        }

        private static JToken ToToken(object value)
        {
            if (value == null)
            {
                return JValue.CreateNull();
            }
            if (value is DynamicJson d)
            {
                return d.token.DeepClone();
            }
            if (value is IEnumerable e && !(value is string))
            {
                return new JArray(e.Cast<object>().Select(ToToken));
            }
            return JToken.FromObject(value);
        }
    }
}
