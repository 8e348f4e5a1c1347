// Stand-in for ZenFulcrum Embedded Browser's JSONNode: a JSON value passed between C# and the
// page. A missing key or index gives an Invalid node (no throw); AsJSON serializes the node and
// throws for an Invalid one; (string)node is the raw text of a string node, else null.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text;

namespace ZenFulcrum.EmbeddedBrowser
{
    /// <summary>
    /// Each node keeps a type tag and one boxed value: a List for arrays, a Dictionary for objects,
    /// a double, a bool, a string, or nothing. Write walks a node tree recursively into one
    /// StringBuilder and skips object members whose value is Invalid. Parse reads text by recursive
    /// descent, and every helper moves one shared position passed by ref.
    /// </summary>
    public sealed class JSONNode
    {
        public enum NodeType
        {
            Invalid,
            Null,
            Bool,
            Number,
            String,
            Array,
            Object
        }

        /// <summary>The value of a missing key or index, and of JavaScript's undefined.</summary>
        public static readonly JSONNode InvalidNode = new JSONNode(NodeType.Invalid, null);

        public static readonly JSONNode NullNode = new JSONNode(NodeType.Null, null);

        private readonly object value;

        private JSONNode(NodeType type, object value)
        {
            Type = type;
            this.value = value;
        }

        public NodeType Type { get; }

        public bool IsValid => Type != NodeType.Invalid;

        public JSONNode this[int index]
        {
            get
            {
                List<JSONNode> list = value as List<JSONNode>;
                return list != null && index >= 0 && index < list.Count ? list[index] : InvalidNode;
            }
        }

        public JSONNode this[string key]
        {
            get
            {
                Dictionary<string, JSONNode> dict = value as Dictionary<string, JSONNode>;
                return dict != null && key != null && dict.TryGetValue(key, out JSONNode v) ? v : InvalidNode;
            }
        }

        public static implicit operator JSONNode(string s)
        {
            return s == null ? NullNode : new JSONNode(NodeType.String, s);
        }

        public static explicit operator string(JSONNode node)
        {
            return node != null && node.Type == NodeType.String ? (string)node.value : null;
        }

        public static JSONNode Number(double n)
        {
            return new JSONNode(NodeType.Number, n);
        }

        public static JSONNode Bool(bool b)
        {
            return new JSONNode(NodeType.Bool, b);
        }

        public static JSONNode Array(IEnumerable<JSONNode> items)
        {
            return new JSONNode(NodeType.Array, new List<JSONNode>(items));
        }

        /// <summary>An object from key/value pairs: Object("a", 1-node, "b", "text", ...).</summary>
        public static JSONNode Object(params object[] keysAndValues)
        {
            Dictionary<string, JSONNode> dict = new Dictionary<string, JSONNode>();
            for (int i = 0; i + 1 < keysAndValues.Length; i += 2)
            {
                object v = keysAndValues[i + 1];
                dict[(string)keysAndValues[i]] = v as JSONNode ?? (JSONNode)(v as string);
            }
            return new JSONNode(NodeType.Object, dict);
        }

