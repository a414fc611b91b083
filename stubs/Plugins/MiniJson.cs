// Stand-in for the store plug-in's JSON reader (UnityEngine.Purchasing.MiniJson): parses JSON into
// Dictionary<string, object>, List<object>, string, long or double, bool and null.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine.Purchasing
{
    public static class MiniJson
    {
        /// <summary>Null when the text is not JSON.</summary>
        public static object JsonDecode(string json)
        {
            if (json == null) return null;
            int i = 0;
            try
            {
                object value = Parse(json, ref i);
                Skip(json, ref i);
                // Text left after the value gives null here; the library's reader returns the
                // first value and ignores the rest.
                return i == json.Length ? value : null;
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        static void Skip(string s, ref int i)
        {
            while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
        }

        static object Parse(string s, ref int i)
        {
            Skip(s, ref i);
            char c = s[i];
            if (c == '{')
            {
                var obj = new Dictionary<string, object>();
                i++;
                Skip(s, ref i);
                if (s[i] == '}') { i++; return obj; }
                while (true)
                {
                    Skip(s, ref i);
                    string key = ParseString(s, ref i);
                    Skip(s, ref i);
                    Expect(s, ref i, ':');
                    obj[key] = Parse(s, ref i);
                    Skip(s, ref i);
                    if (s[i++] == '}') return obj;
                    if (s[i - 1] != ',') throw new System.FormatException();
                }
            }
            if (c == '[')
            {
                var list = new List<object>();
                i++;
                Skip(s, ref i);
                if (s[i] == ']') { i++; return list; }
                while (true)
                {
                    list.Add(Parse(s, ref i));
                    Skip(s, ref i);
                    if (s[i++] == ']') return list;
                    if (s[i - 1] != ',') throw new System.FormatException();
                }
            }
            if (c == '"') return ParseString(s, ref i);
            foreach (var (word, value) in new (string, object)[] { ("true", true), ("false", false), ("null", null) })
                if (string.CompareOrdinal(s, i, word, 0, word.Length) == 0) { i += word.Length; return value; }
            int start = i;
            while (i < s.Length && "+-.eE0123456789".IndexOf(s[i]) >= 0) i++;
            string number = s.Substring(start, i - start);
            if (long.TryParse(number, NumberStyles.Integer, CultureInfo.InvariantCulture, out long l)) return l;
            return double.Parse(number, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        static void Expect(string s, ref int i, char c)
        {
            if (s[i++] != c) throw new System.FormatException();
        }

        static string ParseString(string s, ref int i)
        {
            Expect(s, ref i, '"');
            var sb = new StringBuilder();
            while (s[i] != '"')
            {
                char c = s[i++];
                if (c != '\\') { sb.Append(c); continue; }
                c = s[i++];
                switch (c)
                {
                    case 'n': sb.Append('\n'); break;
                    case 't': sb.Append('\t'); break;
                    case 'r': sb.Append('\r'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'u': sb.Append((char)int.Parse(s.Substring(i, 4), NumberStyles.HexNumber)); i += 4; break;
                    default: sb.Append(c); break;
                }
            }
            i++;
            return sb.ToString();
        }
    }
}
