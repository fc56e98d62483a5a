/*
 * Pairs display text with a value and an optional tag, so anything that renders items through
 * ToString shows Text while code reads Value or Tag.
 */
using System;

namespace  TelriTor.Common
{
    public class ListItem
    {
        public ListItem(string txt, object val)
        {
            this.Text = txt;
            this.Value = val;
        }

        public ListItem(string txt, object val, object tag)
        {
            this.Text = txt;
            this.Value = val;
            this.Tag = tag;
        }

        private string _text;
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        private object _value;
        public object Value
        {
            get { return _value; }
            set { _value = value; }
        }

        /// <summary>
        /// Goes through Convert.ToInt32, so a null Value gives 0 and a non-numeric string throws
        /// FormatException.
        /// </summary>
        public int ValueAsInt { get { return Convert.ToInt32(Value); } }

        private object _tag;
        public object Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        /// <summary>
        /// The name kept in Tag (for an input column item, the column's name).
        /// </summary>
        public string Name { get { return Tag as string; } }

        /// <summary>
        /// Only Text is shown; Value and Tag play no part in the display string.
        /// </summary>
        public override string ToString()
        {
            return this.Text;
        }

    }
}
