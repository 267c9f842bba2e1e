/*
 * Encodes text as UTF-8 bytes, then as Base64. For example, "hi" gives "aGk=".
 */
using System;
using System.Text;

namespace CrossCutting.Helpers
{
    public static class Base64
    {
        public static string CodeToBase64(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }
    }
}
