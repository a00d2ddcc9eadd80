namespace IniParser
{
    /// <summary>
    /// Parses ini-files (or generic data files with sections and properties) 
    /// to a IniData object, and generates the .ini data from such an object.
    /// </summary>
	public class FileIniDataParser : StreamIniDataParser
	{
		/// <summary>
		/// Method that loads from a string
		/// </summary>
		/// <param name="fileContent">file content</param>
		/// <returns></returns>
		public IniData LoadString(string fileContent)
		{
			// The false flag gives the same non-relaxed read as the one-argument ParseString.
			return ReadData(fileContent, false);
		}
	}
}
