/*
 * Builds a random string of the requested length, each character drawn from the ALPHABET constant
 * with Unity's random generator. A length of zero or less yields an empty string.
 */
using System.Text;
using UnityEngine;

namespace Acme.Utils
{
    public static class StringUtils
    {
        private const string ALPHABET = "ABCDEFGHIJKLMOPQRSTUVWXYZabcdefjiklmnopqrstuvwxyz1234567890";

        /// <summary>
        /// Generate random string
        /// </summary>
        public static string Random(int length)
        {
            StringBuilder stringBuilder = new StringBuilder();
            for (int i = 0; i < length; i++)
            {
                // The int overload of Random.Range excludes its maximum, so the index stays within
                // 0 to ALPHABET.Length - 1.
                stringBuilder.Append(ALPHABET[UnityEngine.Random.Range(0, ALPHABET.Length)]);
            }
            return stringBuilder.ToString();
        }
    }
}
