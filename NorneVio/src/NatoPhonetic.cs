/*
 * Spells a code out in NATO phonetic words. A static table maps each letter A–Z and digit 0–9 to
 * its word. GetPhoneticForCode looks up each character in turn and joins the results with single
 * spaces.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;

namespace NorneVio
{
	/// <summary>
	/// NATO Phonetic Alphabet
	/// https://en.wikipedia.org/wiki/NATO_phonetic_alphabet
	/// </summary>
	public class NatoPhonetic
	{
		static private IPALog m_log = null;
		static private IPALog log { get { if( m_log == null ) m_log = Logging.GetClassLogger(); return m_log; } }
		static private Dictionary<string, string> codeLookup;
		static NatoPhonetic()
		{
			// The case-insensitive comparer lets lowercase input match the uppercase keys, so "a"
			// yields "Alpha".
			codeLookup = new Dictionary<string, string>(StringComparer.CurrentCultureIgnoreCase);
			codeLookup.Add("A", "Alpha");
			codeLookup.Add("B", "Bravo");
			codeLookup.Add("C", "Charlie");
			codeLookup.Add("D", "Delta");
			codeLookup.Add("E", "Echo");
			codeLookup.Add("F", "Foxtrot");
			codeLookup.Add("G", "Golf");
			codeLookup.Add("H", "Hotel");
			codeLookup.Add("I", "India");
			codeLookup.Add("J", "Juliet");
			codeLookup.Add("K", "Kilo");
			codeLookup.Add("L", "Lima");
			codeLookup.Add("M", "Mike");
			codeLookup.Add("N", "November");
			codeLookup.Add("O", "Oscar");
			codeLookup.Add("P", "Papa");
			codeLookup.Add("Q", "Quebec");
			codeLookup.Add("R", "Romeo");
			codeLookup.Add("S", "Sierra");
			codeLookup.Add("T", "Tango");
			codeLookup.Add("U", "Uniform");
			codeLookup.Add("V", "Victor");
			codeLookup.Add("W", "Whiskey");
			codeLookup.Add("X", "X-Ray");
			codeLookup.Add("Y", "Yankee");
			codeLookup.Add("Z", "Zebra");
			codeLookup.Add("0", "Zero");
			codeLookup.Add("1", "One");
			codeLookup.Add("2", "Two");
			codeLookup.Add("3", "Three");
			codeLookup.Add("4", "Four");
			codeLookup.Add("5", "Five");
			codeLookup.Add("6", "Six");
			codeLookup.Add("7", "Seven");
			codeLookup.Add("8", "Eight");
			codeLookup.Add("9", "Nine");
		}

		static public string GetPhoneticForCode(string code)
		{
			string ret = string.Empty;
	
			try
			{
				for (int iChar = 0; iChar < code.Length; iChar++)
				{
					string enChar = code.Substring(iChar, 1);
					// On a miss, TryGetValue sets enChar to null, which appends nothing while the
					// separating space is still added; "A-B" gives "Alpha  Bravo".
					codeLookup.TryGetValue(enChar, out enChar);
					if (ret.Length > 0)
						ret += " ";
					ret += enChar;
				}
			}
			catch (Exception ex)
			{
				// Any failure, such as a null code whose Length throws, is logged with the code's
				// name and value, and the input is returned unchanged.
				EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => code, false));
				return code;
			}
			return ret;
		}
	}
}
