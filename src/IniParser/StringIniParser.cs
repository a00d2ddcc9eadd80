using System.Text;
using System.IO;

namespace IniParser
{
    /// <summary>
    /// Parses ini-files (or generic data files with sections and properties) 
    /// as a string to a IniData object, and may generate the .ini data 
    /// For more details see the base class for stream based access
    /// </summary>
    public class StringIniParser : StreamIniDataParser
    {

        /// <summary>
        /// Method that returns the ini data parsed from the string given. It won't clean up any data,
        /// just read what is there.
        /// </summary>
        /// <param name="dataStr"></param>
        /// <returns></returns>
        public IniData ParseString(string dataStr)
        {
            // Non-relaxed read.
            return this.ParseString(dataStr, false);
        }

        /// <summary>
        /// Method that returns the ini data parsed from the string given
        /// </summary>
        /// <param name="dataStr"></param>
        /// <returns></returns>
        public IniData ParseString(string dataStr, bool relaxedIniRead) {
            // The stream reads UTF-8 bytes of dataStr and is read-only. A null dataStr throws from
            // GetBytes.
            using (MemoryStream fileIniDataStreamReader = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(dataStr), false))
            {
                using (StreamReader sr = new StreamReader(fileIniDataStreamReader))
                {
                    return ReadData(sr, relaxedIniRead);
                }
            }
        }

        /// <summary>
        /// Parses the given IniData and returns its representation as a string
        /// </summary>
        /// <param name="iniData"></param>
        /// <returns></returns>
        public string WriteString(IniData iniData)
        {

            using (MemoryStream fileIniDataStreamWriter = new MemoryStream())
            {
                using (StreamWriter sw = new StreamWriter(fileIniDataStreamWriter))
                {
                    WriteData(sw, iniData);
                    // Needed before ToArray. Otherwise text still buffered in the writer is
                    // missing from the result.
                    sw.Flush();

                    // Decoded as UTF-8, the StreamWriter default encoding, so the text comes back
                    // unchanged.
                    string s = System.Text.Encoding.UTF8.GetString(fileIniDataStreamWriter.ToArray());
                    fileIniDataStreamWriter.Close();
                    sw.Close();
                    return s;
                }                
            }
        }
    }
}
