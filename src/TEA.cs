/*********** TEA ENCRYPTER
 * 
 * Use this class by creating a new instance of it for each use:
 * 
 * TEA tea = new TEA();
 * 
 * Then use the Encrypt and Decrypt methods to swap data.
 * 
 * All of the data is returned as a Hex String.  If you 
 * tamper with the Hex String, your decoded data will
 * be nothing like the original.
 * 
 *************************************/
using System.Text;

/// <summary>
/// Encrypts strings in 8-byte blocks and returns hex. Decrypt restores the text only with the same
/// key string.
/// </summary>
public sealed class TEA : iTEA
{
	/// <remarks>The encrypting key</remarks>
	private string Key;

	//----------------------------------------------

	/// <summary>Encrypts the Data with the given key</summary>
	/// <param name="Data">Data to encrypt.</param>
	/// <param name="Key">The key to use to encrypt the data.</param>
	/// <returns>A HEX string of the encrypted information</returns>
	public string Encrypt(string Data, string Key)
	{
		try
		{
			// Create a key from the Key argument using MD5 hashing
			clsMd5 objMD5 = new clsMd5();

			// Break the key into an integer array (32 chars breaks into 4 pieces)
			uint[] k = FormatKey(objMD5.Encrypt(Key));

			// Ensure that the lengh of data we're working with will
			//  work.  We need to encode 8 characters (bytes) at a time
			//  and if we don't have a length that is divisable by 8
			//  we need to pad in the blanks.
			System.Byte[] Chars = System.Text.Encoding.ASCII.GetBytes(Data);
			// Data is read as ASCII, so characters outside ASCII come back as '?'. Padding adds
			// zero bytes: "1234" becomes 8 bytes, one block, 16 hex characters. An empty string
			// gives an empty result.
			if (Chars.Length % 8 != 0)
			{
				int Pad = Chars.Length;
				for (; Pad % 8 != 0; Pad++) {/* Do Nothing, pad til we're divisible by 8 */}
				Chars = (byte[])ArrayHelper.ReDimPreserve(Chars, Pad);
			}


			string retData = string.Empty;
			uint[] tmpData = new uint[2] { 0, 0 };

			// Each pass through, break 8 characters up into 2 uints by
			//  taking 4 bytes at a time, for a 64 bit encode
			for (int i = 0; i < Chars.Length; i += 8)
			{
				// First 4 bytes
				tmpData[0] = ConvertBytesToUInt(Chars[i], Chars[i + 1], Chars[i + 2], Chars[i + 3]);

				// Second 4 bytes
				tmpData[1] = ConvertBytesToUInt(Chars[i + 4], Chars[i + 5], Chars[i + 6], Chars[i + 7]);

				// Encode them
				code(tmpData, k);

				// Now we need to store them back as Hex digits
				retData = retData + ConvertUIntToHexString(tmpData[0]) + ConvertUIntToHexString(tmpData[1]);
			}

			return retData;
		}
		catch (System.Exception ex)
		{
			UnityEngine.Debug.LogError(ex.Message);
			// Any failure returns an empty string, which DataStorage passes on to its parsers.
			return string.Empty;
		}
	}

