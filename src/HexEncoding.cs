/// <summary>
/// Turns a hex string into bytes, one byte per pair of hex digits. Any other character is skipped
/// and counted in discarded, and so is a last digit left without a pair.
/// </summary>
public static class HexEncoding
{
	public static byte[] GetBytes(string hexString, out int discarded)
	{
		discarded = 0;
		System.Text.StringBuilder digits = new System.Text.StringBuilder();
		foreach (char c in hexString)
		{
			if (System.Uri.IsHexDigit(c))
				digits.Append(c);
			else
				discarded++;
		}
		if (digits.Length % 2 != 0)
		{
			digits.Length--;
			discarded++;
		}

		byte[] bytes = new byte[digits.Length / 2];
		for (int i = 0; i < bytes.Length; i++)
		{
			bytes[i] = System.Convert.ToByte(digits.ToString(i * 2, 2), 16);
		}
		return bytes;
	}
}
