/*
 * Null-tolerant helpers for converting and formatting values, splitting "key : value" entries and
 * checking network access. Most converters return 0, "" or false on empty or unparsable input
 * instead of throwing. The variants ending in E let conversion exceptions through.
 * toString(Object) dispatches by runtime type to the typed toString overloads.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Storage;
using Newtonsoft.Json.Linq;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using Microsoft.Maui.Controls.PlatformConfiguration;
namespace Belbeza.Utils
{
    public class Tools
    {
        /// <summary>
        /// Whitespace-only strings count as empty, e.g. "  " is empty.
        /// </summary>
        public static bool isEmpty(String str)
        {

            if (str == null)
                return true;

            return str.Trim().Length == 0;
        }
        /// <summary>
        /// Only null and blank strings are empty; any other object, including 0 or an empty array,
        /// is not.
        /// </summary>
        public static bool isEmptyObject(Object str)
        {

            if (str == null)
                return true;

            if (str is String)
                return isEmpty((String)str);

            return false;
        }
        /// <summary>
        /// Null becomes an empty string rather than null.
        /// </summary>
        public static String trim(String str)
        {
            if (str != null)
            {
                return str.Trim();
            }
            return "";
        }

        /// <summary>
        /// Returns the trimmed text before the first colon, e.g. "A1 : Store" gives "A1". Text with
        /// no colon, or text that starts with one, gives null.
        /// </summary>
        public static String getKeyOfText(String text)
        {
            if (isEmpty(text))
            {
                return null;
            }
            int index = text.IndexOf(':');
            if (index <= 0)
            {
                return null;
            }
            return text.Substring(0, index).Trim();
        }

        /// <summary>
        /// Returns the index of the first entry whose key equals key, or -1 when none does. Entries
        /// without a key never match, and key must not be null.
        /// </summary>
        public static int findIndexOfKeyInList(String key, List<string> list)
        {
            int size = list.Count;
            for (int i = 0; i < size; i++)
            {
                string text = list[i];
                String key2 = getKeyOfText(text);
                if (key.Equals(key2))
                {
                    return i;
                }
            }
            return -1;
        }

        public static int countArray(JArray list)
        {
            if (null == list)
            {
                return 0;
            }
            return list.Count;
        }

        /// <summary>
        /// Returns false only when full internet access is available. Otherwise it shows an alert
        /// describing the state and returns true at once, without waiting for the alert to close.
        /// </summary>
        public static bool checkNetworkDisconnected(Page page)
        {
            var current = Connectivity.Current.NetworkAccess;
            if (current == NetworkAccess.Internet)
            {
                return false;
            }
            // Fallback text for states not named below, such as Unknown.
            var netInfo = "Unknow network status";
            if (NetworkAccess.ConstrainedInternet == current)
            {
                netInfo = "Need authenticate captive portal";
            }
            else if (NetworkAccess.Local == current)
            {
                netInfo = "Local network access only";
            }
            else if (NetworkAccess.None == current)
            {
                netInfo = "No network access";
            }
            // maybe wifi turns off, tell user
            page.DisplayAlert("Network status", netInfo, "OK");
            return true;
        }

        public static String toString(int i)
        {

            return Convert.ToString(i);
        }

        /// <summary>
        /// Null and empty arrays both give "" rather than "[]"; {1, 2} gives "[1,2]".
        /// </summary>
        public static String toString(int[] list)
        {
            if (list == null || list.Length == 0)
            {
                return "";
            }
            StringBuilder buf = new StringBuilder("[");
            for (int j = 0; j < list.Length; ++j)
            {
                if (j > 0)
                {
                    buf.Append(",");
                }
                buf.Append(toString(list[j]));
            }
            buf.Append("]");
            return buf.ToString();
        }

        public static String toString(long l)
        {

            return Convert.ToString(l);
        }

        /// <summary>
        /// Left-pads with zeros to len characters, e.g. (42, 5) gives "00042". A string that is
        /// already len characters or longer is returned unchanged.
        /// </summary>
        public static String toString(long l, int len)
        {

            String str = Convert.ToString(l);
            int llen = len - str.Length;
            if (llen > 0)
            {
                StringBuilder buf = new StringBuilder();

                for (int i = 0; i < llen; i++)
                {
                    buf.Append('0');
                }
                buf.Append(str);
                str = buf.ToString();
            }
            return str;
        }

        public static String toString(bool b)
        {
            if (!b)
            {
                return "false";
            }
            return "true";
        }

        public static String toString(double l)
        {

            return Convert.ToString(l);
        }

        // decimalNumbers range in [0, 10]
        static String[] DecimalFormat = { "0", "0.0", "0.00", "0.000", "0.0000", "0.00000", "0.000000", "0.0000000", "0.00000000", "0.000000000", "0.0000000000" };
        /// <summary>
        /// Uses the format with decimalNumbers digits after the point, e.g. (3.14159, 2) gives
        /// "3.14". Above 10 it falls back to the plain conversion, and a negative count indexes
        /// outside the table and throws.
        /// </summary>
        public static String toString(double value, int decimalNumbers)
        {
            if (decimalNumbers > 10)
            {
                return Convert.ToString(value);
            }
            return value.ToString(DecimalFormat[decimalNumbers]);
        }

        // value = 23.456, format = "0.00",  return '23.46'
        // value = 23.456, format = "0.000", return '23.456'
        // pass null format to get it's original value
        public static String toString(double value, String format)
        {
            // A format string that double rejects throws FormatException here, and the method then
            // falls back to the plain conversion.
            try
            {
                return value.ToString(format);
            }
            catch (Exception)
            { // not well formated, return it's original value
                return toString(value);
            }
        }

        public static String toString(decimal m)
        {

            return Convert.ToString(m);
        }

        public static String toString(decimal m, int decimalNumbers)
        {
            if (decimalNumbers > 10)
            {
                return Convert.ToString(m);
            }
            return m.ToString(DecimalFormat[decimalNumbers]);
        }

        // value = 23.456, format = "0.00",  return '23.46'
        // value = 23.456, format = "0.000", return '23.456'
        // pass null format to get it's original value
        public static String toString(decimal value, String format)
        {
            try
            {
                return value.ToString(format);
            }
            catch (Exception)
            { // not well formated, return it's original value
                return toString(value);
            }
        }

        /// <summary>
        /// Maps each byte to the character with the same code, e.g. 0x41 to 'A', so any byte array
        /// decodes without error.
        /// </summary>
        public static String toString(byte[] bytes)
        {
            // ISO-8859-1 single byte 1 character
            return Encoding.GetEncoding("ISO-8859-1").GetString(bytes);
        }

        /// <summary>
        /// Null and DBNull give "". Short and int go through the int overload; long, double,
        /// decimal and byte[] go through their own overloads; anything else uses its own ToString.
        /// </summary>
        public static String toString(Object obj)
        {
            if (obj == null || obj is System.DBNull)
            {
                return "";
            }
            if (obj is short || obj is int)
            {
                return toString(Convert.ToInt32(obj));
            }
            else if (obj is long)
            {
                return toString((long)obj);
            }
            else if (obj is double)
            {
                return toString((double)obj);
            }
            else if (obj is decimal)
            {
                return toString((decimal)obj);
            }
            else if (obj is byte[])
            {
                return toString((byte[])obj);
            }
            return obj.ToString();
        }

        // if input is null return false
        // if input is boolean return bool value
        // if input is int or long, return 1 for true
        // if input is any object parse input.toString(), return false as default
        public static bool toBoolean(Object obj)
        {
            return toBoolean(obj, false);
        }
        /// <summary>
        /// Booleans pass through, and null or blank input gives defaultValue. Integers give true
        /// when 1 or more, so -1 is false. Other input is lower-cased and is true only for "1",
        /// "y", "yes", "true" or "t". Any other text gives false, even when defaultValue is true.
        /// </summary>
        public static bool toBoolean(Object obj, bool defaultValue)
        {
            if (obj is bool)
            {
                return (bool)obj;
            }
            if (isEmptyObject(obj))
            {
                return defaultValue;
            }
            if (obj is short || obj is int || obj is long)
            {
                return Convert.ToInt64(obj) >= 1;
            }
            String str = obj.ToString().ToLower();
            if ("1".Equals(str) || "y".Equals(str) || "yes".Equals(str)
                    || "true".Equals(str) || "t".Equals(str))
            {
                return true;
            }
            return false;
        }

        // return 0.0 if str is not a valid float
        public static float toFloat(Object nbr)
        {

            if (isEmptyObject(nbr))
            {
                return 0.0f;
            }
            try
            {
                // Convert parses strings with the current culture; anything it rejects, such as
                // "abc", gives 0.
                return Convert.ToSingle(nbr);
            }
            catch (Exception)
            {
                return 0.0f;
            }
        }

        // can auto convert nbr 1 to indeed 1.0
        public static double toDouble(Object nbr)
        {

            if (isEmptyObject(nbr))
            {
                return 0.0;
            }
            // Doubles that are NaN, infinite, zero or too small to be normal come back as 0
            // through getGoodDoubleValue.
            if (nbr is double)
            {
                double dvalue = (double)nbr;
                return getGoodDoubleValue(dvalue);
            }
            if (nbr is decimal)
            {
                decimal dcm = (decimal)nbr;
                return Decimal.ToDouble(dcm);
            }
            try
            {
                return Convert.ToDouble(nbr);
            }
            catch (Exception)
            {
                return 0.0;
            }
        }

        // throw Exception if no good value
        public static double toDoubleE(Object str)
        {
            // There is no empty check here: null gives 0 through Convert, but a blank or
            // unparsable string throws FormatException.
            if (str is double)
            {
                double dvalue = (double)str;
                return getGoodDoubleValue(dvalue);
            }
            return Convert.ToDouble(str);
        }

        public static decimal toDecimal(Object str)
        {

            if (isEmptyObject(str))
            {
                return 0;
            }
            try
            {
                return Convert.ToDecimal(str);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        // throw Exception if no good value
        public static decimal toDecimalE(Object str)
        {

            // Null gives 0 through Convert, while a blank or unparsable string throws.
            return Convert.ToDecimal(str);
        }

        public static long toLong(Object str)
        {

            if (isEmptyObject(str))
            {
                return 0;
            }
            if (str is string)
            {
                string s = (string)str;
                // Strings with a decimal point are parsed as double and truncated toward zero,
                // e.g. "12.9" gives 12 and "-3.7" gives -3, since Convert.ToInt64 rejects such
                // text.
                if (s.IndexOf('.') >= 0)
                {
                    try
                    {
                        return (long)Convert.ToDouble(s);
                    }
                    catch (Exception)
                    {
                        return 0;
                    }
                }
            }
            try
            {
                return Convert.ToInt64(str);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public static int toInt(Object str)
        {

            if (isEmptyObject(str))
            {
                return 0;
            }
            // Booleans map to 1 or 0 before the string and Convert paths run.
            if (str is bool)
            {
                return ((bool)str) ? 1 : 0;
            }
            if (str is string)
            {
                string s = (string)str;
                if (s.IndexOf('.') >= 0)
                {
                    try
                    {
                        return (int)Convert.ToDouble(s);
                    }
                    catch (Exception)
                    {
                        return 0;
                    }
                }
            }
            try
            {
                return Convert.ToInt32(str);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Unlike toInt, strings with a decimal point are not truncated: "1.5" throws
        /// FormatException, as does any other unparsable value. Blank input still gives 0.
        /// </summary>
        public static int toIntE(Object str)
        {

            if (isEmptyObject(str))
            {
                return 0;
            }
            if (str is bool)
            {
                return ((bool)str) ? 1 : 0;
            }
            return Convert.ToInt32(str);
        }

        /// <summary>
        /// double.IsNormal is false for 0, subnormal values, infinities and NaN, so all of these
        /// come back as 0.
        /// </summary>
        static double getGoodDoubleValue(double d)
        {

            if (double.IsNormal(d))
            {
                return d;
            }
            return 0;
        }
    }
}
