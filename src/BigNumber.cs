/*
 * Formats a long as its leading digits plus a suffix from the names table, dropping trailing
 * groups of three digits.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class BigNumber
{
    //Lower alphabet
    public static readonly string[] names = { string.Empty, "K", "M", "B", "T", "aa", "bb", "cc", "dd", "ee", "ff", "gg", "hh", "ii", "jj", "kk", "ll", "mm", "nn", "oo", "pp", "qq", "rr", "ss", "tt", "uu", "vv", "ww", "xx", "yy", "zz"}
    ;
    public static string Get(long num)
    {
        int digitsCount = 1;
        long rest = num;
        while (rest >= 10) { rest /= 10; digitsCount++; }

        int nameIndex = 0;
        int d = 0;
        int m = 0;

        if (digitsCount > 3)
        {
            d = digitsCount - 3;
            // Example: 1234567 has 7 digits, so d = 4, nameIndex = ceil(4/3) = 2 ("M") and m = 1.
            // Removing 4 digits leaves "123", and the comma at position 1 gives "1,23 M". For
            // 123456, m = 3, so no comma is added and the result is "123 K".
            nameIndex = (int)Math.Ceiling(d / (3.0f));
            m = d - (nameIndex - 1) * 3;
        }

        // With three digits or fewer, d stays 0, nothing is removed and the empty suffix is used.
        string shortName = names[nameIndex];

        var sb = new StringBuilder(num.ToString());
        sb.Remove(sb.Length - d, d);

        if (m == 1 || m == 2) sb.Insert(m, ",");
        
        return sb.Append(" ").Append(shortName).ToString();
	}

}
