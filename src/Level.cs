/*
 * Holds a level string split into header pairs and objects, lets callers append channels and
 * objects, and joins them back. ExtractFromPlist makes one Level per k_ entry of a decoded save
 * and keeps its key, so RewriteInPlist can write the gzip-encoded string back to that same entry.
 * ToGMD wraps the string with the name in a new plist.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Xml;

namespace DrawGD.ImageToLevelAPI
{
    /// <summary>
    /// A level of the save file. Its level string is "header;object;object;...;": the header and
    /// each object are comma-separated key,value pairs, and the header's kS38 holds the colour
    /// channels, each followed by '|'.
    /// </summary>
    class Level
    {
        private const string LevelsPath = "/plist/dict/k[.='LLM_01']/following-sibling::d[1]";
        private readonly string _name;
        // The level's k_N key in the save file, or null for a new level.
        private readonly string _key;
        private readonly List<string> _header;
        private readonly List<string> _objects = new List<string>();
        /// <summary>
        /// A new level starts with the header key kS38, an empty value and no objects, so its
        /// LevelString is "kS38,;".
        /// </summary>
        public Level(string name) : this(name, null, "kS38,;")
        {
        }
        private Level(string name, string key, string levelString)
        {
            _name = name;
            _key = key;
            // For "kS38,a|;1,1;1,2;" the header becomes kS38 and a|, and the objects become 1,1
            // and 1,2. The empty piece after the last ';' is dropped.
            string[] parts = levelString.Split(';');
            _header = parts[0] == string.Empty ? new List<string>() : parts[0].Split(',').ToList();
            _objects.AddRange(parts.Skip(1).Where(o => o != string.Empty));
        }
        public string LevelString => string.Join(",", _header) + ";" + string.Concat(_objects.Select(o => o + ";"));
        public static Level[] ExtractFromPlist(XmlDocument plist)
        {
            List<Level> levels = new List<Level>();
            // Only keys beginning with k_ are read, so a sibling such as _isArr is skipped. A
            // missing k4 gives an empty level, and a missing k2 gives a null name.
            foreach (XmlNode key in plist.SelectNodes(LevelsPath + "/k[starts-with(., 'k_')]"))
            {
                XmlNode data = key.SelectSingleNode("following-sibling::d[1]");
                XmlNode k4 = data.SelectSingleNode("k[.='k4']/following-sibling::*[1]");
                levels.Add(new Level(data.SelectSingleNode("k[.='k2']/following-sibling::*[1]")?.InnerText, key.InnerText, k4 == null ? string.Empty : Coding.GZipDecompress(k4.InnerText)));
            }
            return levels.ToArray();
        }
        public void AddColorString(string color)
        {
            int index = _header.IndexOf("kS38");
            if (index == -1)
            {
                // With no kS38, the pair is added at the end and index points at its key. A first
                // colour X therefore leaves the value "X|".
                _header.AddRange(new[] { "kS38", string.Empty });
                index = _header.Count - 2;
            }
            _header[index + 1] += color + "|";
        }
        public void AddObjectString(string obj)
        {
            _objects.Add(obj);
        }
        public void RewriteInPlist(XmlDocument plist)
        {
            XmlNode data = plist.SelectSingleNode($"{LevelsPath}/k[.='{_key}']/following-sibling::d[1]");
            XmlNode k4 = data.SelectSingleNode("k[.='k4']/following-sibling::*[1]");
            if (k4 == null)
            {
                // A level read without k4 gets a new k and s pair at the end of its dict, where
                // ExtractFromPlist will find it next time.
                data.AppendChild(plist.CreateElement("k")).InnerText = "k4";
                k4 = data.AppendChild(plist.CreateElement("s"));
            }
            k4.InnerText = Coding.GZipCompress(LevelString);
        }
        public string ToGMD()
        {
            return "<?xml version=\"1.0\"?><plist version=\"1.0\" gjver=\"2.0\"><dict><k>kCEK</k><i>4</i><k>k2</k><s>"
                + SecurityElement.Escape(_name) + "</s><k>k4</k><s>" + Coding.GZipCompress(LevelString) + "</s></dict></plist>";
        }
        public string GetInformation()
        {
            int index = _header.IndexOf("kS38");
            int channels = index == -1 ? 0 : _header[index + 1].Count(c => c == '|');
            return $"Name: {_name}\nObjects: {_objects.Count}\nColour channels: {channels}";
        }
        public override string ToString()
        {
            return _name;
        }
    }
}
