using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Every value is stored as a TEA-encrypted hex string through PlayerPrefs.SetString. Values
/// written here can be read back only through this class, not with PlayerPrefs.GetInt or GetFloat.
/// </summary>
public static class DataStorage
{
	// encryption key
	static string _key = null;

	/// <summary>
	/// If decryption fails it yields an empty string, and int.Parse then throws FormatException.
	/// </summary>
	public static int GetInt(string key, int defaultValue)
	{
		// does key exist?
		if (PlayerPrefs.HasKey(key))
		{
			// decrypt and return
			return int.Parse(Decrypt(PlayerPrefs.GetString(key)));
		}
		else
		{
			return defaultValue;
		}
	}

	public static float GetFloat(string key, float defaultValue)
	{
		// does key exist?
		if (PlayerPrefs.HasKey(key))
		{
			// decrypt and return
			return float.Parse(Decrypt(PlayerPrefs.GetString(key)));
		}
		else
		{
			return defaultValue;
		}
	}

	public static string GetString(string key, string defaultValue)
	{
		// does key exist?
		if(PlayerPrefs.HasKey(key))
		{
			// decrypt and return
			return Decrypt(PlayerPrefs.GetString(key));
		}
		else
		{
			return defaultValue;
		}
	}

    public static bool GetBool(string key, bool defaultValue)
    {
        // does key exist?
        if (PlayerPrefs.HasKey(key))
        {
            // decrypt and return
            return bool.Parse( Decrypt(PlayerPrefs.GetString(key)) );
        }
        else
        {
            return defaultValue;
        }
    }

	public static void SetBool(string key, bool value)
	{
		PlayerPrefs.SetString(key, Encrypt(value.ToString()));
	    // Saving after every write keeps data on disk at once, at the cost of one disk write per
	    // call.
	    PlayerPrefs.Save();
	}

	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, Encrypt(value));
        PlayerPrefs.Save();
	}

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetString(key, Encrypt(value.ToString()));
        PlayerPrefs.Save();
	}

	public static void SetFloat(string key, float value)
	{
		// ToString and float.Parse both use the current culture, so a value round-trips only while
		// that culture stays the same.
		PlayerPrefs.SetString(key, Encrypt(value.ToString()));
        PlayerPrefs.Save();
	}
	
	public static string Encrypt(string data)
	{
		// encrypt the data
		TEA tea = new TEA(); 
		return tea.Encrypt(data, _key);
	}

	public static string Decrypt(string data)
	{
		// decrypt the data
		TEA tea = new TEA(); 
		return tea.Decrypt(data, _key); 
	}

    // set the encryption key
    public static void InitSaves()
    {
        // Must run before any read or write. Until then _key is null, MD5 hashing of it throws,
        // and Encrypt and Decrypt log an error and return an empty string.
        _key = "test";
    }


    /******Hash String Helper Methods******/

    static public string GetMd5Hash(string input)
    {

        MD5 md5Hash = MD5.Create();

        // Convert the input string to a byte array and compute the hash. 
        byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));
        md5Hash.Clear();

        // Create a new Stringbuilder to collect the bytes 
        // and create a string.
        StringBuilder sBuilder = new StringBuilder();

        // Loop through each byte of the hashed data  
        // and format each one as a hexadecimal string. 
        for (int i = 0; i < data.Length; i++)
        {
            // "x2" gives two lowercase hex digits per byte, so the 16-byte hash becomes 32
            // characters.
            sBuilder.Append(data[i].ToString("x2"));
        }

        // Return the hexadecimal string. 
        return sBuilder.ToString();
    }

    // Verify a hash against a string. 
    static public bool VerifyMd5Hash(string input, string hash)
    {
        // Hash the input. 
        string hashOfInput = GetMd5Hash(input);

        // Create a StringComparer an compare the hashes.
        StringComparer comparer = StringComparer.OrdinalIgnoreCase;

        // The comparison ignores case, so an uppercase hex hash also verifies.
        if (0 == comparer.Compare(hashOfInput, hash))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
