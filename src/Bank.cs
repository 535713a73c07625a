/*
 * Holds one city's wallets and looks them up by currency. Wallets is the serialized array.
 * CacheDict, reached through Initialize, builds a Currency lookup and records where the Soft and
 * Hard wallets sit, which SoftAmount and HardAmount then read. Initialize must run before
 * GetWallet or ContainsWallet, because the lookup is null until then.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


[Serializable()]
public class Bank
{
	private int softIndex;
	private int hardIndex;

    public Wallet[] Wallets;


	private Dictionary<Currency, Wallet> internalDict;


    public long SoftAmount
    {
        get { return Wallets [softIndex].Amount; }
        set {Wallets[softIndex].Amount = value ;}    }

	public long HardAmount
    {
        get { return Wallets [hardIndex].Amount; }
		set {Wallets[hardIndex].Amount = value ;}
    }

    public bool IsAutomated;
    public float CurrentAutomationTime;

    public long LastDailyDoubleDate;

	public Wallet GetWallet (Currency curr)
	{
		Wallet wallet;
		if (internalDict.TryGetValue (curr, out wallet))
		{
			return wallet;
		}
		throw new Exception ("No Wallet found with " + curr + " Currency ");
	}

    public bool ContainsWallet(Currency curr)
    {
        return internalDict.ContainsKey(curr);        
    }


	public void Initialize ()
	{
		CacheDict ();
	}

	/// <summary>
	/// Rebuilds the lookup from scratch on every call. A second wallet with the same currency makes
	/// Dictionary.Add throw ArgumentException.
	/// </summary>
	public void CacheDict ()
	{
		internalDict = new Dictionary<Currency, Wallet> ();

		for (int i = 0; i < Wallets.Length; i++)
		{
			foreach (Currency currItem in Enum.GetValues(typeof(Currency)))
			{			

				if (Wallets[i].Currency==currItem)
				{

                    
                    #region Assign Variables

				    if (currItem == Currency.Soft) {
				        softIndex = i;
				    }

				    if (currItem == Currency.Hard)
				    {
				        hardIndex = i;
				    }

				    #endregion

					internalDict.Add (currItem, Wallets [i]);
				}

			}
		}
	}



    [NonSerialized]
    public float AwayMultiplier;
}
