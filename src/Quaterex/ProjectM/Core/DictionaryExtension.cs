/*
 * Writes a dictionary's entries as one string in enumeration order, each key and value through
 * StringBuilder.Append.
 */
using System.Collections.Generic;
using System.Text;

namespace Quaterex.ProjectM.Core
{
    public static class DictionaryExtension
    {
        /// <summary>
        /// Every entry as "{key:value, ...}", for logs.
        /// </summary>
        public static string ToStringFull<TKey, TValue>(this Dictionary<TKey, TValue> dict)
        {
            var sb = new StringBuilder("{");
            foreach (var kvp in dict)
            {
                // A length above 1 means an entry already follows "{", so ", " goes only between
                // entries: {1:a, 2:b}; an empty dictionary gives {}.
                if (sb.Length > 1)
                {
                    sb.Append(", ");
                }
                sb.Append(kvp.Key).Append(':').Append(kvp.Value);
            }
            return sb.Append('}').ToString();
        }
    }
}
