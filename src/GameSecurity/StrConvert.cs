/*
 * Reversibly scrambles strings. Encrypt prefixes a fixed marker, Base64-encodes the UTF-8 bytes,
 * and swaps a known leading chunk and the padding for substitute text. Decrypt undoes those swaps,
 * decodes and strips the marker, and DecryptToInt reads a number back through Decrypt.
 */
using UnityEngine;
using System;
using System.Text;

namespace GameSecurity
{
	public class StrConvert
	{
		
		public StrConvert(){
			
		}

		public string Encrypt(string textToEncrypt)
		{
			string str123 = "Os_";
			string strIn123 = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(str123 + textToEncrypt));
			string strCheck123 = strIn123.Substring(0, 3);
			if (strCheck123 == "T3N")
			{
				strIn123 = strIn123.Replace(strCheck123, "0");
			}
			strCheck123 = strIn123.Substring(strIn123.Length - 2);
			if (strCheck123 == "==")
			{
				// Double padding becomes "uE-". The next check still sees "==" in strCheck123, but
				// no "=" remains, so only single padding becomes "kY-".
				strIn123 = strIn123.Replace(strCheck123, "uE-");
			}
			if (strCheck123.Contains("="))
			{
				strIn123 = strIn123.Replace("=", "kY-");
			}
			return strIn123;
		}

		public string Decrypt(string textToDecrypt)
		{
			string str123 = "Os_";
			string strIn123 = string.Empty;
			try
			{
				// Empty input throws here and is caught below, which returns an empty string.
				string strCheck123 = textToDecrypt.Substring(0, 1);
				if (strCheck123 == "0")
				{
					textToDecrypt = "T3N" + textToDecrypt.Substring(1);
				}
				strCheck123 = textToDecrypt.Substring(textToDecrypt.Length - 3);
				if (strCheck123 == "uE-")
				{
					textToDecrypt = textToDecrypt.Replace(strCheck123, "==");
				}
				if (strCheck123.Contains("kY-"))
				{
					textToDecrypt = textToDecrypt.Replace("kY-", "=");
				}
				// Every occurrence of the marker is removed, not only the leading one.
				strIn123 =  System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(textToDecrypt)).Replace(str123, string.Empty);
			}
			catch (Exception ex)
			{
			UnityEngine.Debug.Log("Error: " + ex.Message);
				strIn123 = string.Empty;
			}
			return strIn123;
		}

		public int DecryptToInt(string textToDecrypt)
		{
			string str123 = Decrypt(textToDecrypt);
			if (!CheckingNumber(str123))
			{
				// Undecodable or non-numeric text yields 0, so 0 also stands for failure.
				return 0;
			}
			return int.Parse(str123);
		}

		public bool CheckingNumber(string str)
		{
			int intParsed = 0;
			if (int.TryParse(str, out intParsed))
			{
				return true;
			}
			return false;
		}
	}
}
