/*********** MD5 ENCRYPTER
 * 
 * Use this class by creating a new instance of it for each use:
 * 
 * clsMd5 md5 = new clsMd5();
 * 
 * Then use the Encrypt method to encrypt your data.
 * 
 * The key is returned as a Hex String.  If you change
 * it, you'll get garbage.
 * 
 *************************************/
using System;
using System.Text;
using System.Security.Cryptography;

public sealed class clsMd5
{
  public clsMd5()
  { 
  }

	/// <summary>
	/// Returns the 16-byte hash as uppercase hex pairs joined by dashes, 47 characters in all.
	/// Encoding.Default depends on the platform, so a key with non-ASCII characters may hash
	/// differently on different platforms.
	/// </summary>
	public string Encrypt(string originalData)
	{
		System.Security.Cryptography.MD5  md5Var; 
		byte[] originalBitArray, hashBitArray;

		//Convert our original string to a byte array: 
		originalBitArray = System.Text.Encoding.Default.GetBytes(originalData); 

		//Instantiate cryptoservice provider 
		md5Var = new System.Security.Cryptography.MD5CryptoServiceProvider(); 

		//Compute the hash value from our original bit array 
		hashBitArray = md5Var.ComputeHash(originalBitArray); 
		md5Var.Clear();

		//Return our data 
		return BitConverter.ToString(hashBitArray);
	}
}