        /// <summary>JSON text of the node; an Invalid node (undefined) throws.</summary>
        public string AsJSON
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                Write(sb);
                return sb.ToString();
            }
        }

        public override string ToString()
        {
            return IsValid ? AsJSON : "undefined";
        }

        private void Write(StringBuilder sb)
        {
            switch (Type)
            {
                case NodeType.Invalid:
                    throw new SerializationException("Can't serialize an invalid JSONNode");
                case NodeType.Null:
                    sb.Append("null");
                    break;
                case NodeType.Bool:
                    sb.Append((bool)value ? "true" : "false");
                    break;
                case NodeType.Number:
                    double d = (double)value;
                    if (double.IsNaN(d) || double.IsInfinity(d))
                    {
                        sb.Append("null");
                    }
                    else if (d == Math.Floor(d) && Math.Abs(d) < 1e15)
                    {
                        sb.Append(((long)d).ToString(CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        sb.Append(d.ToString("R", CultureInfo.InvariantCulture));
                    }
                    break;
                case NodeType.String:
                    Quote(sb, (string)value);
                    break;
                case NodeType.Array:
                    sb.Append('[');
                    List<JSONNode> list = (List<JSONNode>)value;
                    for (int i = 0; i < list.Count; i++)
                    {
                        sb.Append(i > 0 ? "," : "");
                        list[i].Write(sb);
                    }
                    sb.Append(']');
                    break;
                default:
                    sb.Append('{');
                    bool first = true;
                    foreach (KeyValuePair<string, JSONNode> kv in (Dictionary<string, JSONNode>)value)
                    {
                        if (!kv.Value.IsValid)
                        {
                            continue;
                        }
                        sb.Append(first ? "" : ",");
                        first = false;
                        Quote(sb, kv.Key);
                        sb.Append(':');
                        kv.Value.Write(sb);
                    }
                    sb.Append('}');
                    break;
            }
        }

        private static void Quote(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < 0x20 || c == '\u2028' || c == '\u2029')
                        {
                            sb.Append("\\u").Append(((int)c).ToString("x4"));
                        }
                        else
                        {
                            sb.Append(c);
                        }
                        break;
                }
            }
            sb.Append('"');
        }

        /// <summary>Parses JSON text (any value at the top); throws SerializationException on bad input.</summary>
        public static JSONNode Parse(string json)
        {
            json = json ?? "";
            int pos = 0;
            JSONNode node = ParseValue(json, ref pos);
            SkipSpace(json, ref pos);
            if (pos != json.Length)
            {
                throw Error(json, pos);
            }
            return node;
        }

        private static JSONNode ParseValue(string s, ref int p)
        {
            SkipSpace(s, ref p);
            if (p >= s.Length)
            {
                throw Error(s, p);
            }
            char c = s[p];
            if (c == '{')
            {
                Dictionary<string, JSONNode> dict = new Dictionary<string, JSONNode>();
                p++;
                SkipSpace(s, ref p);
                if (p < s.Length && s[p] == '}')
                {
                    p++;
                    return new JSONNode(NodeType.Object, dict);
                }
                while (true)
                {
                    SkipSpace(s, ref p);
                    if (p >= s.Length || s[p] != '"')
                    {
                        throw Error(s, p);
                    }
                    string key = ParseString(s, ref p);
                    SkipSpace(s, ref p);
                    Expect(s, ref p, ':');
                    dict[key] = ParseValue(s, ref p);
                    SkipSpace(s, ref p);
                    if (p < s.Length && s[p] == ',')
                    {
                        p++;
                        continue;
                    }
                    Expect(s, ref p, '}');
                    return new JSONNode(NodeType.Object, dict);
                }
            }
            if (c == '[')
            {
                List<JSONNode> list = new List<JSONNode>();
                p++;
                SkipSpace(s, ref p);
                if (p < s.Length && s[p] == ']')
                {
                    p++;
                    return new JSONNode(NodeType.Array, list);
                }
                while (true)
                {
                    list.Add(ParseValue(s, ref p));
                    SkipSpace(s, ref p);
                    if (p < s.Length && s[p] == ',')
                    {
                        p++;
                        continue;
                    }
                    Expect(s, ref p, ']');
                    return new JSONNode(NodeType.Array, list);
                }
            }
            if (c == '"')
            {
                return new JSONNode(NodeType.String, ParseString(s, ref p));
            }
            foreach (string word in new[] { "true", "false", "null" })
            {
                if (string.CompareOrdinal(s, p, word, 0, word.Length) == 0)
                {
                    p += word.Length;
                    return word == "null" ? NullNode : Bool(word == "true");
                }
            }
            int start = p;
            while (p < s.Length && "+-0123456789.eE".IndexOf(s[p]) >= 0)
            {
                p++;
            }
            if (!double.TryParse(s.Substring(start, p - start), NumberStyles.Float, CultureInfo.InvariantCulture, out double d))
            {
                throw Error(s, start);
            }
            return Number(d);
        }

        private static string ParseString(string s, ref int p)
        {
            StringBuilder sb = new StringBuilder();
            p++;
            while (p < s.Length && s[p] != '"')
            {
                char c = s[p++];
                if (c != '\\')
                {
                    sb.Append(c);
                    continue;
                }
                if (p >= s.Length)
                {
                    break;
                }
                char e = s[p++];
                switch (e)
                {
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'u':
                        if (p + 4 > s.Length || !int.TryParse(s.Substring(p, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int code))
                        {
                            throw Error(s, p);
                        }
                        sb.Append((char)code);
                        p += 4;
                        break;
                    default: sb.Append(e); break;
                }
            }
            Expect(s, ref p, '"');
            return sb.ToString();
        }

        private static void SkipSpace(string s, ref int p)
        {
            while (p < s.Length && char.IsWhiteSpace(s[p]))
            {
                p++;
            }
        }

        private static void Expect(string s, ref int p, char c)
        {
            if (p >= s.Length || s[p] != c)
            {
                throw Error(s, p);
            }
            p++;
        }

        private static SerializationException Error(string s, int p)
        {
            return new SerializationException("Bad JSON at " + p + ": " + s);
        }
    }
}
