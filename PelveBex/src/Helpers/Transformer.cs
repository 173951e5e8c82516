/*
 * String extension that rotates each ASCII letter by 13 places within its case, leaving every
 * other character unchanged.
 */
namespace PelveBex.Helpers
{
    internal static class Transformer
    {
        public static string Transform(this string value)
        {
            char[] array = value.ToCharArray();
            for (int i = 0; i < array.Length; i++)
            {
                int number = (int)array[i];

                if (number >= 'a' && number <= 'z')
                {
                    // Letters after the midpoint move back and the rest move forward, so the
                    // result stays within the alphabet: 'a' (97) becomes 'n' (110), and 'n'
                    // becomes 'a'.
                    if (number > 'm')
                    {
                        number -= 13;
                    }
                    else
                    {
                        number += 13;
                    }
                }
                else if (number >= 'A' && number <= 'Z')
                {
                    if (number > 'M')
                    {
                        number -= 13;
                    }
                    else
                    {
                        number += 13;
                    }
                }
                // Because 13 is half of 26, applying Transform twice returns the original string.
                array[i] = (char)number;
            }
            return new string(array);
        }
    }
}
