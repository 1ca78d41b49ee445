/*
 * Builds random strings by picking each character independently from a fixed alphabet, using one
 * shared System.Random. RandomString draws from 50 characters (digits, A–T, a–t) and
 * RandomStringNumber from the ten digits; a length of 0 gives an empty string.
 */
using System;
using System.Linq;

public class StringUtils
{
    private static Random random = new Random();

    public static string RandomString(int length)
    {
        var values = Enumerable.Repeat("0123456789ABCDEFGHIJKLMNOPQRSTabcdefghijklmnopqrst", length);

        return new string(values.Select(s => s[random.Next(s.Length)]).ToArray());
    }
    public static string RandomStringNumber(int length)
    {
        var values = Enumerable.Repeat("0123456789", length);

        return new string(values.Select(s => s[random.Next(s.Length)]).ToArray());
    }
}