	public string Decrypt(string Data, string Key)
	{
		try
		{
			// Create a key from the Key argument using MD5 hashing
			clsMd5 objMD5 = new clsMd5();

			// Break the key into an integer array (32 chars breaks into 4 pieces)
			uint[] k = FormatKey(objMD5.Encrypt(Key));

			// Convert our HexString to bytes
			int convertedSize = 0;
			System.Byte[] Chars = HexEncoding.GetBytes(Data, out convertedSize);


			// Ensure that the lengh of data we're working with is
			//  evenly divisible by 8.  We need to encode 8 characters (bytes) at a time
			//  and if we don't have a length that is divisable by 8
			//  we need to pad in the blanks.
			if (Chars.Length % 8 != 0)
			{
				int Pad = Chars.Length;
				for (; Pad % 8 != 0; Pad++) {/* Do Nothing, pad til we're divisible by 8 */}
				// Encrypt's output is always a multiple of 16 hex characters, so this padding only
				// touches input that Encrypt did not produce.
				Chars = (byte[])ArrayHelper.ReDimPreserve(Chars, Pad);
			}


			string retData = string.Empty;
			uint[] tmpData = new uint[2] { 0, 0 };

			// Each pass, decrypt 8 bytes of a 64 bit encoding
			for (int i = 0; i < Chars.Length; i += 8)
			{
				// First 4 bytes
				tmpData[0] = ConvertBytesToUInt(Chars[i], Chars[i + 1], Chars[i + 2], Chars[i + 3]);

				// Second 4 bytes
				tmpData[1] = ConvertBytesToUInt(Chars[i + 4], Chars[i + 5], Chars[i + 6], Chars[i + 7]);

				// Decode them
				decode(tmpData, k);
				// Bytes come back in the order ConvertBytesToUInt read them, so the text keeps its
				// original order. The zero padding is removed afterwards, which also drops any NUL
				// characters the original text held.
				retData = retData + ConvertUIntToString(tmpData[0]) + ConvertUIntToString(tmpData[1]);
			}

			// Remove zeroes
			return retData.Replace("\0", string.Empty);
		}
		catch (System.Exception ex)
		{
			UnityEngine.Debug.LogError(ex.Message);
			return string.Empty;
		}
	}

	// Encode an 8 character (byte) string in 2 uints and use a 4
	//  uint key (32 chars) to do it.
	private void code(uint[] v, uint[] k)
	{
		uint y = v[0];
		uint z = v[1];
		uint sum = 0;
		// uint arithmetic is unchecked by default in C#, so sums and shifts wrap modulo 2^32. The
		// wrapped limit delta*8 is reached after exactly 8 cycles, because delta is odd.
		uint delta = 0x9e3779b9;
		uint limit = delta * 8;

		uint mask = 0;
		unchecked { mask = 0xffffffff; }

		while (sum != limit)
		{
			// Shifts bind tighter than ^ and + binds tighter than both, so this reads ((z<<4 ^
			// z>>5) + z) ^ (sum + k[sum & 3]).
			y = (y + ((z << 4 ^ z >> 5) + z ^ sum + k[sum & 3])) & mask;
			sum = sum + delta;
			z = (z + ((y << 4 ^ y >> 5) + y ^ sum + k[(sum >> 11) & 3])) & mask;
		}

		v[0] = y;
		v[1] = z;
	}

	// Decodes a 8 character string encoded in 2 unsigned 32bit 
	//  integers.  It swaps them back to ASCII characters and returns
	//  the 8 character string (includes padded data)
	private void decode(uint[] v, uint[] k)
	{
		uint y = v[0];
		uint z = v[1];
		uint delta = 0x9e3779b9;
		// sum = delta * 8
		uint sum = delta * 8;

		uint mask = 0;
		unchecked { mask = 0xffffffff; }

		// Starts from the same wrapped delta*8 and steps down to 0 in 8 cycles. The cycle count
		// must match code, or decryption fails.
		while (sum > 0)
		{
			// Undoes the steps of code in reverse order, z before y.
			z = (z - ((y << 4 ^ y >> 5) + y ^ sum + k[(sum >> 11) & 3])) & mask;
			sum = sum - delta;
			y = (y - ((z << 4 ^ z >> 5) + z ^ sum + k[sum & 3])) & mask;
		}

		v[0] = y;
		v[1] = z;
	}

	// Swap a Uint to an ASCII 4 character string
	private string ConvertUIntToString(uint Input)
	{
		StringBuilder sb = new StringBuilder();
		// Low byte first, the same order ConvertBytesToUInt reads.
		sb.Append((char)((Input) & 0xff));
		sb.Append((char)((Input >> 8) & 0xff));
		sb.Append((char)((Input >> 16) & 0xff));
		sb.Append((char)((Input >> 24) & 0xff));

		return sb.ToString();
	}

