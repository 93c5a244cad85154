/*
 * Rates a password as bits of entropy, which is its length times the base-2 log of the size of the
 * character pool it draws from, and maps that number to a strength level. It also generates random
 * passwords from fixed character sets. Generation uses a cryptographic random generator with
 * rejection sampling, so each character of the chosen set is equally likely.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace Passwords.Utils
{
  public static class PasswordUtility
  {
    public static int GetStrength(string password)
    {
      if (password == null)
        throw new ArgumentNullException("password");
      int charsetUsed = getCharSetUsed(password);
      int len = password.Length;
      // Example: "abc123" uses digits and lower case, a pool of 36; 6 × log2(36) ≈ 31.02, which
      // rounds to 31. An empty string gives 0.
      double entropy = charsetUsed == 0 ? 0 : len * Math.Log(charsetUsed) /
                        Math.Log(2);
      return (int)(entropy + 0.5);
    }

    public static PasswordStrengthLevel GetLevelFromValue(int strength)
    {
      // Bands in bits: below 32 is Weak, 32 to 63 is Medium, 64 to 127 is Good, and 128 and up is
      // Strong; the 31 above is Weak.
      if (strength < 32)
        return PasswordStrengthLevel.Weak;
      else if (strength < 64)
        return PasswordStrengthLevel.Medium;
      else if (strength < 128)
        return PasswordStrengthLevel.Good;
      else
        return PasswordStrengthLevel.Strong;
    }

    private static int getCharSetUsed(string pass)
    {
      // Each class found adds its whole size once, up to 93 when all four appear.
      int charsetRange = 0;
      if (containsNumbers(pass)) charsetRange += 10;
      if (containsLowerCaseChars(pass)) charsetRange += 26;
      if (containsUpperCaseChars(pass)) charsetRange += 26;
      if (containsPunctuation(pass)) charsetRange +=31;
      return charsetRange;
    }

    private static bool containsNumbers(string str)
    {
        return new Regex("[\\d]").IsMatch(str);
    }
    private static bool containsLowerCaseChars(string str) { return new Regex("[a-z]").IsMatch(str); }
    private static bool containsUpperCaseChars(string str) { return new Regex("[A-Z]").IsMatch(str); }
    /// <summary>
    /// Counts any non-word character, underscore or bar as punctuation.
    /// </summary>
    private static bool containsPunctuation(string str) { return new Regex("[\\W|_]").IsMatch(str); }

    private static string alnum = "0123456789abcdefghijklmnopqrstuvwxyz";
    private static string numeric = "0123456789";
    private static string alpha = "abcdefghijklmnopqrstuvwxyz";
    private static string complex = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ.,;:!#*+-?=%$&";

    public static string GeneratePassword(PasswordType passwordType, int len)
    {
      string str = GetFromType(passwordType);
      StringBuilder sb = new StringBuilder();
      using (RandomNumberGenerator rand = new RNGCryptoServiceProvider())
      {
        // A len of zero or less yields an empty string.
        for (int i = 0; i < len; i++)
        {
          int index = NextIndex(rand, str.Length);
          sb.Append(str[index]);
        }
      }
      return sb.ToString();
    }

    private static int NextIndex(RandomNumberGenerator rand, int max)
    {
      byte[] buffer = new byte[4];
      // limit is the largest multiple of max that fits in a uint, so values at or above it are
      // drawn again; for max 10 it is 4294967290, which leaves every remainder from 0 to 9 equally
      // likely.
      uint limit = uint.MaxValue - (uint.MaxValue % (uint)max);
      uint value;
      do
      {
        rand.GetBytes(buffer);
        value = BitConverter.ToUInt32(buffer, 0);
      } while (value >= limit);
      return (int)(value % (uint)max);
    }

    private static string GetFromType(PasswordType passwordType)
    {
      switch (passwordType)
      {
        case PasswordType.Numeric:
          return numeric;
        case PasswordType.Alpha:
          return alpha;
        case PasswordType.Alphanumeric:
          return alnum;
        default:
          return complex;
      }
    }
  }
}
