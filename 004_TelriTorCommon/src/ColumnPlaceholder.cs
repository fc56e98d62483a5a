/*
 * Holds the pieces of one column placeholder as plain settable strings plus a parameter array. No
 * member validates, parses or derives one value from another, so whoever fills it must keep the
 * fields consistent.
 */
using TelriTor.Common.Util;

namespace TelriTor.Common
{
    public class ColumnPlaceholder
    {
        private string _text;
        private string _name;
        private string _nameAndPara;
        private string _arg;
        private string[] _args;


        public ColumnPlaceholder()
        {
        }

        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string NameAndPara
        {
            get { return _nameAndPara; }
            set { _nameAndPara = value; }
        }

        public string Arg
        {
            get { return _arg; }
            set { _arg = value; }
        }

        /// <summary>
        /// Returns and stores the array itself, not a copy.
        /// </summary>
        public string[] Parameters
        {
            get { return _args; }
            set { _args = value; }
        }
    }
}
