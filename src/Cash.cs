/*
 * A serializable pair of a currency and an amount that implements ICash. The private fields carry
 * SerializeField so Unity saves them, and the properties read and write them directly.
 */
using UnityEngine;
using System;

[Serializable()]
public class Cash : ICash
{
    [SerializeField]
    private Currency currency;
    [SerializeField]
    private long amount;

    public Cash(long amount, Currency currency)
    {
        Amount = amount;
        this.Currency = currency;
    }

    public Currency Currency
    {
        get { return currency; }
        set { currency = value; }
    }

    public long Amount
    {
        get { return amount; }
        set { amount = value; }
    }
}
