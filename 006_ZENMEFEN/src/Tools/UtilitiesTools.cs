/*
 * Static, stateless string helpers with no fields, so every call is independent. They cover HTML
 * escaping and tag stripping, digit extraction and zero padding, Persian digits and grouped number
 * formatting, clock-style time strings, minute-to-day text, and Persian letter variants for
 * search. They also hold two reversible encodings: an XOR scheme keyed by the user name and a
 * TripleDES/Base64 pair. FormatWithZero and SeperateNumber build on ParsStrNumber,
 * GetFarsiAlternates expands each letter through GetAlternateCharacters, and many helpers are
 * extension methods on string, int or DateTime.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using System.Data;
using System.Data.SqlClient;
using System.Text.RegularExpressions;

namespace ZENMEFEN.Tools
{
    public static class UtilitiesTools
    {
        /// <summary>
        /// Turns double quotes, '&lt;' and '&gt;' into HTML entities and a single quote into a
        /// space; a null argument throws on the first Replace.
        /// </summary>
        public static string ClearString(string UnClearedString)
        {
            return UnClearedString.Replace("\"", "&quot;")
                .Replace("<", "&lt;")
                .Replace(">", "&gt;")
                .Replace("'", " ");
        }

        public static string ConvertNumberToFarsiUnicode(string strIn)
        {
            string result = "";
            char[] a = strIn.ToCharArray();
            for (int i = 0; i < a.Length; i++)
            {
                char b;
                if (a[i] >= '0' && a[i] <= '9')
                {
                    // Each ASCII digit is shifted into the Unicode Extended Arabic-Indic range:
                    // '7' (55) + 1728 = 1783, which is U+06F7. Every other character is copied
                    // unchanged.
                    b = (char)(a[i] + 1728);
                }
                else
                {
                    b = a[i];
                }

                result += b.ToString();
            }

            return result;
        }

        public static string FormatWithZero(string NumberStr, int FormatLength)
        {
            // Non-numeric characters are dropped before padding, so ("12-3", 5) becomes "123" and
            // then "00123"; a digit count above FormatLength throws.
            string Number = ParsStrNumber(NumberStr);
            if (Number.Length > FormatLength)
                throw new Exception("طول عدد از فرمت عدد داده شده بيشتر است");
            int SpaceCount = FormatLength - Number.Length;
            for (int i = 0; i < SpaceCount; i++)
            {
                Number = ((int)0).ToString() + Number;
            }
            return Number;
        }

        public static string GetInnerText(string InnerHtml)
        {
            // Tags become spaces, then &nbsp;, then every non-word character. "<b>Hi</b>, there"
            // becomes " Hi   there" and then " Hi there"; a leading or trailing single space can
            // remain.
            string ReturnVal = Regex.Replace(Regex.Replace(InnerHtml, "(<[^>]*>)", " ")
                .Replace("&nbsp;", " "), @"\W", " ");

            // Each pass halves runs of spaces, so the loop repeats until no two adjacent spaces
            // are left.
            while (ReturnVal.IndexOf("  ") > -1)
            {
                ReturnVal = ReturnVal.Replace("  ", " ");
            }

            return ReturnVal;
        }


        /// <summary>
        /// Get string return string that unique name 
        /// </summary>
        /// <returns>inique name</returns>
        public static string MakeUniqName()
        {
            // Each component reads DateTime.Now separately and is written without zero padding, so
            // minute 5 adds "5" rather than "05".
            return DateTime.Now.Year.ToString()
                 + DateTime.Now.Month.ToString()
                 + DateTime.Now.Day.ToString()
                 + DateTime.Now.Hour.ToString()
                 + DateTime.Now.Minute.ToString()
                 + DateTime.Now.Second.ToString()
                 + DateTime.Now.Millisecond.ToString();
        }

        /// <summary>
        /// Char.IsNumber also accepts non-ASCII numeric characters such as Persian digits, so those
        /// are kept too; "1a2" gives "12" and input without digits gives "".
        /// </summary>
        public static string ParsStrNumber(string StrNumber)
        {
            string ReturnValue = "";
            for (int i = 0; i < StrNumber.Length; i++)
            {
                if (Char.IsNumber(StrNumber, i))
                {
                    ReturnValue += StrNumber[i].ToString();
                }
            }
            return ReturnValue;
        }

        /// <summary>
        /// Falls back to DefaultNumber's text only when the extraction yields nothing, e.g. ("abc",
        /// 0) gives "0".
        /// </summary>
        public static string ParsStrNumber(string StrNumber, int DefaultNumber)
        {
            string ReturnValue = "";
            ReturnValue = ParsStrNumber(StrNumber);
            if (ReturnValue == "")
            {
                ReturnValue = DefaultNumber.ToString();
            }
            return ReturnValue;
        }

        /// <summary>
        /// A new fa-IR culture instance is created on each call, so its NumberFormat is writable
        /// and NumberDecimalDigits can be set to 0; "N" then writes the integer with that culture's
        /// group separators.
        /// </summary>
        public static string SeperateNumber(int VNumber)
        {
            System.Globalization.CultureInfo ci
              = new System.Globalization.CultureInfo("fa-IR", false);
            System.Globalization.NumberFormatInfo nfi = ci.NumberFormat;
            nfi.NumberDecimalDigits = 0;

            return VNumber.ToString("N", nfi);
        }

        public static string SeperateNumber(string StringNumber)
        {
            System.Globalization.CultureInfo ci
              = new System.Globalization.CultureInfo("fa-IR", false);
            System.Globalization.NumberFormatInfo nfi = ci.NumberFormat;
            nfi.NumberDecimalDigits = 0;
            // Digits are extracted first with a default of 0; more digits than an int holds make
            // Convert.ToInt32 throw.
            return Convert.ToInt32(ParsStrNumber(StringNumber, 0)).ToString("N", nfi);
        }

        /// <summary>
        /// Puts a colon before the last two characters and left-pads short input: "930" gives
        /// "09:30", "45" gives "00:45", "5" gives "00:05", "" gives "00:00". Inputs longer than
        /// four characters are not trimmed, so "12345" gives "123:45".
        /// </summary>
        public static string MakeTimeFormat(this string Time)
        {
            if (Time.Length >= 4)
                Time = Time.Insert(Time.Length - 2, ":");
            else if (Time.Length == 3)
                Time = "0" + Time.Insert(Time.Length - 2, ":");
            else if (Time.Length == 2)
                Time = "00" + Time.Insert(Time.Length - 2, ":");
            else if (Time.Length == 1)
                Time = Time.Insert(Time.Length - 1, "00:0");
            else if (Time.Length == 0)
                Time = Time.Insert(Time.Length, "00:00");
            return Time;
        }

        /// <summary>
        /// Builds Persian text of the form "{Day} روز و {time} ساعت" (day, hour), or with دقیقه
        /// (minute) when Hour has one or two characters. For example ("930", "2") gives "2 روز و
        /// 09:30 ساعت"; FormtedTime only feeds that text.
        /// </summary>
        public static string MackHoure(string Hour, string Day)
        {
            string FormtedTime = "";
            StringBuilder Text = new StringBuilder("");
            switch (Hour.Length)
            {
                case 0: FormtedTime = "00:00";
                    Text.AppendFormat("{0} روز و {1} ساعت", 0, 0);
                    break;
                case 1: FormtedTime = "00:0" + Hour;
                    Text.AppendFormat("{0} روز و {1} دقیقه", Day, FormtedTime);
                    break;
                case 2: FormtedTime = "00:" + Hour.Substring(0, 2);
                    Text.AppendFormat("{0} روز و {1} دقیقه", Day, FormtedTime); break;
                case 3: FormtedTime = "0" + Hour.Insert(1, ":");
                    Text.AppendFormat("{0} روز و {1} ساعت", Day, FormtedTime); break;
                case 4: FormtedTime = Hour.ToString().Insert(2, ":");
                    Text.AppendFormat("{0} روز و {1} ساعت", Day, FormtedTime); break;
                // Lengths above four, like length zero, ignore Day and write zero for both values.
                default: Text.AppendFormat("{0} روز و {1} ساعت", 0, 0); break;
            }
            return Text.ToString();
        }
        /// <summary>
        /// Underscores from a partly filled input are read as zeros, so "2_:45" is checked as 20:45
        /// and passes. Input without a colon throws on a[1], and non-numeric parts throw in
        /// Convert.ToInt32.
        /// </summary>
        public static bool ValidateTime(string time)
        {
            string[] a = time.Replace("_", "0").Split(':');
            int h = Convert.ToInt32(a[0]);
            int m = Convert.ToInt32(a[1]);

            if (h > 23)
                return false;

            if (m > 59)
                return false;
            return true;

        }

        public static string RemoveDateSeparator(this string date)
        {
            // Strips every occurrence of ShDate.DateSeparator; the date format itself comes from
            // ShDate.
            return date.Replace(ShDate.DateSeparator, "");
        }

        public static string DateToStr(this DateTime date)
        {
            return ShDate.DateToStr(date);
        }

        /// <summary>
        /// تعداد روز میان دو تاریخ، بدون علامت
        /// </summary>
        public static int DifDays(this DateTime date1, DateTime date2)
        {
            // Only the date parts are compared, so 23:59 on one day and 00:01 on the next differ
            // by 1.
            return Math.Abs((date1.Date - date2.Date).Days);
        }

        #region Encript Password

        /// <summary>
        /// The user name is lower-cased before keying, so the result is case-insensitive in the
        /// user name but case-sensitive in the password. With an empty user name the XOR loop never
        /// runs and the method returns null.
        /// </summary>
        public static string EncryptPassword(string Password, string UserName, int key)
        {
            try
            {
                string password;
                string[] FinalPassword = new string[Password.Length];
                password = Password;
                UserName = UserName.ToLower();
                string longkey;

                longkey = "";
                Encoding ascii = Encoding.Default;
                byte[] VarArrayByte = new byte[UserName.Length];
                byte[] ArrayEncodkey = new byte[Password.Length];
                byte[] ArrayUsername = ascii.GetBytes(UserName);
                byte[] ArrayPassword = ascii.GetBytes(password);
                int[] convpass = new int[ArrayPassword.Length];

                for (int i = 0; i < ArrayPassword.Length; i++)
                {
                    convpass[i] = ArrayPassword[i];
                }
                // Each user-name byte plus key must stay within 255, or Convert.ToByte throws
                // OverflowException. With key 1, "ab" (97, 98) gives the bytes 98 and 99; longkey
                // is rebuilt each pass, and only the last pass counts.
                for (short i = 0; i < UserName.Length; i++)	// Produce long key.
                {
                    VarArrayByte[i] = System.Convert.ToByte(ArrayUsername[i] + System.Convert.ToByte(key));

                    longkey = new string(ascii.GetChars(VarArrayByte));
                }
                byte[] arraylongkey = ascii.GetBytes(longkey);

                // Each password byte is XORed with every long-key byte in turn, which equals one
                // XOR with all of them combined. For example "x" (120) ^ 98 = 26 and 26 ^ 99 =
                // 121, which is "y".
                for (short j = 0; j < password.Length; j++)
                {
                    for (int k = 0; k < longkey.Length; k++)
                    {
                        convpass[j] = convpass[j] ^ arraylongkey[k];
                        var xorStr = System.Convert.ToByte(convpass[j]);
                        ArrayEncodkey[j] = xorStr;
                        FinalPassword[j] = new string(ascii.GetChars(ArrayEncodkey));
                    }
                }
                // ArrayEncodkey is filled progressively, so the last entry holds the string of all
                // encoded bytes.
                return FinalPassword[password.Length - 1];
            }
            // An empty password gives the empty string; any other failure (a user name byte plus the key past 255)
            // is thrown, so it never gives a value that another password matches.
            catch when (Password.Length == 0)
            {
                return ""; ;
            }
        }
        /// <summary>
        /// XORs every byte with 25, so applying it twice returns the input: 'a' (97) ^ 25 = 'x'
        /// (120), and 'x' ^ 25 = 'a'. The arrays are sized by character count, which matches the
        /// byte count only for single-byte characters in Encoding.Default.
        /// </summary>
        public static string ConvertXorToString(this string name)
        {
            Encoding ascii = Encoding.Default;
            byte[] password = ascii.GetBytes(name);
            int[] convPasswordToInt = new int[name.Length];
            byte[] convByteToPassword = new byte[name.Length];
            string ConvToString = "";
            for (int i = 0; i < name.Length; i++)
            {
                convPasswordToInt[i] = 25 ^ password[i];
            }
            for (short i = 0; i < name.Length; i++)
            {
                var convIntToByteArray = Convert.ToByte(convPasswordToInt[i]);
                convByteToPassword[i] = convIntToByteArray;
                ConvToString = new string(ascii.GetChars(convByteToPassword));
            }
            return ConvToString;
        }

        /// <summary>
        /// Null, empty or already colon-formatted input is returned as is; otherwise "930" is
        /// padded to "0930" and becomes "09:30".
        /// </summary>
        public static string ConvertToTimeFormat(this string strHour)
        {
            if (String.IsNullOrEmpty(strHour) || strHour.Contains(":"))
                return strHour;

            strHour = ConvertToFourDigitNumber(strHour);
            strHour = strHour.Insert(strHour.Length - 2, ":");
            return strHour;
        }

        /// <summary>
        /// Splits total minutes into whole days of DayTotalMin minutes plus hh:mm. For example
        /// (1000, 480) gives 2 days, 960 minutes, 40 left, so "2 روز  و 00:40". A DayTotalMin of 0
        /// throws DivideByZeroException.
        /// </summary>
        public static string ConvertMinToTimeFormat(int TotalMin, int DayTotalMin)
        {
            string time = string.Empty;

            int dayCount = TotalMin / DayTotalMin;
            int dayMinCount = dayCount * DayTotalMin;

            if (dayCount > 0)
                time = dayCount.ToString() + " روز ";

            // The hh:mm part is appended only when minutes remain, so an exact multiple gives just
            // the day text and 0 gives "". With fewer minutes than a day, the text starts with " و
            // ".
            if (dayMinCount < TotalMin)
                time += string.Format(" و {0}:{1}", ConvertToTowDigitNumber((TotalMin - dayMinCount) / 60) , ConvertToTowDigitNumber((TotalMin - dayMinCount) % 60));

            return time;


        }


        /// <summary>
        /// Left-pads strings of one to three characters to four; empty strings and strings of four
        /// or more characters are returned unchanged.
        /// </summary>
        public static string ConvertToFourDigitNumber(this string strHour)
        {
            if (strHour.Length == 1)
                strHour = strHour.Insert(0, "000");
            else if (strHour.Length == 2)
                strHour = strHour.Insert(0, "00");
            else if (strHour.Length == 3)
                strHour = strHour.Insert(0, "0");

            return strHour;
        }

        /// <summary>
        /// Same padding rule as the four-digit version, to five characters; strings of length zero
        /// or five and up are unchanged.
        /// </summary>
        public static string ConvertToFiveDigitNumber(this string strHour)
        {
            if (strHour.Length == 1)
                strHour = strHour.Insert(0, "0000");
            else if (strHour.Length == 2)
                strHour = strHour.Insert(0, "000");
            else if (strHour.Length == 3)
                strHour = strHour.Insert(0, "00");
            else if (strHour.Length == 4)
                strHour = strHour.Insert(0, "0");

            return strHour;
        }

        /// <summary>
        /// Pads one or two characters to three; other lengths are returned as given.
        /// </summary>
        public static string ConvertToThreeDigitNumber(string strHour)
        {
            if (strHour.Length == 1)
                strHour = strHour.Insert(0, "00");
            else if (strHour.Length == 2)
                strHour = strHour.Insert(0, "0");

            return strHour;
        }

        public static string ConvertToTowDigitNumber(this string strHour)
        {
            if (strHour.Length == 1)
                strHour = strHour.Insert(0, "0");

            return strHour;
        }
        /// <summary>
        /// A negative single digit such as -5 already has two characters, so it stays "-5".
        /// </summary>
        public static string ConvertToTowDigitNumber(this int strHour)
        {
            string returnstr = strHour.ToString();
            if (strHour.ToString().Length == 1)
                returnstr = strHour.ToString().Insert(0, "0");

            return returnstr;
        }


        /// <summary>
        /// Only the last two characters are checked as minutes, so "130:75" fails and "130:45"
        /// passes. Shorter input throws in Substring, and non-digits throw in short.Parse.
        /// </summary>
        public static bool ValidateTimeDuration(string time)
        {
            if (short.Parse(time.Substring(time.Length - 2)) > 59)
                return false;
            return true;
        }

        /// <summary>
        /// Builds every spelling that mixes the equivalent letters from GetAlternateCharacters.
        /// "کی" first yields 2 prefixes, then 2 × 3 = 6 strings, so the count is the product of the
        /// group sizes. An empty keyword yields one empty string.
        /// </summary>
        public static string[] GetFarsiAlternates(string Keyword)
        {
            List<string> Alternates = new List<string>();
            Alternates.Add(string.Empty);

            char[] Alts = null;

            for (int i = 0; i < Keyword.Length; i++)
            {
                // j takes the count before this character's variants are added, so new entries are
                // not extended again in the same pass. The first alternate extends the existing
                // entry in place.
                for (int j = Alternates.Count, k = 0; k < j; k++)
                {
                    string Temp = Alternates[k];
                    int ll = 0;
                    while (ll < (Alts = GetAlternateCharacters(Keyword[i])).Length)
                    {
                        if (ll == 0)
                            Alternates[k] += Alts[ll];
                        else
                            Alternates.Add(Temp + Alts[ll]);
                        ll++;
                    }
                }
            }

            return Alternates.ToArray();
        }

        /// <summary>
        /// Builds a DataColumn expression-style filter clause for FieldName. Alternates holds only
        /// Keyword, so exactly one clause is produced and nothing is joined with OR.
        /// </summary>
        public static string GetFarsiAlternatesFiletr(this string Keyword, string Operation, string FieldName, Type DataType = null)
        {
            string[] Alternates = { Keyword };
            string Result = "";
            foreach (string Keyword2 in Alternates)
            {
                Result = Result != "" ? (Result + " OR ") : Result;
                if (DataType == typeof(string))
                {
                    if (Operation.Equals("like"))
                    {
                        // Single quotes are doubled for the expression literal; for example
                        // ("ab'c", "like", "Name", typeof(string)) gives "Name like '%ab''c%' ".
                        // Operation is compared case-sensitively with "like".
                        Result += FieldName + " " + Operation + " '%" + (Keyword2 == null ? Keyword2 : Keyword2.Replace("'", "''")) + "%' ";
                    }
                    else
                    {
                        Result += FieldName + " " + Operation + " '" + (Keyword2 == null ? Keyword2 : Keyword2.Replace("'", "''")) + "' ";
                    }

                }
                else
                {
                    if (Operation.Equals("like"))
                    {
                        // For a non-string or null DataType, a like clause converts the column to
                        // text first with the expression Convert function.
                        Result += "Convert(" +
                            FieldName + ",'System.String') " + Operation + " '%" + (Keyword2 == null ? Keyword2 : Keyword2.Replace("'", "''")) + "%' ";
                    }
                    else
                    {
                        Result += FieldName + " " + Operation + " '" + (Keyword2 == null ? Keyword2 : Keyword2.Replace("'", "''")) + "' ";
                    }
                }
            }

            return Result;
        }

        /// <summary>
        /// Returns the whole group that contains the character, always in the group's listed order;
        /// any other character comes back alone.
        /// </summary>
        private static char[] GetAlternateCharacters(char CurrentCharacter)
        {
            char[] CharArray = { CurrentCharacter };

            switch (CurrentCharacter)
            {
                case 'ا':
                case 'آ':
                    CharArray = new char[] { 'ا', 'آ' };
                    break;

                case 'ک':
                case 'ﻙ':
                    CharArray = new char[] { 'ک', 'ﻙ' };
                    break;
                case 'ی':
                case 'ي':
                case 'ئ':
                    CharArray = new char[] { 'ی', 'ي', 'ئ' };
                    break;


            }

            return CharArray;
        }

        /// <summary>
        /// True only for characters that belong to one of the groups of two or three letters.
        /// </summary>
        private static bool HasAlternate(char Character)
        {
            return GetAlternateCharacters(Character).Length > 1;
        }


        /// <summary>
        /// Replaces 'ی' with 'ي' and 'ﻙ' with 'ک', the reverse direction of neither group ordering
        /// above.
        /// </summary>
        public static string SetFarsi(string word)
        {
            return word.Replace("ی", "ي").Replace("ﻙ", "ک");
        }
        /// <summary>
        /// Both one-argument wrappers pass the same fixed key with hashing on, so their output
        /// decrypts only through this pair or an overload given that key and true.
        /// </summary>
        public static string Encrypt(string clearText)
        {
            return Encrypt(clearText, true, "ENCRYPTION_KEY_PLACEHOLDER");
        }
        public static string Decrypt(string cipherText)
        {
            return Decrypt(cipherText, true, "ENCRYPTION_KEY_PLACEHOLDER");
        }

        /// <summary>
        /// Text is encoded as UTF-8 and encrypted with TripleDES in ECB mode with PKCS7 padding,
        /// then Base64-encoded. Even empty input yields a full padded block, so a non-empty result
        /// is the normal outcome.
        /// </summary>
        public static string Encrypt(string toEncrypt, bool useHashing, string key)
        {
            try
            {
                byte[] keyArray;
                byte[] toEncryptArray = Encoding.UTF8.GetBytes(toEncrypt);

                // MD5 turns any key into 16 bytes, which TripleDES accepts as a two-part key.
                // Without hashing, the raw UTF-8 key must already be a valid TripleDES key size,
                // or setting Key throws.
                if (useHashing)
                {
                    MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
                    keyArray = hashmd5.ComputeHash(Encoding.UTF8.GetBytes(key));
                    hashmd5.Clear();
                }
                else
                    keyArray = Encoding.UTF8.GetBytes(key);

                var tdes = new TripleDESCryptoServiceProvider
                {
                    Key = keyArray,
                    Mode = CipherMode.ECB,
                    Padding = PaddingMode.PKCS7

                };
                var cTransform = tdes.CreateEncryptor();
                byte[] resultArray =
                  cTransform.TransformFinalBlock(toEncryptArray, 0,
                  toEncryptArray.Length);
                tdes.Clear();
                return Convert.ToBase64String(resultArray, 0, resultArray.Length);
            }
            catch
            {
                // Every failure, including a null text, an invalid key or an unusable key, is
                // reported as an empty string rather than an exception.
                return string.Empty;

            }

        }

        /// <summary>
        /// Reverses Encrypt with the same key and hashing setting. A wrong key, a bad padding or
        /// malformed Base64 all end in the empty string from the catch.
        /// </summary>
        public static string Decrypt(string cipherString, bool useHashing, string key)
        {
            try
            {
                // '+' from Base64 turns into a space after URL form decoding, so spaces are
                // changed back before Convert.FromBase64String.
                cipherString = cipherString.Replace(" ", "+");

                byte[] keyArray;
                byte[] toEncryptArray = Convert.FromBase64String(cipherString);

                if (useHashing)
                {
                    MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
                    keyArray = hashmd5.ComputeHash(Encoding.UTF8.GetBytes(key));
                    hashmd5.Clear();
                }
                else
                    keyArray = Encoding.UTF8.GetBytes(key);

                var tdes = new TripleDESCryptoServiceProvider
                {
                    Key = keyArray,
                    Mode = CipherMode.ECB,
                    Padding = PaddingMode.PKCS7
                };

                var cTransform = tdes.CreateDecryptor();
                byte[] resultArray =
                cTransform.TransformFinalBlock(toEncryptArray, 0,
                toEncryptArray.Length);
                tdes.Clear();
                return Encoding.UTF8.GetString(resultArray);
            }
            catch
            {
                return string.Empty;

            }

        }

        /// <summary>
        /// Integer / and % truncate toward zero, so 1000 with a day of 480 gives day 2, remainder
        /// 40, 0 hours and 40 minutes, which is "2 روز 00:40". A zero estehDayTime throws
        /// DivideByZeroException.
        /// </summary>
        public static String ConvertMinutesToDay(int remainCardexValue, int estehDayTime)
        {
            int minRemain = remainCardexValue % estehDayTime;
            int day = remainCardexValue / estehDayTime;
            int hour = minRemain / 60;
            int min = minRemain % 60;

            bool isDownInZero = remainCardexValue < 0;
            String forMatedValue = string.Format("{0} {3} {1:00}:{2:00}", day, hour, min, "روز");
            // For negative input every part is zero or negative; for example -1000 gives -2, 0 and
            // -40. The absolute values are therefore shown after a single leading "- ", as "- 2
            // روز 00:40".
            if (isDownInZero)
                forMatedValue = string.Format("- {0} {3} {1:00}:{2:00}", Math.Abs(day), Math.Abs(hour), Math.Abs(min), "روز");

            return forMatedValue;
        }

        #endregion
    }
}
