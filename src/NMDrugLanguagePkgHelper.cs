/*
 * Picks the drug text file for a language: Data.json for zh_CN, otherwise
 * Language/Data_<code>.json, or Language/<code>.json when that file is absent.
 */
using System.IO;


namespace VLabPlatform
{
	public sealed class NMDrugLanguagePkgHelper
	{
		public static string GetLanguagePkgFile(string drugDir, string languageCode)
		{
			// A null or empty code returns null instead of a path.
			if (string.IsNullOrEmpty(languageCode))
				return null;

			string languageFilePath = string.Empty;
			if (languageCode == "zh_CN")
			{
				languageFilePath = string.Format("{0}/Data.json", drugDir);
			}
			else
			{
				languageFilePath = string.Format("{0}/{1}/Data_{2}.json", drugDir, "Language", languageCode);

				if (!File.Exists(languageFilePath))
				{
					languageFilePath = string.Format("{0}/{1}/{2}.json", drugDir, "Language", languageCode);
				}
			}

			return languageFilePath;
		}
	}
}
