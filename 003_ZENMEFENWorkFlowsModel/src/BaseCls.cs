/*
 * Shared conversion helpers that turn raw column values into typed values. The nullable variants
 * map DBNull and empty text to null, and the others map them to 0, false or an empty string. Row
 * classes such as ActionRow and EmployeeRow derive from it to read their columns.
 */
using System;

namespace ZENMEFEN.WorkFlows.Model
{
    public class BaseCls
    {
        public DateTime? CastDateTimeNullable(object argDateTime)
        {
            // The empty check calls ToString, so the argument must not be null. Any other text
            // goes to Convert, which throws on values it cannot parse, such as "abc".
            if (argDateTime is DBNull || argDateTime.ToString() == "")
                return null;
            return Convert.ToDateTime(argDateTime);
        }

        public bool? CastBoolNullable(object argBool)
        {
            if (argBool is DBNull || argBool.ToString() == "")
                return null;
            return Convert.ToBoolean(argBool);
        }

        public bool CastBool(object argBool)
        {
            if (argBool is DBNull || argBool.ToString() == "")
                return false;
            return Convert.ToBoolean(argBool);
        }

        public int CastInt(object arg)
        {
            if (arg is DBNull || arg.ToString() == "")
                return 0;
            return Convert.ToInt32(arg);
        }

        public string CastString(object arg)
        {
            // Any value that is not DBNull, including an empty string, passes through ToString
            // unchanged.
            if (arg is DBNull)
                return string.Empty;
            return arg.ToString();
        }

        public short CastShort(object arg)
        {
            if (arg is DBNull || arg.ToString() == "")
                return 0;
            return Convert.ToInt16(arg);
        }

        public double CastDouble(object arg)
        {
            if (arg is DBNull || arg.ToString() == "")
                return 0;
            return Convert.ToDouble(arg);
        }
    }
}
