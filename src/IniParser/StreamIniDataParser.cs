using System;
using System.Collections.Generic;
using System.IO;

namespace IniParser
{
    /// <summary>
    /// Reads ini data (sections, keys and comments) from a stream or a string, and writes it back
    /// </summary>
    public class StreamIniDataParser
    {
        /// <summary>
        /// Reads the ini data of a stream
        /// </summary>
        public IniData ReadData(StreamReader reader, bool relaxedIniRead)
        {
            return ReadData(reader.ReadToEnd(), relaxedIniRead);
        }

        /// <summary>
        /// Reads ini data from its text. "[section]" lines, "key = value" lines and ";" comment
        /// lines, which attach to the next section or key; blank lines are skipped. Throws
        /// ParsingException on any other line, on a key outside a section or with a blank in its
        /// name and, unless relaxedIniRead, on a repeated section or key. A relaxed read merges a
        /// repeated section and keeps the later value of a repeated key.
        /// </summary>
        public IniData ReadData(string content, bool relaxedIniRead)
        {
            IniData data = new IniData();
            SectionData section = null;
            List<string> comments = new List<string>();
            string[] lines = content.Split('\n');

            for (int n = 1; n <= lines.Length; n++)
            {
                string line = lines[n - 1].Trim();
                if (line.Length == 0)
                    continue;

                if (line.StartsWith(";"))
                {
                    comments.Add(line.Substring(1).Trim());
                }
                else if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    string name = line.Substring(1, line.Length - 2).Trim();
                    section = data.GetSectionData(name);
                    if (section == null)
                    {
                        section = new SectionData(name);
                        data.Sections.Add(section);
                    }
                    else if (!relaxedIniRead)
                    {
                        throw new ParsingException(string.Format("Repeated section '{0}' at line {1}", name, n));
                    }
                    section.Comments.AddRange(comments);
                    comments.Clear();
                }
                else if (line.IndexOf('=') > 0)
                {
                    int equal = line.IndexOf('=');
                    string key = line.Substring(0, equal).Trim();
                    string value = line.Substring(equal + 1).Trim();
                    if (section == null)
                        throw new ParsingException(string.Format("Key '{0}' outside any section at line {1}", key, n));
                    if (!Assert.StringHasNoBlankSpaces(key))
                        throw new ParsingException(string.Format("Blank in key name '{0}' at line {1}", key, n));
                    if (!section.Keys.AddKey(key, value))
                    {
                        if (!relaxedIniRead)
                            throw new ParsingException(string.Format("Repeated key '{0}' at line {1}", key, n));
                        section.Keys[key] = value;
                    }
                    section.Keys.GetKeyData(key).Comments.AddRange(comments);
                    comments.Clear();
                }
                else
                {
                    throw new ParsingException(string.Format("Unknown line at line {0}: {1}", n, line));
                }
            }
            return data;
        }

        /// <summary>
        /// Writes the sections, keys and comments in order, so that reading them gives the same data
        /// </summary>
        public void WriteData(StreamWriter writer, IniData iniData)
        {
            foreach (SectionData section in iniData.Sections)
            {
                foreach (string comment in section.Comments)
                    writer.WriteLine(";" + comment);
                writer.WriteLine("[" + section.SectionName + "]");
                foreach (KeyData key in section.Keys)
                {
                    foreach (string comment in key.Comments)
                        writer.WriteLine(";" + comment);
                    writer.WriteLine(key.KeyName + " = " + key.Value);
                }
                writer.WriteLine();
            }
        }
    }
}
