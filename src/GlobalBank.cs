/*
 * Holds one GlobalWallet for each Currency value. Initialize replaces Wallets with a fresh wallet
 * per enum value and indexes them by currency. GetWallet reads that index, so it needs Initialize
 * to have run first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


[Serializable()]
public class GlobalBank{

    public GlobalWallet[] Wallets;

    Dictionary<Currency, GlobalWallet> globalWalletsDict;

    public void Initialize()
    {
        globalWalletsDict = new Dictionary<Currency, GlobalWallet>();

        Currency[] iterableCurr = Enum.GetValues(typeof(Currency)) as Currency[];
        Wallets = new GlobalWallet[iterableCurr.Length];


        for (int i = 0; i < iterableCurr.Length; i++)
        {
            Wallets[i] = new GlobalWallet(iterableCurr[i]);
            globalWalletsDict.Add(iterableCurr[i],Wallets[i]);
        }
    }

    public GlobalWallet GetWallet(Currency currency)
    {
        return globalWalletsDict[currency];
    }
}
