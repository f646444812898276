/*
 * String utilities for truncating text, splitting delimited text into strings, ints or doubles,
 * and joining collections. Invalid or empty input gives an empty string or null, often after a log
 * entry, rather than an exception. The numeric splitters call SplitStrings first and then parse
 * each piece.
 */
using System;
using System.Collections.Generic;

namespace VLabPlatform
{
    internal static class StringHelper
    {
        /// <summary>
        /// Truncates only when the text is at least two characters longer than index. For example,
        /// "abcdef" with index 3 becomes "abc...", but "abcd" with index 3 comes back unchanged.
        /// </summary>
        public static string CutString(string str, int index)
        {
            if (string.IsNullOrEmpty(str))
            {
                LogUtility.LogError("[StringHelper] CutString: input string is empty or null.");
                return string.Empty;
            }

            if (str.Length > (index + 1))
            {
                str = str.Substring(0, index) + "...";
            }
            return str;
        }

        #region Split
        /// <summary>
        /// Split ints from string
        /// </summary>
        /// <param name="str"></param>
        /// <param name="seperator"></param>
        /// <returns></returns>
        public static int[] SplitInts(string str, string seperator)
        {
            if (string.IsNullOrEmpty(str))
            {
                LogUtility.LogError("[StringHelper] SplitInts: input string is empty or null.");
                return null;
            }

            // str is already known to be non-empty here, so a null result means seperator was null
            // or empty.
            var strings = SplitStrings(str, seperator);
            if (strings == null)
                return null;

            int[] result = new int[strings.Length];
            for (int i = 0; i < strings.Length; i++)
            {
                int value = 0;
                // A piece that fails to parse is logged and stored as 0, so the array length
                // always matches the piece count: "1,x,,3" split on "," gives [1,0,0,3].
                if (!int.TryParse(strings[i], out value))
                {
                    LogUtility.LogError("[StringHelper] unrecognized int string:{0}", strings[i]);
                }
                result[i] = value;
            }
            return result;
        }

        /// <summary>
        /// Split doubles from string
        /// </summary>
        /// <param name="str"></param>
        /// <param name="seperator"></param>
        /// <returns></returns>
        public static double[] SplitDoubles(string str, string seperator)
        {
            if (string.IsNullOrEmpty(str))
            {
                LogUtility.LogError("[StringHelper] SplitDoubles: input string is empty or null.");
                return null;
            }

            var strings = SplitStrings(str, seperator);
            if (strings == null)
                return null;

            double[] result = new double[strings.Length];
            for (int i = 0; i < strings.Length; i++)
            {
                double value = 0;
                // Parsing uses the current culture's number format, so the decimal separator
                // depends on the machine's settings.
                if (!double.TryParse(strings[i], out value))
                {
                    LogUtility.LogError("[StringHelper] unrecognized double string:{0}", strings[i]);
                }
                result[i] = value;
            }
            return result;
        }

        /// <summary>
        /// Split strings from string
        /// </summary>
        /// <param name="str"></param>
        /// <param name="seperator"></param>
        /// <returns></returns>
        public static string[] SplitStrings(string str, string seperator)
        {
            if (string.IsNullOrEmpty(str) || string.IsNullOrEmpty(seperator))
            {
                return null;
            }

            // Each character of seperator is a separate delimiter, not one whole token: ";,"
            // splits on either ';' or ','.
            string[] ret = str.Split(seperator.ToCharArray());
            if (ret == null || ret.Length < 1)
            {
                return null;
            }
            return ret;
        }

        /// <summary>
        /// Split strings from string
        /// </summary>
        /// <param name="str"></param>
        /// <param name="seperator"></param>
        /// <returns></returns>
        public static string[] SplitStrings(string str, char[] seperator)
        {
            if (string.IsNullOrEmpty(str) || seperator == null || seperator.Length < 1)
            {
                return null;
            }

            string[] ret = str.Split(seperator);
            if (ret == null || ret.Length < 1)
            {
                return null;
            }
            return ret;
        }

        /// <summary>
        /// Connectc objects 
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="objects"></param>
        /// <param name="seperator"></param>
        /// <returns></returns>
        public static string ConnectObjects<T>(ICollection<T> objects, string seperator)
        {
            if (objects == null || objects.Count < 1)
            {
                return string.Empty;
            }

            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            foreach (T obj in objects)
            {
                // A separator is appended after every item, and the trailing one is then removed.
                // For [1,2,3] with ", " the result is "1, 2, 3". With a null or empty separator
                // nothing is appended or removed.
                builder.Append(obj.ToString()).Append(seperator);
            }
            if (!string.IsNullOrEmpty(seperator))
            {
                builder.Remove(builder.Length - seperator.Length, seperator.Length);
            }

            return builder.ToString();
        }

        
        /// <summary>
        /// Convert object collection to string list
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="objects"></param>
        /// <returns></returns>
        public static List<string> ToStringList<T>(ICollection<T> objects)
        {
            // Null or empty input gives null, not an empty list, so callers must check for null.
            if (objects == null || objects.Count < 1)
            {
                return null;
            }

            List<string> list = new List<string>();
            foreach(T obj in objects)
            {
                list.Add(obj.ToString());
            }

            return list;
        }

        /// <summary>
        /// Splits into at most num pieces. The first num-1 pieces are kept, and the rest are joined
        /// back with seperator into the last piece. For "a:b:c:d" with ":" and 2, the result is
        /// ["a", "b:c:d"]. A num of 1 or less returns the whole string in one piece.
        /// </summary>
        public static string[] SplitStrings(string str, string seperator, int num)
        {
            if (string.IsNullOrEmpty(str) || string.IsNullOrEmpty(seperator))
            {
                return null;
            }

            if (num <= 1)
            {
                return new string[] { str };
            }

            string[] ret = str.Split(seperator.ToCharArray());
            if (ret == null || ret.Length < 1)
            {
                return null;
            }
            if (ret.Length > num)
            {
                string[] newRet = new string[num];
                for (int i = 0; i < num - 1; i++)
                {
                    newRet[i] = ret[i];
                }
                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                for (int i = num - 1; i < ret.Length; i++)
                {
                    builder.Append(seperator);
                    builder.Append(ret[i]);
                }
                // TrimStart removes every leading separator character, not just the one added, so
                // "a::b" with ":" and 2 gives ["a", "b"].
                newRet[num - 1] = builder.ToString().TrimStart(seperator.ToCharArray());
                return newRet;
            }
            return ret;
        }
        #endregion
    }
}
