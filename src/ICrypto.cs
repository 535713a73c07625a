/// <summary>
/// String encryption and decryption, each under a key the caller gives.
/// </summary>
public interface ICrypto
{
    string Encrypt(string value, string key);
    string Decrypt(string value, string key);
}
