/*
 * Turns raw ADO.NET cell values into typed results and builds DataTables from object lists. Most
 * converters treat DBNull, and usually empty text, as a default (0, false, null or empty string).
 * The time helpers read compact clock values such as 930 as 9:30. Date conversion goes through
 * ShDate. The list-to-table path reads public properties through TypeDescriptor, makes one column
 * per property with Nullable<T> unwrapped to T, then adds one row per item in the same property
 * order. The methods keep no state of their own.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;

namespace ZENMEFEN.Tools.Tools
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// IndexOf returns -1 for an unknown column name, so a missing column yields default(T)
        /// instead of an exception. A found cell is cast directly, so a DBNull cell, or a value of
        /// another boxed type, throws InvalidCastException.
        /// </summary>
        public static T GetCellValueByName<T>(this DataRow row, string columnName)
        {
            int i = row.Table.Columns.IndexOf(columnName);
            if (i >= 0 && i <= row.ItemArray.Count())
                return (T)row[i];
            return default(T);
        }


        #region Check DBNull

        /// <summary>
        /// A null reference is not DBNull, so null input returns true.
        /// </summary>
        public static bool IsNotDbNull(this object input)
        {
            return !(input is DBNull);
        }

        #endregion

        #region Date_Time

        /// <summary>
        /// Inserts a colon before the last two characters, so "930" becomes "9:30" and "1745"
        /// becomes "17:45". Text that already has a colon, or is two characters or shorter, comes
        /// back unchanged.
        /// </summary>
        public static string ToTimeFormat(this string input)
        {
            if (string.IsNullOrEmpty(input) || input.Contains(":") || input.Length <= 2)
                return input;
            return input.Insert(input.Length - 2, ":");
        }

        /// <summary>
        /// Left-pads to four digits before inserting the colon, so 930 gives "0930" and then
        /// "09:30", and 5 gives "00:05". A null reference throws on ToString.
        /// </summary>
        public static string ToTimeFormat(this object time, short hourCount = 4)
        {
            string value = time.ToString();
            if (string.IsNullOrEmpty(value) || value.Contains(":"))
                return value;
            value = value.PadLeft(4, '0');
            return value.Insert(value.Length - 2, ":");
        }

        /// <summary>
        /// Null, DBNull and text that DateTime.TryParse rejects all give an empty string. Only a
        /// parsed DateTime reaches ShDate.DateToStr.
        /// </summary>
        public static string ToShamsiDate(this object input)
        {
            if (input == null || input is DBNull) return string.Empty;
            DateTime output;
            if (DateTime.TryParse(input.ToString(), out output))
                return ShDate.DateToStr(output);
            return string.Empty;
        }

        /// <summary>
        /// Any exception from ShDate.StrToDate is swallowed and reported as null.
        /// </summary>
        public static DateTime? ToDate(this object input)
        {
            if (input == null || input is DBNull) return null;

            try
            {
                return ShDate.StrToDate(input.ToString());
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// A failed parse leaves output at 0, so "abc" and "12.5" both return 0.
        /// </summary>
        public static int ToInt(this object input)
        {
            if (input == null || input is DBNull) return 0;

            int output;
            int.TryParse(input.ToString(), out output);

            return output;
        }

        /// <summary>
        /// Only null and DBNull give null. A failed parse returns false, not null, because TryParse
        /// sets output to false; "yes" therefore gives false.
        /// </summary>
        public static bool? ToBool(this object input)
        {
            if (input == null || input is DBNull) return null;

            bool output;
            bool.TryParse(input.ToString(), out output);

            return output;
        }

        /// <summary>
        /// After the colons are removed, all but the last two digits are hours: "9:30" becomes
        /// "930", giving 9*60+30 = 570. Inputs of two digits or fewer, such as "45", give 0.
        /// Non-digit text throws FormatException.
        /// </summary>
        public static int ToMinute(this string input)
        {
            input = input.Replace(":", "");
            if (string.IsNullOrEmpty(input) || input.Length <= 2)
                return 0;
            return Convert.ToInt32(input.Substring(0, input.Length - 2)) * 60 + Convert.ToInt32(input.Substring(input.Length - 2));
        }
        /// <summary>
        /// Reads the integer as HHMM, so 1745 gives 17*60+45 = 1065.
        /// </summary>
        public static int ToMinute(this int input)
        {
            return input / 100 * 60 + input % 100;
        }
        #endregion

        /// <summary>
        /// Only the ten Persian digit characters are mapped to ASCII 0-9; every other character
        /// passes through unchanged. Null input throws.
        /// </summary>
        public static string ToEnglishCultureChars(this string inputString)
        {
            return inputString
                .Replace("۰", "0")
                .Replace("۱", "1")
                .Replace("۲", "2")
                .Replace("۳", "3")
                .Replace("۴", "4")
                .Replace("۵", "5")
                .Replace("۶", "6")
                .Replace("۷", "7")
                .Replace("۸", "8")
                .Replace("۹", "9");
        }

        /// <summary>
        /// DBNull or text that prints as empty gives null. A null reference is not DBNull, so it
        /// reaches ToString and throws NullReferenceException. The same holds for the nullable
        /// casts below.
        /// </summary>
        public static DateTime? CastDateTimeNullable(this object argDateTime)
        {
            return argDateTime is DBNull || argDateTime.ToString() == "" ? (DateTime?)null : Convert.ToDateTime(argDateTime);
        }
        public static bool? CastBoolNullable(this object argBool)
        {
            return argBool is DBNull || argBool.ToString() == "" ? (bool?)null : Convert.ToBoolean(argBool);
        }
        public static int? CastIntNullable(this object arg)
        {
            return arg is DBNull || arg.ToString() == "" ? (int?)null : Convert.ToInt32(arg);
        }
        public static long? CastLongNullable(this object arg)
        {
            return arg is DBNull || arg.ToString() == "" ? (long?)null : Convert.ToInt64(arg);
        }
        /// <summary>
        /// The strings "0" and "1" are checked first because Convert.ToBoolean accepts only "True"
        /// or "False" text. Numbers go to Convert.ToBoolean, so a boxed int 0 gives false and 1
        /// gives true.
        /// </summary>
        public static bool CastBool(this object argBool)
        {
            if (argBool is DBNull || argBool.ToString() == "") return false;
            if (argBool.Equals("0")) return false;
            if (argBool.Equals("1")) return true;
            return Convert.ToBoolean(argBool);
        }
        /// <summary>
        /// Convert.ToInt32 throws FormatException on the string "12.5", but it rounds a boxed
        /// double 12.5 to the even value 12.
        /// </summary>
        public static int CastInt(this object arg)
        {
            return (arg is DBNull || arg.ToString() == "" ? 0 : Convert.ToInt32(arg));
        }
        public static short CastShort(this object arg)
        {
            return (arg is DBNull || arg.ToString() == "" ? (short)0 : Convert.ToInt16(arg));
        }
        public static double CastDouble(this object arg)
        {
            return (arg is DBNull || arg.ToString() == "" ? 0 : Convert.ToDouble(arg));
        }

        /// <summary>
        /// The list is used only for its element type, so an empty list still gives full columns. A
        /// Nullable&lt;int&gt; property becomes an int column. The table has no name.
        /// </summary>
        public static DataTable CreateTableSchema<T>(this IList<T> data)
        {
            PropertyDescriptorCollection props =
                                    TypeDescriptor.GetProperties(typeof(T));
            var table = new DataTable();

            for (int i = 0; i < props.Count; i++)
            {
                PropertyDescriptor prop = props[i];
                if (prop.PropertyType.IsGenericType && prop.PropertyType.GetGenericTypeDefinition() == typeof(Nullable<>))
                {
                    table.Columns.Add(prop.Name, prop.PropertyType.GetGenericArguments()[0]);
                }
                else
                {
                    table.Columns.Add(prop.Name, prop.PropertyType);
                }
            }
            return table;
        }

        /// <summary>
        /// One values buffer is refilled for each item; Rows.Add copies it into the new row, so the
        /// rows do not share it.
        /// </summary>
        public static DataTable ToDataTable<T>(this IList<T> data)
        {
            PropertyDescriptorCollection props =
                TypeDescriptor.GetProperties(typeof(T));
            DataTable table = CreateTableSchema(data);

            object[] values = new object[props.Count];
            foreach (T item in data)
            {
                for (int i = 0; i < values.Length; i++)
                {
                    values[i] = props[i].GetValue(item);
                }
                table.Rows.Add(values);
            }
            return table;
        }
        /// <summary>
        /// A List&lt;T&gt; argument binds to this overload rather than the IList&lt;T&gt; one. It
        /// builds the same columns inline, but names the table "runtimeTable".
        /// </summary>
        public static DataTable ToDataTable<T>(this List<T> data)
        {
            PropertyDescriptorCollection props =
                TypeDescriptor.GetProperties(typeof(T));
            var table = new DataTable("runtimeTable");

            for (int i = 0; i < props.Count; i++)
            {
                PropertyDescriptor prop = props[i];
                if (prop.PropertyType.IsGenericType && prop.PropertyType.GetGenericTypeDefinition() == typeof(Nullable<>))
                {
                    table.Columns.Add(prop.Name, prop.PropertyType.GetGenericArguments()[0]);
                }
                else
                {
                    table.Columns.Add(prop.Name, prop.PropertyType);
                }
            }
            object[] values = new object[props.Count];
            foreach (T item in data)
            {
                for (int i = 0; i < values.Length; i++)
                {
                    values[i] = props[i].GetValue(item);
                }
                table.Rows.Add(values);
            }
            return table;
        }
    }
}