	// Swap a Uint to a Hex String
	private string ConvertUIntToHexString(uint Input)
	{
		StringBuilder sb = new StringBuilder();

		// Low byte first, so 0x34333231 becomes "31323334".
		sb.Append(ConvertByteToHex((byte)((Input) & 0xff)));
		sb.Append(ConvertByteToHex((byte)((Input >> 8) & 0xff)));
		sb.Append(ConvertByteToHex((byte)((Input >> 16) & 0xff)));
		sb.Append(ConvertByteToHex((byte)((Input >> 24) & 0xff)));

		return sb.ToString();
	}

	// Fill U2ByteChar with the HEX digits
	// We want 2 bytes because we'll have
	//  an uint which is 4 bytes, and
	//  each byte needs 2 hex digits.
	//  Ex: uint: 10000000
	//      hex (byte2, byte1): FD E7
	//      I say "byte2, byte1" because they don't align with the source
	private string ConvertByteToHex(byte bByte)
	{
		string retVal = string.Empty;
		int i = bByte;
		// Gives two lowercase hex digits, so 10 becomes "0a" and each uint becomes 8 characters.
		retVal += string.Format("{0:x2}", System.Convert.ToUInt32(i.ToString()));
		return retVal;
	}

	// Convert a 4 byte ethos string to an unsigned 32bit integer
	private uint ConvertStringToUInt_OLD(string Input)
	{
		uint retVal = Input[0];
		retVal += (uint)Input[1] << 8;
		retVal += (uint)Input[2] << 16;
		retVal += (uint)Input[3] << 24;
		return retVal;
	}

	// Convert a hexed string to a uint
	private uint ConvertHexStringToUInt(string Input)
	{
		int Bytes = 0;
		System.Byte[] TheBytes = HexEncoding.GetBytes(Input, out Bytes);

		// The first hex byte becomes the lowest byte of the result.
		uint retVal = TheBytes[0];
		retVal += (uint)TheBytes[1] << 8;
		retVal += (uint)TheBytes[2] << 16;
		retVal += (uint)TheBytes[3] << 24;

		return retVal;
	}


	private uint ConvertBytesToUInt(byte a, byte b, byte c, byte d)
	{
		uint retVal;
		char tmp = (char)a;
		// a is the lowest byte, so bytes 0x31, 0x32, 0x33, 0x34 give 0x34333231.
		retVal = tmp;
		tmp = (char)b;
		retVal += (uint)tmp << 8;
		tmp = (char)c;
		retVal += (uint)tmp << 16;
		tmp = (char)d;
		retVal += (uint)tmp << 24;

		return retVal;
	}

	// Take a 32 character key and use it in 4 pieces to encode the string
	private uint[] FormatKey(string Key)
	{
		// The key is 32 characters or 32 bytes since our
		//  hex as an ethos string.  The encoding procss
		//  uses 4 uints which is really 16 bytes.  We'll
		//  make that 16 characters, then convert that to
		//  a hex string so we can encode with 4 uints
		if (Key.Length == 0)
		{
			throw new System.ArgumentException("Key must be between 1 and 16 characters in length");
		}
		else
		{
			//strip dashes and fit it to 32 characters
			Key = Key.Replace("-", string.Empty);
			// The MD5 text is 47 characters with dashes. Removing the dashes leaves 32 hex digits,
			// so padding and cutting to 32 change nothing for it.
			Key = Key.PadRight(32, ' ').Substring(0, 32);
		}


		uint[] k = new uint[4];
		int i = 0;

		// Each hexed character is 2 bytes, converting those
		//  to a uint gives has 4 bytes.
		for (int j = 0; j < Key.Length; j += 8)
		{
			// Splits the 32 digits into four 8-digit parts, one uint each.
			k[i++] = ConvertHexStringToUInt(Key.Substring(j, 8));
		}

		return k;
	}
}
