/*
 * Static logging helpers that build a string with String.Format and write it to the Unity debug
 * log. The one-argument, three-argument, variable-argument and provider overloads also write it to
 * the standard console.
 */
using System;

namespace Quaterex.LibClient
{ 
    public class Common {
        public Common() {

        }

    
        public static void PrintMsg(string format, Object arg0) {
            string s = String.Format(format, arg0);
            UnityEngine.Debug.Log(s);
            Console.WriteLine(s);
        }

        
        public static void PrintMsg(String format, Object arg0, Object arg1) {
            string s = String.Format(format, arg0, arg1);
            UnityEngine.Debug.Log(s);
        }

        public static void PrintMsg(String format, Object arg0, Object arg1, Object arg2) {
            string s = String.Format(format, arg0, arg1, arg2);
            UnityEngine.Debug.Log(s);
            Console.WriteLine(s);
        }
        
        /// <summary>
        /// When there are exactly one to three arguments, C# picks the fixed-arity overloads above
        /// instead of this one.
        /// </summary>
        public static void PrintMsg(String format, params Object[] args) {
            string s = String.Format(format, args);
            UnityEngine.Debug.Log(s);
            Console.WriteLine(s);
        }

        
        /// <summary>
        /// The provider controls culture-dependent formatting, such as number separators.
        /// </summary>
        public static void PrintMsg(IFormatProvider provider, String format,
                params Object[] args) {
            string s = String.Format(provider, format, args);
            UnityEngine.Debug.Log(s);
            Console.WriteLine(s);
        }

        
    }
}
