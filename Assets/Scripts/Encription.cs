using UnityEngine;

public class Encription
{
	/// <summary>
	/// The lowercase hex MD5 of the text's UTF-8 bytes.
	/// </summary>
	public static string Md5Sum(string strToEncrypt)
	{
		byte[] bytes = System.Text.Encoding.UTF8.GetBytes(strToEncrypt);
		byte[] hashBytes = System.Security.Cryptography.MD5.Create().ComputeHash(bytes);
		string hashString = string.Empty;
		for(int i = 0; i < hashBytes.Length; i++)
		{
			hashString += hashBytes[i].ToString("x2");
		}
		return hashString;
	}
}
