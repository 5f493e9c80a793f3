using System;
using System.Collections.Generic;
using UnityEngine;


public static class Localization
{
	
	private static bool warnOnMissingStrings = true; // show a warning in debug mode if a key can't be found
	private static bool displayMissingStrings = true; // return "[ MISSING-TEXT for key X ]" when text can't be translated
	private static string language = "ENG";
	private static string fallbackLanguage = "ENG"; // If a language file can't be read correctly, attempt to use this instead
	
	private static Dictionary<string, string> dictionary = new Dictionary<string, string>();
	
	public static bool displayMissing
	{
		get { return displayMissingStrings; }
	}
	
	public static void SetLanguageCode (string languageCode)
	{
		// clear the old dictionary
		dictionary.Clear();
		
		// The upper-cased code names both the folder and the file suffix, e.g. "eng" gives
		// Language/ENG/Higgs_ENG.
		language = languageCode.ToUpper();
		
		Debug.Log("Localization: language code set to " + languageCode);
		
		// Now load in the language files that are associated with the current language (scripts, menus, etc)
		ReloadLanguageFiles();
	}
	
	/// <summary>
	/// Loading adds to the dictionary and the first definition of a key wins, so a key present in
	/// two files keeps the value from the earlier file in this list.
	/// </summary>
	public static void ReloadLanguageFiles()
	{
		// just a simple list of all the files that need to be loaded, it's nice and tidy
		List<string> listOfFiles = new List<string>();
		listOfFiles.Add("Burton");
		listOfFiles.Add("Daldarex");
		listOfFiles.Add("Frank");
		listOfFiles.Add("Gellmann_Nucleus");
		listOfFiles.Add("Gellmann");
		listOfFiles.Add("Guard");
		listOfFiles.Add("HeadZooKeeper");
		listOfFiles.Add("Higgs");
		listOfFiles.Add("SC_Extras");
		listOfFiles.Add("Weinberg");
		listOfFiles.Add("Cutscenes");
		listOfFiles.Add("Incidental");
		
		for (int i=0; i<listOfFiles.Count; i++)
		{
			LoadLanguageFile
				(listOfFiles[i]);
		}
	}
	
	public static string Translate (string key)
	{
		bool dummy = false;
		return Translate(key, out dummy);
	}
	
	public static string Translate (string key, out bool result)
	{
		// An empty key always counts as missing, and a null key throws at key.Length.
		if (key.Length > 0 && dictionary.ContainsKey(key))
		{
			result = true; // true = translated critical success
			return dictionary[key]; // return key for the language to lookup
		}
		
		// Not found, no string
		result = false; // false = translation lookup failed
		
		if (warnOnMissingStrings) Debug.LogWarning("Localization: missing translation (language: " 
			+ language + ") for key: " + key);
		
		// displayMissingStrings is private and never reassigned here, so the placeholder is
		// returned and the plain key below is only reached if that flag is false.
		if (displayMissingStrings) return "[ MISSING-TEXT for key " + key + " ]";
		
		// [previously - this just returned the key back, which is bad if the localization system is simply failing to parse the file]
		return key;
	}
	
