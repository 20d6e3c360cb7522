/*
 * Loads UI strings from it.xml or en.xml in the application folder, chosen by
 * Globals.LanguageCode, into a dictionary, then looks up text by key; Init_Languages_Strings must
 * run before s is called.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace EasyLightStudio
{
	static class L
	{
		static Dictionary<string, string> S ;

		public static void Init_Languages_Strings()
		{
			string CompletePath = "";

			if(Globals.LanguageCode == "it")
			{
				CompletePath = "it.xml";
			}

			if(Globals.LanguageCode == "en")
			{
				CompletePath = "en.xml";
			}

			CompletePath = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, CompletePath);

			S = new Dictionary<string, string>();

			XmlDocument OutOfTheBoxLanguage = new XmlDocument();
			OutOfTheBoxLanguage.Load(CompletePath);

			// Only top-level elements with exactly two children count: the first child's text is
			// the key and the second is the value. Dictionary.Add throws on a repeated key.
			foreach(XmlNode N in OutOfTheBoxLanguage.DocumentElement)
			{
				if(N.ChildNodes.Count == 2)
				{
					S.Add(N.ChildNodes[0].InnerText, N.ChildNodes[1].InnerText);
				}
			}
		}

		public static string s(string key)
		{
			// A missing key returns the marker text "NO_TEXT" instead of throwing.
			if (!S.ContainsKey(key))
			{
				return "NO_TEXT";
			}

			return S[key];
		}
	}
}
