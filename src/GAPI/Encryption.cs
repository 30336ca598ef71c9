using UnityEngine;
using System.Text;
using System.Security.Cryptography;
using System;

namespace GAPI
{
	/// <summary>
	/// Hex digest helpers. The output is lowercase and has no separators.
	/// </summary>
	public class Encryption
	{
		public Encryption () { }

		/// <summary>
		/// Create the MD5 sum of the string parameter passed in
		/// </summary>
		/// 
		/// @param string strToEncrypt - String to hash
		/// @return string containing MD5SUM
		public static string MD5Sum( string strToEncrypt )
		{
			UTF8Encoding ue = new UTF8Encoding();
			byte[] bytes = ue.GetBytes(strToEncrypt);
			
			// hash bytes
			MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
			byte[] hashBytes = md5.ComputeHash(bytes);
			
			// Convert the hashed bytes back to a string (base 16)
			string hashString = "";
			
			for (int i = 0; i < hashBytes.Length; i++)
			{
				// Each byte becomes two lowercase hex digits, for example 10 becomes "0a". This
				// gives 32 characters for MD5 and 40 for SHA-1.
				hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
			}			

			// The per-byte padding already gives full length, so this pad never changes an MD5
			// result.
			return hashString.PadLeft(32, '0');
		}

		public static string SHA1Sum( string strToEncrypt )
		{
			UTF8Encoding ue = new UTF8Encoding();
			byte[] bytes = ue.GetBytes(strToEncrypt);
			
			// hash bytes
			SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider();
			byte[] hashBytes = sha1.ComputeHash(bytes);
			
			// Convert the hashed bytes back to a string (base 16)
			string hashString = "";
			
			for (int i = 0; i < hashBytes.Length; i++)
			{
				hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
			}			
			
			// SHA-1 output is 40 characters, so padding to 32 has no effect.
			return hashString.PadLeft(32, '0');
		}
	}
}
