// Part of the engine stand-in: reads a view (the plain text form of a prefab, see CONTRACT "Views")
// into a template GameObject tree that stays outside the scene until it is instantiated.
//     name: Type Type key=value key="value with spaces"
// one object a line, two spaces of indent a level; active=false sets the object inactive, any other
// key sets the public field or property of that name on the first component of the line having one.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
    internal static class ViewReader
    {
        private static Dictionary<string, Type> s_dicTypes = new Dictionary<string, Type>();

        public static GameObject Read(string strText, string strWhere)
        {
            GameObject root = null;
            List<GameObject> lstLevels = new List<GameObject>();
            string[] lines = strText.Replace("\r", string.Empty).Split('\n');
            for (int iLine = 0; iLine < lines.Length; ++iLine)
            {
                string line = lines[iLine];
                string trimmed = line.Trim();
                if (trimmed.Length == 0 || trimmed.StartsWith("#"))
                    continue;
                int iIndent = 0;
                while (iIndent < line.Length && line[iIndent] == ' ')
                    ++iIndent;
                int iLevel = iIndent / 2;
                string where = strWhere + ":" + (iLine + 1);
                if (iLevel > lstLevels.Count || (iLevel == 0 && root != null))
                    throw new FormatException("view " + where + ": indent does not follow the tree");

                int iColon = trimmed.IndexOf(':');
                string strName = iColon < 0 ? trimmed : trimmed.Substring(0, iColon).Trim();
                List<string> tokens = Tokens(iColon < 0 ? string.Empty : trimmed.Substring(iColon + 1));

                GameObject go = new GameObject(strName, false);
                if (iLevel == 0)
                    root = go;
                else
                    go.transform.Attach(lstLevels[iLevel - 1].transform);
                lstLevels.RemoveRange(iLevel, lstLevels.Count - iLevel);
                lstLevels.Add(go);

                List<Component> lstLine = new List<Component>();
                foreach (string token in tokens)
                {
                    if (token.IndexOf('=') >= 0)
                        continue;
                    Type type = FindType(token);
                    if (type == null)
                        Console.WriteLine("view " + where + ": no component type " + token);
                    else
                        lstLine.Add(go.AddComponentNoLife(type));
                }
                foreach (string token in tokens)
                {
                    int iEq = token.IndexOf('=');
                    if (iEq < 0)
                        continue;
                    string key = token.Substring(0, iEq);
                    string value = token.Substring(iEq + 1);
                    if (key == "active")
                        go.m_bActiveSelf = value == "true";
                    else if (!Set(lstLine, key, value))
                        Console.WriteLine("view " + where + ": no component with " + key);
                }
            }
            if (root == null)
                throw new FormatException("view " + strWhere + ": empty");
            return root;
        }

        // Words separated by spaces; a "double quoted" value keeps its spaces (\" and \\ inside).
        private static List<string> Tokens(string s)
        {
            List<string> lst = new List<string>();
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            bool bQuoted = false, bAny = false;
            for (int i = 0; i < s.Length; ++i)
            {
                char c = s[i];
                if (bQuoted && c == '\\' && i + 1 < s.Length)
                {
                    sb.Append(s[++i]);
                }
                else if (c == '"')
                {
                    bQuoted = !bQuoted;
                    bAny = true;
                }
                else if (!bQuoted && char.IsWhiteSpace(c))
                {
                    if (bAny)
                        lst.Add(sb.ToString());
                    sb.Clear();
                    bAny = false;
                }
                else
                {
                    sb.Append(c);
                    bAny = true;
                }
            }
            if (bAny)
                lst.Add(sb.ToString());
            return lst;
        }

        // A component type by its simple name, in any loaded assembly.
        private static Type FindType(string name)
        {
            Type found;
            if (s_dicTypes.TryGetValue(name, out found))
                return found;
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = asm.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type t in types)
                {
                    if (t != null && t.Name == name && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
                    {
                        found = t;
                        break;
                    }
                }
                if (found != null)
                    break;
            }
            if (found != null)
                s_dicTypes[name] = found;
            return found;
        }

        private static bool Set(List<Component> lstLine, string key, string value)
        {
            foreach (Component c in lstLine)
            {
                FieldInfo f = c.GetType().GetField(key, BindingFlags.Instance | BindingFlags.Public);
                if (f != null)
                {
                    f.SetValue(c, Convert(value, f.FieldType));
                    return true;
                }
                PropertyInfo p = c.GetType().GetProperty(key, BindingFlags.Instance | BindingFlags.Public);
                if (p != null && p.CanWrite)
                {
                    p.SetValue(c, Convert(value, p.PropertyType));
                    return true;
                }
            }
            return false;
        }

        private static object Convert(string value, Type type)
        {
            if (type == typeof(string))
                return value;
            if (type.IsEnum)
                return Enum.Parse(type, value);
            if (type == typeof(bool))
                return value == "true" || value == "1";
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
