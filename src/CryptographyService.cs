/*
 * Static front for all save-file encryption. One ICrypto module, B64X by default, handles every
 * call, always with the same fixed key string. SetPassthrough swaps in a module that returns text
 * unchanged, so files can only be read back in the mode they were written in.
 */
using Cryptography;

public static class CryptographyService
{
    static bool isPassthroughEnabled;

    static CryptographyService()
    {
        module = new B64X();
    }

    /// <summary>
    /// Filled from the fixed string on first read; every Encrypt and Decrypt call gets this same
    /// value.
    /// </summary>
    private static string key
    {
        get
        {
            if (_key == null)
                _key = "<SAVE_ENCRYPTION_KEY>";

            return _key;
        }
    }

    /// <summary>
    /// Replaces the module at once; later calls use the new one, and files already written are not
    /// converted.
    /// </summary>
    public static void SetPassthrough(bool value)
    {
        isPassthroughEnabled = value;
        if (value)
            module = new Passthrough();
        else
            module = new B64X();
    }

    static ICrypto module;

    static string _key = null;


    public static string Encrypt(string value)
    {
        return module.Encrypt(value, key);
    }

    public static string Decrypt(string value)
    {
        return module.Decrypt(value, key);
    }
}
