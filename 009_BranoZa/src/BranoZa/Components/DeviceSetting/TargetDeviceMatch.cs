/*
 * Tells whether a name appears in a comma-separated list of device targets after spaces and tabs
 * are removed. Entries without an asterisk must match exactly. Entries with an asterisk become
 * regular expressions.
 */
using System;
using System.Text.RegularExpressions;

namespace BranoZa.Components.DeviceSetting
{
    public static class TargetDeviceMatch
    {
        public static bool Match(string targetDeviceList, string name)
        {
            // Remove spaces and tabs
            targetDeviceList = targetDeviceList.Replace(" ", string.Empty);
            targetDeviceList = targetDeviceList.Replace("\t", string.Empty);
            foreach (var target in targetDeviceList.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (target.Contains("*"))
                {
                    // Each asterisk means one or more characters, and the pattern is not anchored,
                    // so "AB*" becomes "AB.+" and matches "XAB1". Any other characters are read as
                    // regex syntax.
                    var reg = new Regex(target.Replace("*", ".+"));
                    var match = reg.Match(name);
                    // A failed match has an empty group value, so this check accepts only a
                    // successful, non-empty match.
                    if (match.Groups.Count == 1 && match.Groups[0].Value != "")
                    {
                        return true;
                    }
                }
                else
                {
                    if (target == name)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