	private static bool LoadLanguageFile (string filename)
	{
		// If the file isn't found, or can't be loaded, the fallback language version is loaded instead
		
		string languageDataPath = "Language/" + language + "/" + filename + "_" + language;
		// When the language is already ENG, this path is the same as languageDataPath and the
		// fallback reloads the same asset.
		string fallbackDataPath = "Language/" + fallbackLanguage + "/" + filename + "_" + fallbackLanguage;
		
		// try to load the file from Resources
		TextAsset ta = Resources.Load(languageDataPath) as TextAsset; 
		
		if (ta == null) 
		{
			Debug.LogError("Localization: failed to load language file: " 
				+ "(language: " + language + ") " + languageDataPath);
				
			// Attempt to load a fallback file
			Debug.LogError("Localization: attempting to load fallback version " 
				+ "(language: " + fallbackLanguage + ")");
			ta = Resources.Load(fallbackDataPath) as TextAsset;
			
			if (ta == null) 
			{
				Debug.LogError("Localization: failed to load fallback language file: " 
				+ "(language: " + fallbackLanguage + ") " + fallbackDataPath);
				return false;
			}
			else
			{
				Debug.Log("Localization: loaded fallback language file: " + fallbackDataPath);
				// Parse warnings and the count then name the file that was actually read.
				languageDataPath = fallbackDataPath;
			}
		}
		else
		{
			Debug.Log("Localization: loaded language file: " + languageDataPath);
		}
		
		// split the file into multiple lines
		string[] lines = ta.ToString().Split('\n');
		uint number = 0;
		
		// itterate through each line
		for (int i=0; i<lines.Length; i++)
		{
			// i+1 makes the line numbers in warnings 1-based.
			if ( ParseLine(lines[i], i+1, languageDataPath) ) number++;
		}
		
		// Only newly added keys are counted; blank, comment, bad and duplicate lines are not.
		Debug.Log("Localization: read " + number + " key/value pairs from " + languageDataPath);
		
		return true; // success
	}
	
	
	/// <summary>
	/// Returns true only when a new key was added to the dictionary.
	/// </summary>
	private static bool ParseLine (string line, int lineNumber, string filename)
	{
		// NOTE: * WHEN LINE CAN'T BE PARSED, return false
		//       * This code wasn't originally written by us, it's a hack - but it works so I didn't feel the need to fiddle with it.
		//
		//
		//       * The basic grammar looks like: 
		//         Line -> <Whitespace>* <KeyDeclare> <Whitespace> = <Whitespace> "<TextDeclareStart> TEXT <TextDeclareEnd>"
		//         KeyDeclare -> <Letter or Digit> *
		//         TextDeclareStart -> "
		//         TextDeclareEnd -> "
		//         Whitespace -> ' ' or \t
		//
		//       * This doesn't follow the grammar rules very closely at all.
		
		// empty line
		if (line.Length == 0) return false;
		
		string keyString = string.Empty; // this will be the key
		string valueString = string.Empty; // the value
		bool keyFoundEquals = false; // reached the = sign
		bool equalsFound = false; // reached the = sign
		bool errorFound = false; // abort when error is found
		// Every unescaped '"' after the '=' increments this, so a stray third quote leaves it at 3
		// and fails the check against 2.
		uint stringMode = 0; //  0 = Not-started; 1 = Started; 2 = Ended
	
		// Iterate through each character in the line
		char ch = '\0';
		for (int i=0; i<line.Length; i++)
		{
			ch = line[i];
			
			// A '#' outside quotes ends the line, so key = "text" # note is accepted.
			if (ch == '#' && stringMode != 1) break; // ignore comments, unless within a string
			
			// Only the first '=' splits key from value; a later '=' inside quotes is kept as text.
			if (ch == '=' && equalsFound == false)
			{
				keyFoundEquals = true;
				equalsFound = true;
			}
			else if (keyFoundEquals == false) // key
			{
				if (Char.IsLetterOrDigit(ch) || ch == '_') keyString += ch;
				else
				{
					if (Char.IsWhiteSpace(ch)) {
						// Whitespace ends a non-empty key, so "ab cd = ..." fails at 'c'; leading
						// whitespace is skipped.
						if (keyString.Length > 0) keyFoundEquals = true;
						continue;
					}
					
					Debug.LogWarning("Localization: " + filename + "(" + lineNumber + "): error - " +
						"invalid character " + ch + " in key");
					errorFound = true; break;
				}
			}
			else if (ch == '"') // Start/End marker
			{
				// This catches a key ended by whitespace but with no '=' before the quote, e.g.
				// key "text".
				if (keyFoundEquals == false || equalsFound == false) {
					Debug.LogWarning("Localization: " + filename + "(" + lineNumber + "): error - " +
					"expected =");
				 	errorFound = true; break;
				}
				
				stringMode++;
			}
			else if (stringMode == 1) // Value String
			{
				// check for escape sequences
				if (ch == '\\' && i < line.Length-1)
				{
					// For now \ must be escaped as \\ (or it will be parsed expecting the next character to be an escaped marker)
					if (line[i+1] == '\\') { valueString += '\\'; i++; continue; }
					
					if (line[i+1] == '"') { valueString += '\"'; i++; continue; }
					if (line[i+1] == 'n') { valueString += '\n'; i++; continue; } // new line
					if (line[i+1] == 't') { valueString += '\t'; i++; continue; } // tab
					
					Debug.LogWarning("Localization: " + filename + "(" + lineNumber + "): error - " +
						"unrecognized escape sequence: \\" + line[i+1]);
					errorFound = true; break;
				}
				
				valueString += ch; // simple character
			}
			else if (Char.IsWhiteSpace(ch) == false)
			{
				Debug.LogWarning("Localization: " + filename + "(" + lineNumber + "): error - " +
					"unexpected character: " + ch + " - possible unescaped speech mark or rogue character");
				errorFound = true; break;
			}
		}
		
		// Lines with no key (blank, whitespace-only or comment-only) return false without a
		// warning.
		if (errorFound == false && keyString.Length > 0)
		{
			// check that our ending marker was reached, etc
			if (stringMode != 2)
			{
				if (stringMode == 0) Debug.LogWarning("Localization: " + filename + "(" + lineNumber + "): error - " +
					"expected value string");
				
				if (stringMode == 1) Debug.LogWarning("Localization: " + filename + "(" + lineNumber + "): error - " +
					"expected terminating \"");
				
				errorFound = true;
			}
			
			// "" is rejected, so every stored key maps to non-empty text.
			if (valueString.Length == 0)
			{
				Debug.LogWarning("Localization: " + filename + "(" + lineNumber + "): error - " +
					"empty value string");
				   
				errorFound = true;
			}
		}
		
		// if no errors were found; add this key, value to the dictionary
		if (errorFound == false && keyString.Length > 0 && valueString.Length > 0) 
		{
			// note: If we add duplicate keys to the Dictionary we can get it to log warnings (see below)
			if (dictionary.ContainsKey(keyString) == false)
			{
				dictionary.Add(keyString, valueString);
				return true;
			}
			else
			{
				// Write a warning to say that we've got a duplicate key
				if (dictionary[keyString].Equals(valueString))
				{
					// Duplicate value = probably not a problem
					Debug.LogWarning("Localization: " + filename + "(" + lineNumber + "): error - " +
						"key: " + keyString + " already exists in dictionary (duplicate value text)");
				}
				else
				{
					// Oh snap, duplicate key with different values = BAD!
					Debug.LogWarning("Localization: " + filename + "(" + lineNumber + "): error - " +
						"key: " + keyString + " already exists in dictionary (values are DIFFERENT!)");
				}
			}
		}
		
		return false;
	}
}
