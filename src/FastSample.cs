/*
 * Samples a weighted random index with the alias method. The constructor splits the weights into
 * equal slots, each holding part of one index plus an alias. This lets Next pick a result with one
 * draw and one comparison.
 */
using UnityEngine;

public class FastSample
{
    float[] distro;
    int[] aliases;
    float mean;

    public FastSample(params float[] initDistro)
    {
        distro = new float[initDistro.Length];
        float sum = 0;

        for (int i = 0; i < distro.Length; i++)
        {
            distro[i] = initDistro[i];
            sum += distro[i];
        }

        mean = sum / distro.Length;
        int[] sortRes = new int[distro.Length];
        int indexFirst = 0, indexLast = sortRes.Length - 1;

        for (int i = 0; i < distro.Length; i++)
        {
            if (distro[i] < mean)
                sortRes[indexFirst++] = i;
            else
                sortRes[indexLast--] = i;
        }
        indexLast++;
        aliases = new int[distro.Length];

        // Each below-mean slot is filled from the current large index. With weights {1,3}, the
        // mean is 2, slot 0 gets alias 1, and weight 3 drops to 2. An empty array fails at the
        // final alias assignment.
        for (int i = 0; i < (sortRes.Length - 1); i++)
        {
            int j = sortRes[i];
            float dif = mean - distro[j];

            int overInd = sortRes[indexLast];
            distro[overInd] -= dif;
            aliases[j] = overInd;

            if (distro[overInd] < mean)
                indexLast++;
        }

        aliases[sortRes[sortRes.Length - 1]] = sortRes[sortRes.Length - 1];
    }

    public int Next()
    {
        float rnd = Randomness.Rnd() * distro.Length;
        int index = Mathf.Min(Mathf.FloorToInt(rnd), distro.Length - 1);
        // With {1,3}, slot 0 keeps index 0 only when check < 1, giving index 0 a 0.25 chance and
        // index 1 a 0.75 chance.
        float check = (rnd - index) * mean;

        if (check < (distro[index]))
            return index;
        else
            return (aliases[index]);
    }
}
