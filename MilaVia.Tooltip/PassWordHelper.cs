/*
 * Encrypts strings with DES into uppercase hex and decrypts them back, through a shared singleton
 * instance. The public methods pass a built-in default key to private overloads that accept any
 * key. Both overloads derive the key and IV the same way and convert text with Encoding.Default.
 * Decryption therefore only restores text that this class encrypted with the same key, on a
 * machine with the same default code page.
 */
namespace MilaVia.Tooltip
{
	using System;
	using System.Web.Security;
	using System.Security.Cryptography;
	using System.Text;
	using System.IO;

	public class PassWordHelper
	{
		
		#region 单例模式
		public static readonly PassWordHelper Instance = new PassWordHelper();
		private PassWordHelper()
		{}

		#endregion

		#region 用户方法
		/// <summary>
		/// DES 加密 以默认密钥
		/// </summary>
		public string Encrypt_DES_String(string Text)
		{
			return Encrypt_DES_String(Text, "DEFAULT_KEY_PLACEHOLDER");
		}

		/// <summary>
		/// DES 加密 以指定密钥
		/// </summary>
		private string Encrypt_DES_String(string Text, string sKey)
		{
			DESCryptoServiceProvider des = new DESCryptoServiceProvider();
			byte[] inputByte = Encoding.Default.GetBytes(Text);
			// Key and IV are both the first 8 hex characters of the key's MD5 hash, read as ASCII,
			// which gives the 8 bytes DES needs.
			des.Key = ASCIIEncoding.ASCII.GetBytes(FormsAuthentication.HashPasswordForStoringInConfigFile(sKey, "md5").Substring(0,8));
			des.IV = ASCIIEncoding.ASCII.GetBytes(FormsAuthentication.HashPasswordForStoringInConfigFile(sKey, "md5").Substring(0,8));
			System.IO.MemoryStream ms = new System.IO.MemoryStream();
			CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write);
			cs.Write(inputByte, 0, inputByte.Length);
			// Writes the padded final block. A 3-byte input yields one 8-byte block, so 16 hex
			// characters, and even an empty input yields 16.
			cs.FlushFinalBlock();
			StringBuilder ret = new StringBuilder();
			foreach (byte b in ms.ToArray())
			{
				ret.AppendFormat("{0:X2}", b);
			}
			return ret.ToString();
		}

		/// <summary>
		/// DES 解密 以默认密钥
		/// </summary>
		public string Decrypt_DES_String(string Text)
		{
			return Decrypt_DES_String(Text, "DEFAULT_KEY_PLACEHOLDER");
		}
		/// <summary>
		/// DES 解密 以指定密钥
		/// </summary>
		private string Decrypt_DES_String(string Text, string sKey)
		{
			DESCryptoServiceProvider des = new DESCryptoServiceProvider();
			int len;
			// Each byte takes two hex characters, so "0A1F" gives bytes 0x0A and 0x1F; an odd
			// trailing character is dropped.
			len = Text.Length / 2;
			byte[] inputByte = new byte[len];
			int x , i;
			for (x = 0; x < len; x++)
			{
				i = Convert.ToInt32(Text.Substring(x * 2, 2), 16);
				inputByte[x] = (byte)i;
			}
			des.Key = ASCIIEncoding.ASCII.GetBytes(FormsAuthentication.HashPasswordForStoringInConfigFile(sKey, "md5").Substring(0,8));
			des.IV = ASCIIEncoding.ASCII.GetBytes(FormsAuthentication.HashPasswordForStoringInConfigFile(sKey, "md5").Substring(0,8));
			System.IO.MemoryStream ms = new System.IO.MemoryStream();
			CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write);
			cs.Write(inputByte, 0, inputByte.Length);
			cs.FlushFinalBlock();
			return System.Text.Encoding.Default.GetString(ms.ToArray());
		}
		#endregion
	}
}
