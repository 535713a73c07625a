/*
 * Returns the first underscore-separated part of a name that parses as an int, so "house_12_a"
 * gives 12. It throws when no part parses.
 */
using System;

public static class StringUtils
{
    public static int IdByName(string name)
    {
        foreach (var subIdPart in name.Split('_'))
        {
            int id;
            if (int.TryParse(subIdPart, out id))
            {
                return id;
            }
        }
        throw new Exception("Cannot parse Id in name: " + name);
    }
}
