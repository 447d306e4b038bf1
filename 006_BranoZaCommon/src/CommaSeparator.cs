/*
 * Turns arrays into comma-joined text and back: values are written with their ToString text, and
 * input is split on commas with empty pieces dropped, optionally parsed as enum names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BranoZa.Common
{
    public static class CommaSeparator
    {
        public static string ToString<T>(T[] elems)
        {
            StringBuilder stringBuilder = new StringBuilder();

            foreach (var v in elems)
            {
                var s = v.ToString();
                stringBuilder.AppendFormat("{0},", s);
            }

            if (stringBuilder.Length > 0)
            {
                // Strips the trailing comma, so {A, B} builds "A,B," and returns "A,B"; an empty
                // array leaves the builder empty and returns "".
                stringBuilder.Remove(stringBuilder.Length - 1, 1);
            }

            return stringBuilder.ToString();
        }

        public static string[] Split(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return new string[0];
            }
            return s.Split(new char[] { ','}, StringSplitOptions.RemoveEmptyEntries);
        }

        public static T[] Parse<T>(string s)
        {
            var list = new List<T>();
            if (string.IsNullOrEmpty(s))
            {
                return list.ToArray();
            }

            foreach (var v in s.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                try
                {
                    // Matches enum names ignoring case; a piece that raises ArgumentException is
                    // skipped, so "a,,zz" for an enum whose only member is A yields [A].
                    T t = (T)Enum.Parse(typeof(T), v, true);
                    list.Add(t);
                }
                catch (ArgumentException)
                {
                    // ignor wrong description。
                }
            }
            return list.ToArray();
        }
    }
}
