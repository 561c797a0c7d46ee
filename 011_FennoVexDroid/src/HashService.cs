/*
 * Hashes a string with MD5 and returns the 16-byte digest as 32 upper-case hex characters.
 */
using System.Security.Cryptography;
using System.Text;

using FennoVex.Core.AL.Abstraction;

namespace FennoVex.Droid
{
    /// <summary>
    /// MD5 of a text as upper-case hex.
    /// </summary>
    public class HashService : IHashService
    {
        public string CalculateMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
            {
                // Encoding.ASCII turns each non-ASCII character into '?', so inputs that differ
                // only in those characters give the same hash.
                byte[] hash = md5.ComputeHash(Encoding.ASCII.GetBytes(input));

                var sb = new StringBuilder();
                for (int i = 0; i < hash.Length; i++)
                {
                    // X2 pads each byte to two digits, so 0x0A becomes "0A".
                    sb.Append(hash[i].ToString("X2"));
                }
                return sb.ToString();
            }
        }
    }
}
