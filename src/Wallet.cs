/*
 * Stores a city's balance in one currency as encrypted text through CryptographyService, along
 * with its revenue, unlock flag and revenue multiplier. Every Amount read decrypts and parses the
 * text, and every write encrypts the value's decimal text.
 */
using UnityEngine;
using System;

[Serializable()]
public class Wallet : ICash
{
    [SerializeField]
    private Currency currency;
    [SerializeField]
    private string encryptedAmount;
    [SerializeField]
    private bool isUnlocked;

    public long Revenue;
    public float SpecRevenueMultiplier;

    public Wallet(Currency currency, long amount = 0)
    {
        this.Currency = currency;
        Amount = amount;
        SpecRevenueMultiplier = 1f;
        Revenue = 0;
        IsUnlocked = false;
    }

    public Currency Currency
    {
        get { return currency; }
        set { currency = value; }
    }

    public void OnBeforeSerialize()
    {
    }

    public void OnAfterDeserialize()
    {
    }

    public long Amount
    {
        get
        {
            string decrypted = CryptographyService.Decrypt(encryptedAmount);
            long result = 0;
            // Text that fails to parse as a long is overwritten with an encrypted 0 and read as 0.
            if (long.TryParse(decrypted, out result))
            {
                return result;
            }
            Amount = 0;
            return 0;
        }
        set
        {
            encryptedAmount = CryptographyService.Encrypt(value.ToString());
        }
    }

    public bool IsUnlocked
    {
        get { return isUnlocked; }
        set { isUnlocked = value; }
    }

    public void Reset()
    {
        Amount = 0;
    }
}
