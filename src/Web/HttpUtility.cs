using System;
using System.Text;
using System.IO;

namespace Brarira.Web
{
	/// <summary>
	/// HttpUtility Class for helpful web functions
	/// </summary>
	public class HttpUtility
	{
		/// <summary>
		/// Constructor to instantiate the HttpUtility Class
		/// </summary>
		public HttpUtility()
		{
		}

		/// <summary>
		/// Encodes a string to be URL safe.
		/// </summary>
		/// <param name="strSrc">String to encode</param>
		/// <returns>URL safe string</returns>
		public static string UrlEncode(string strSrc)
		{
			// Lowercase hex digits: a space becomes "%20" and "é" (UTF-8 C3 A9) becomes "%c3%a9".
			char[] hex = "0123456789abcdef".ToCharArray();

			UTF8Encoding utf8 = new UTF8Encoding();
			// A null strSrc makes GetBytes throw ArgumentNullException.
			byte[] b = utf8.GetBytes(strSrc);
			MemoryStream outputStream = new MemoryStream();
			for (int i = 0; i < b.Length; i++)
			{
				// Each UTF-8 byte is read as a char, so bytes 0x80 to 0xFF fall under c > 'z' and
				// are always escaped.
				char c = (char)b[i];
				// Only A-Z, a-z, 0-9, '-', '.' and '_' pass through unchanged.
				if (c == ' ' || c < '0' && c != '-' && c != '.'
					|| c < 'A' && c > '9' || c > 'Z' && c < 'a' && c != '_' || c > 'z')
				{
					outputStream.WriteByte((byte)'%');
					int t = c >> 4;
					outputStream.WriteByte((byte)hex[t]);
					t = c & 0xf;
					outputStream.WriteByte((byte)hex[t]);
				}
				else
				{
					outputStream.WriteByte((byte)c);
				}
			}
			// The stream holds only ASCII bytes, so ASCII decoding loses nothing.
			System.Text.ASCIIEncoding asciiEncoding = new System.Text.ASCIIEncoding();
			return asciiEncoding.GetString(outputStream.ToArray(), 0, outputStream.ToArray().Length);
		}
	}
}
