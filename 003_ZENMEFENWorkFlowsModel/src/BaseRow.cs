/*
 * Base for table-style rows. It carries an IsDell value that starts at 2 and gives a typed shallow
 * copy, so arrays and strings are shared between a copy and its original.
 */
namespace ZENMEFEN.WorkFlows.Model
{
    public class BaseRow : System.ICloneable
    {
        private int _isDell = 2;

        [Conversion(DataTableConversion = true, AllowDbNull = false)]
        public int IsDell
        {
            set { _isDell = value; }
            get { return _isDell; }
        }

        object System.ICloneable.Clone()
        {
            return this.MemberwiseClone();
        }

        public BaseRow Clone()
        {
            return (BaseRow)this.MemberwiseClone();
        }
    }
}
