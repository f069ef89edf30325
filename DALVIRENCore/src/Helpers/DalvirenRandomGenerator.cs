using System;
using System.Security.Cryptography;

namespace DALVIREN.Core.Helpers
{
    public static class DalvirenRandomGenerator
    {
        /// <summary>
        /// A random number of the given count of digits, e.g. "47" for 2; the first digit is
        /// never 0.
        /// </summary>
        public static string GenerateRandomNo(int digits)
        {
            int min = (int)Math.Pow(10, digits - 1);
            return RandomNumberGenerator.GetInt32(min, min * 10).ToString();
        }
    }
}
