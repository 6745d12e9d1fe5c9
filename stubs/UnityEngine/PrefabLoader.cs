// Stand-in of the Unity engine (prefab assets), written for the plain prefab format of DESIGN.md: one line per object,
// its path under the root ('.' is the root), then component type names each followed by field=value settings, and
// @inactive, @layer=NAME, @tag=NAME. Values: a path in the file, [a,b] arrays, prefab:Resources/Path, or literals.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    internal static class PrefabLoader
    {
        private struct Setting { public Component Target; public string Field, Value; public int Line; }

        /// <summary>
        /// Unity deserializes prefabs that the editor has built. This method instead reads the text
        /// format at run time and creates every object first. It applies field settings only after
        /// the last line, so a setting can refer to an object declared on a later line.
        /// </summary>
        internal static GameObject Load(string file, string rootName)
        {
            bool prev = EngineLoop.BuildingAsset;
            EngineLoop.BuildingAsset = true;
            try
            {
                GameObject root = new GameObject(rootName);
                Dictionary<string, GameObject> objects = new Dictionary<string, GameObject> { { ".", root } };
                List<Setting> settings = new List<Setting>();
                string[] lines = File.ReadAllLines(file);
                for (int ln = 0; ln < lines.Length; ln++)
                {
                    string line = lines[ln].Trim();
                    if (line.Length == 0 || line.StartsWith("#") || line.StartsWith("//")) continue;
                    List<string> tokens = Tokenize(line);
                    GameObject go = GetOrCreate(objects, tokens[0]);
                    Component current = null;
                    for (int i = 1; i < tokens.Count; i++)
                    {
                        string tok = tokens[i];
                        int eq = tok.IndexOf('=');
                        if (tok == "@inactive") go.SetActive(false);
                        else if (tok.StartsWith("@layer=")) { string l = Unquote(tok.Substring(7)); go.layer = int.TryParse(l, out int n) ? n : LayerMask.NameToLayer(l); }
                        else if (tok.StartsWith("@tag=")) go.tag = Unquote(tok.Substring(5));
                        else if (eq > 0 && tok[0] != '"')
                        {
                            if (current == null) Warn(file, ln, "no component for " + tok);
                            else settings.Add(new Setting { Target = current, Field = tok.Substring(0, eq), Value = tok.Substring(eq + 1), Line = ln });
                        }
                        else
                        {
                            Type t = EngineLoop.FindType(tok);
                            if (t == null || !typeof(Component).IsAssignableFrom(t)) { Warn(file, ln, "unknown component " + tok); current = null; }
                            else current = t == typeof(Transform) ? go.transform : go.AddComponent(t);
                        }
                    }
                }
                foreach (Setting s in settings) Set(s, objects, file);
                return root;
            }
            finally { EngineLoop.BuildingAsset = prev; }
        }

        private static void Warn(string file, int line, string msg) { Debug.LogWarning(Path.GetFileName(file) + ":" + (line + 1) + ": " + msg); }

        private static GameObject GetOrCreate(Dictionary<string, GameObject> objects, string path)
        {
            path = Norm(path);
            if (objects.TryGetValue(path, out GameObject go)) return go;
            int slash = path.LastIndexOf('/');
            GameObject parent = GetOrCreate(objects, slash < 0 ? "." : path.Substring(0, slash));
            go = new GameObject(path.Substring(slash + 1));
            go.transform.SetParent(parent.transform, false);
            return objects[path] = go;
        }

        private static string Norm(string path)
        {
            path = Unquote(path).Trim('/');
            if (path.StartsWith("./")) path = path.Substring(2);
            return path.Length == 0 ? "." : path;
        }

        private static void Set(Setting s, Dictionary<string, GameObject> objects, string file)
        {
            FieldInfo f = null;
            PropertyInfo p = null;
            for (Type t = s.Target.GetType(); t != null && f == null && p == null; t = t.BaseType)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                f = t.GetField(s.Field, flags);
                if (f == null) { p = t.GetProperty(s.Field, flags); if (p != null && !p.CanWrite) p = null; }
            }
            if (f == null && p == null) { Warn(file, s.Line, s.Target.GetType().Name + " has no field " + s.Field); return; }
            try
            {
                object v = Parse(s.Value, f != null ? f.FieldType : p.PropertyType, objects, file, s.Line);
                if (f != null) f.SetValue(s.Target, v);
                else p.SetValue(s.Target, v);
            }
            catch (Exception e) { Warn(file, s.Line, s.Field + "=" + s.Value + ": " + e.Message); }
        }

        private static object Parse(string text, Type type, Dictionary<string, GameObject> objects, string file, int line)
        {
            if (text == "null") return null;
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type et = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                List<string> items = SplitList(text);
                IList list = type.IsArray ? (IList)Array.CreateInstance(et, items.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < items.Count; i++)
                {
                    object v = Parse(items[i], et, objects, file, line);
                    if (type.IsArray) list[i] = v; else list.Add(v);
                }
                return list;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                GameObject go;
                if (text.StartsWith("prefab:"))
                {
                    string res = Unquote(text.Substring(7));
                    if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject)) return Resources.Load(res, type);
                    go = Resources.Load(res, typeof(GameObject)) as GameObject;
                }
                else objects.TryGetValue(Norm(text), out go);
                if (go == null) { Warn(file, line, "no object " + text); return null; }
                if (type.IsInstanceOfType(go)) return go;
                Component c = go.GetComponent(type);
                if (c == null) Warn(file, line, text + " has no " + type.Name);
                return c;
            }
            if (type == typeof(string)) return Unquote(text);
            if (type.IsEnum) return Enum.Parse(type, Unquote(text).Replace('|', ','), true);
            if (type.IsPrimitive || type == typeof(decimal)) return Convert.ChangeType(Unquote(text), type, CultureInfo.InvariantCulture);
            float[] n = Numbers(text);
            float Get(int i, float d) { return i < n.Length ? n[i] : d; }
            if (type == typeof(Vector2)) return new Vector2(Get(0, 0f), Get(1, 0f));
            if (type == typeof(Vector3)) return new Vector3(Get(0, 0f), Get(1, 0f), Get(2, 0f));
            if (type == typeof(Vector4)) return new Vector4(Get(0, 0f), Get(1, 0f), Get(2, 0f), Get(3, 0f));
            if (type == typeof(Quaternion)) return n.Length == 4 ? new Quaternion(n[0], n[1], n[2], n[3]) : Quaternion.Euler(Get(0, 0f), Get(1, 0f), Get(2, 0f));
            if (type == typeof(Color)) return new Color(Get(0, 0f), Get(1, 0f), Get(2, 0f), Get(3, 1f));
            throw new NotSupportedException("no literal form for " + type.Name);
        }

        private static float[] Numbers(string text)
        {
            string[] parts = text.Trim('(', ')', '[', ']', '"').Split(',');
            float[] n = new float[parts.Length];
            for (int i = 0; i < parts.Length; i++) n[i] = float.Parse(parts[i].Trim(), CultureInfo.InvariantCulture);
            return n;
        }

        private static string Unquote(string s)
        {
            if (s.Length < 2 || s[0] != '"' || s[s.Length - 1] != '"') return s;
            StringBuilder sb = new StringBuilder();
            for (int i = 1; i < s.Length - 1; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length - 1) { c = s[++i]; if (c == 'n') c = '\n'; }
                sb.Append(c);
            }
            return sb.ToString();
        }

        // Splits on top-level separators (white space in a line, commas in a list), keeping quoted text and brackets whole.
        private static List<string> Split(string s, Func<char, bool> isSep)
        {
            List<string> parts = new List<string>();
            StringBuilder sb = new StringBuilder();
            bool quoted = false;
            int depth = 0;
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (quoted)
                {
                    sb.Append(c);
                    if (c == '\\' && i + 1 < s.Length) sb.Append(s[++i]);
                    else if (c == '"') quoted = false;
                    continue;
                }
                if (c == '"') quoted = true;
                else if (c == '[' || c == '(') depth++;
                else if (c == ']' || c == ')') depth--;
                if (depth == 0 && isSep(c)) { if (sb.Length > 0) parts.Add(sb.ToString()); sb.Clear(); }
                else sb.Append(c);
            }
            if (sb.Length > 0) parts.Add(sb.ToString());
            return parts;
        }

        private static List<string> Tokenize(string line) { return Split(line, char.IsWhiteSpace); }

        private static List<string> SplitList(string text)
        {
            text = text.Trim();
            if (text.StartsWith("[") && text.EndsWith("]")) text = text.Substring(1, text.Length - 2);
            List<string> items = Split(text, c => c == ',');
            for (int i = 0; i < items.Count; i++) items[i] = items[i].Trim();
            return items;
        }
    }
}
