/*
 * Presents one currency's total across all unlocked cities. Amount is a private pocket plus that
 * currency's wallet in each unlocked city that has one, and Revenue sums those city wallets'
 * revenue. Change adds gains to the pocket. It takes losses from the pocket first and spreads any
 * remainder over the city wallets in proportion to their share of the total. Substruct applies the
 * same split to a positive amount.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Singleton;

public class GlobalWallet : ICash
{
    private long internalPocket;

    public GlobalWallet(Currency currency)
    {
        this.Currency = currency;
        IsUnlocked = true;
        InitializeSubWallets();
    }

    public Currency Currency { get; set; }

    public long Amount
    {
        get
        {
            long subWalletsSum = 0;
            for (int i = 0; i < subWallets.Length; i++)
            {
                subWalletsSum += subWallets[i].Amount;
            }
            return internalPocket + subWalletsSum;
        }
    }

    public long Revenue
    {
        get
        {
            long result = 0;
            for (int i = 0; i < subWallets.Length; i++)
            {
                result += subWallets[i].Revenue;
            }
            return result;
        }
    }

    public bool IsAutomated
    {
        get
        {
            foreach (City city in Singleton<World>.Instance.AllCities)
            {
                if (city.Bank.ContainsWallet(this.Currency) && city.Bank.GetWallet(this.Currency).Amount < 0 && city.Bank.IsAutomated)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public bool IsUnlocked { get; set; }

    /// <summary>
    /// Rebuilt from World.AllCities on each access, so every loop step that reads it re-scans the
    /// cities.
    /// </summary>
    private Wallet[] subWallets
    {
        get
        {
            List<Wallet> result = new List<Wallet>();
            foreach (City city in Singleton<World>.Instance.AllCities)
            {
                if (city.IsUnlocked && city.Bank.ContainsWallet(this.Currency))
                {
                    result.Add(city.Bank.GetWallet(this.Currency));
                }
            }
            return result.ToArray();
        }
    }

    /// <summary>
    /// Takes a positive amount and applies the same split as the negative path of Change, without
    /// the logging.
    /// </summary>
    public void Substruct(long amount)
    {
        if (amount <= internalPocket)
        {
            internalPocket -= amount;
        }
        else
        {
            long rest = amount - internalPocket;
            internalPocket = 0;

            long sum = 0;
            for (int i = 0; i < subWallets.Length; i++)
            {
                sum += subWallets[i].Amount;
            }
            // With nothing in the cities there is no share to take.
            if (sum == 0)
                return;

            for (int i = 0; i < subWallets.Length; i++)
            {
                float currentWalletRatio = (float)subWallets[i].Amount / (float)sum;
                long part = (long)(rest * currentWalletRatio);
                subWallets[i].Amount -= part;
            }
        }
    }

    public void Change(long amount)
    {
        if (amount >= 0)
        {
            internalPocket += amount;
        }
        else
        {
            // Math.Abs throws OverflowException for long.MinValue.
            amount = Math.Abs(amount);

            if (amount <= internalPocket)
            {
                internalPocket -= amount;
            }
            else
            {
                // For example, a pocket of 30 and a change of -100 leave a rest of 70. City
                // wallets of 200 and 50 (sum 250) then lose 56 and 14.
                long rest = amount - internalPocket;
                internalPocket = 0;

                Debug.Log("Find the Summ of all Pockets");
                long sum = 0;
                for (int i = 0; i < subWallets.Length; i++)
                {
                    sum += subWallets[i].Amount;
                }
                // With nothing in the cities there is no share to take.
                if (sum == 0)
                    return;

                for (int i = 0; i < subWallets.Length; i++)
                {
                    float currentWalletRatio = (float)subWallets[i].Amount / (float)sum;
                    Debug.Log(" sum is" + sum);
                    Debug.Log(subWallets[i].Currency + " subWallet" + subWallets[i].Amount);
                    Debug.Log(subWallets[i].Currency + " currentWalletRatio" + currentWalletRatio);
                    // Each part is truncated, so the total taken can fall short of rest by less
                    // than one per wallet. The sum is fixed before the loop, and wallet i is read
                    // before its own deduction.
                    long part = (long)(rest * currentWalletRatio);
                    subWallets[i].Amount -= part;
                    Debug.Log(subWallets[i].Currency + " Subwallet Amount is" + subWallets[i].Amount);
                }
            }
        }
    }

    private void InitializeSubWallets()
    {
    }

    /// <summary>
    /// Zeroes only the city wallets; internalPocket keeps its value.
    /// </summary>
    public void Reset()
    {
        for (int i = 0; i < subWallets.Length; i++)
        {
            subWallets[i].Amount = 0;
        }
    }
}
