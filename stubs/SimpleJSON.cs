// Stand-in for SimpleJSON: the members that the scripts call, reading through System.Text.Json.
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        internal readonly JsonElement? element;

        internal JSONNode(JsonElement? element)
        {
            this.element = element;
        }

        public JSONNode this[string key]
        {
            get { return new JSONNode(element?.ValueKind == JsonValueKind.Object && element.Value.TryGetProperty(key, out JsonElement v) ? v : (JsonElement?)null); }
        }

        /// <summary>
        /// An index past the end reads as an empty value.
        /// </summary>
        public JSONNode this[int index]
        {
            get { return new JSONNode(element?.ValueKind == JsonValueKind.Array && index >= 0 && index < element.Value.GetArrayLength() ? element.Value[index] : (JsonElement?)null); }
        }

        public JSONArray AsArray
        {
            get { return new JSONArray(element); }
        }

        /// <summary>
        /// A string's text, a number's digits, or null for an empty value.
        /// </summary>
        public static implicit operator string(JSONNode node)
        {
            if (node?.element == null)
            {
                return null;
            }
            return node.element.Value.ValueKind == JsonValueKind.String ? node.element.Value.GetString() : node.element.Value.GetRawText();
        }
    }

    public class JSONArray : JSONNode
    {
        internal JSONArray(JsonElement? element) : base(element)
        {
        }
    }

    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return new JSONNode(JsonDocument.Parse(aJSON).RootElement);
        }
    }
}
