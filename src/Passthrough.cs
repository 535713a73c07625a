/// <summary>
/// Identity ICrypto module: both methods return the text unchanged and ignore the key.
/// </summary>
public class Passthrough : ICrypto
{
    public string Decrypt(string value, string key)
    {
        return value;
    }

    public string Encrypt(string value, string key)
    {
        return value;
    }
}
