using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

public static class Rand
{
    private static System.Random random;

	static Rand()
    {
        random = new System.Random();
    }

    /// <summary>
    /// Возвращает число от <param name="min"/> до <param name="max"/> вне зависимости от зерна рандома.
    /// </summary>
    public static int Next(int min, int max)
    {
        return random.Next(min, max);
    }

    /// <summary>
    /// Возвращает числа в последовательности в зависимости от результата первого рандома. 
    /// Два последующих вызова вернут 2 и 3 соответственно или 3 и 2.
    /// Если нет гарантированного порядка вызова - следует использовать <param name="NextBySeed"/>
    /// </summary>
    public static int NextInSequence(int min, int max)
    {
        return random.Next(min, max);
    }

    /// <summary>
    /// Возвращает число от <param name="min"/> до <param name="max"/> зависимости от <param name="seed"/>.
    /// </summary>
    public static int NextBySeed(int seed, int min = 0, int max = 100)
    {
        var r = new System.Random(seed);
        return r.Next(min, max);
    }

    /// <summary>
    /// Возвращает число от 0 до <param name="max"/> зависимости от <param name="seed"/>.
    /// </summary>
    public static int NextBySeed(int seed, int max)
    {
        var r = new System.Random(seed);
        return r.Next(max);
    }
   
    /// <summary>
    /// Result lies in [min, max).
    /// </summary>
    public static float NextFloat(float min, float max)
    {
        return (float)random.NextDouble() * (max - min) + min;
    }

#region GetIndexByWeight

    /// <summary>
    /// Возвращает индекс по набору весовых характеристик элементов.
    /// Необходимо использовать числа больше нуля при задании весов.
    /// Например - если задан набор весов {10, 5, 0 , 80}, более вероятно вернуть элемент с весом 80,
    ///  но можно вернуть и менее возможный - с весом 5.
    /// Не возвращается тот индекс, чей вес = 0.
    /// </summary>
    /// <param name="weights">Массив весов</param>
    /// <returns>Индекс элемента</returns>
    public static int GetIndexByWeight(int[] weights, int seed = 0)
    {
        System.Random r;
        if (seed == 0)
        {
            r = random;            
        }
        else
        {
            r = new System.Random(seed);
        }
        weights = (int[])weights.Clone();
        var maxElement = 0;

        for (var i = 0; i < weights.Length; i++)
        {
            if (weights[i] > maxElement)
            {
                maxElement = weights[i];
            }
        }

        var factor = maxElement / 100.0f;

        for (var i = 0; i < weights.Length; i++)
        {
            weights[i] = (int)(weights[i] / factor);
        }

        var indexList = new List<int>();
        var rnd = r.Next(100);
        for (var i = 0; i < weights.Length; i++)
        {
            if (weights[i] > rnd)
            {
                indexList.Add(i);
            }
        }
        var rand = r.Next(indexList.Count);
        return indexList[rand];
    }

    /// <summary>
    /// Возвращает случайное число в диапазоне от 0 до 1.
    /// Соответствует 0 - 100 процентов..
    /// </summary>
    /// <returns>Случайное число от 0 до 1.</returns>
    private static float getWeightFloat()
    {
        return random.Next(100) / 100.0f;
    }
    /// <summary>
    /// Возвращает случайное число в диапазоне от 0 до 1.
    /// Соответствует 0 - 100 процентов..
    /// </summary>
    /// <returns>Случайное число от 0 до 1.</returns>
    private static int getWeightInt()
    {
        return random.Next(100);
    }

#endregion

    /// <summary>
    /// Next(100) is 0..99 compared with &lt;=, so chance 0 is still true 1% of the time and chance
    /// 99 or more is always true.
    /// </summary>
    public static bool NextBool(int chance)
    {
        return random.Next(100) <= chance;
    }

    /// <summary>
    /// Возвращает зависимый от предыдущих вызовов результат для определенного числа.
    /// </summary>
    public static bool NextBoolInSequence(int chance)
    {
        return random.Next(100) <= chance;
    }

    /// <summary>
    /// Возвращает true для 0 < <param name="chance"/> < 100. Зависит от значения <param name="seed"/>.
    /// </summary>
    public static bool NextBoolBySeed(int chance, int seed)
    {
        return NextBySeed(seed, 100 + 1) <= chance;
    }

}
