/*
 * Holds a list of short digits; the constructor divides the initial value by ten while it stays
 * above ten, counting the divisions in a local.
 */
using UnityEngine;
using System.Collections.Generic;


public class BigInt
{
    List<short> numbers;

    public BigInt(int initValue)
    {
        var factor = 0;
        while (initValue > 10)
        {
            initValue = initValue / 10;
            factor++;
        }
	}

}
