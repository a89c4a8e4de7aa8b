/// <summary>
/// What DataStorage needs of a cipher: text in, hex out, and back with the same key.
/// </summary>
public interface iTEA
{
	string Encrypt(string Data, string Key);
	string Decrypt(string Data, string Key);
}
