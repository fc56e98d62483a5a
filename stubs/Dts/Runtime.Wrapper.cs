// Stand-in for the SSIS assemblies (Microsoft.SqlServer.Dts.*, Microsoft.DataTransformationServices.*),
// which no registry serves. This file: Microsoft.SqlServer.Dts.Runtime.Wrapper, the engine's
// interfaces as the data flow and the expression evaluator see them; only the members the project
// calls. The runtime classes (Variables, VariableDispenser, ConnectionManager) implement them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Microsoft.SqlServer.Dts.Runtime.Wrapper
{
    /// <summary>
    /// Column and value types of the engine (same names and numbers as the engine's).
    /// </summary>
    public enum DataType
    {
        DT_EMPTY = 0,
        DT_NULL = 1,
        DT_I2 = 2,
        DT_I4 = 3,
        DT_R4 = 4,
        DT_R8 = 5,
        DT_CY = 6,
        DT_DATE = 7,
        DT_IDISPATCH = 9,
        DT_BOOL = 11,
        DT_VARIANT = 12,
        DT_IUNKNOWN = 13,
        DT_DECIMAL = 14,
        DT_I1 = 16,
        DT_UI1 = 17,
        DT_UI2 = 18,
        DT_UI4 = 19,
        DT_I8 = 20,
        DT_UI8 = 21,
        DT_FILETIME = 64,
        DT_GUID = 72,
        DT_BYTES = 128,
        DT_STR = 129,
        DT_WSTR = 130,
        DT_NUMERIC = 131,
        DT_DBDATE = 133,
        DT_DBTIME = 134,
        DT_DBTIMESTAMP = 135,
        DT_PROPVARIANT = 138,
        DT_DBTIME2 = 145,
        DT_DBTIMESTAMPOFFSET = 146,
        DT_IMAGE = 301,
        DT_TEXT = 302,
        DT_NTEXT = 303,
        DT_DBTIMESTAMP2 = 304,
        DT_BYREF_I2 = 0x4000 | DT_I2,
        DT_BYREF_I4 = 0x4000 | DT_I4,
        DT_BYREF_R4 = 0x4000 | DT_R4,
        DT_BYREF_R8 = 0x4000 | DT_R8,
        DT_BYREF_CY = 0x4000 | DT_CY,
        DT_BYREF_DATE = 0x4000 | DT_DATE,
        DT_BYREF_BOOL = 0x4000 | DT_BOOL,
        DT_BYREF_DECIMAL = 0x4000 | DT_DECIMAL,
        DT_BYREF_I1 = 0x4000 | DT_I1,
        DT_BYREF_UI1 = 0x4000 | DT_UI1,
        DT_BYREF_UI2 = 0x4000 | DT_UI2,
        DT_BYREF_UI4 = 0x4000 | DT_UI4,
        DT_BYREF_I8 = 0x4000 | DT_I8,
        DT_BYREF_UI8 = 0x4000 | DT_UI8,
        DT_BYREF_FILETIME = 0x4000 | DT_FILETIME,
        DT_BYREF_GUID = 0x4000 | DT_GUID,
        DT_BYREF_NUMERIC = 0x4000 | DT_NUMERIC,
        DT_BYREF_DBDATE = 0x4000 | DT_DBDATE,
        DT_BYREF_DBTIME = 0x4000 | DT_DBTIME,
        DT_BYREF_DBTIMESTAMP = 0x4000 | DT_DBTIMESTAMP,
        DT_BYREF_DBTIME2 = 0x4000 | DT_DBTIME2,
        DT_BYREF_DBTIMESTAMPOFFSET = 0x4000 | DT_DBTIMESTAMPOFFSET,
        DT_BYREF_DBTIMESTAMP2 = 0x4000 | DT_DBTIMESTAMP2
    }

    public interface IDTSVariable100
    {
        object Value { get; set; }
    }

    public interface IDTSVariables100
    {
        IDTSVariable100 this[object index] { get; }
        void Unlock();
    }

    /// <summary>
    /// The variable dispenser as the data flow sees it.
    /// </summary>
    public interface IDTSVariableDispenser100
    {
        bool Contains(string variable);
        void LockOneForRead(string variable, ref IDTSVariables100 variables);
        void LockOneForWrite(string variable, ref IDTSVariables100 variables);
        void LockForRead(string variable);
        void GetVariables(out IDTSVariables100 variables);
    }

    /// <summary>
    /// Events as the data flow and the expression evaluator fire them.
    /// </summary>
    public interface IDTSInfoEvents100
    {
        void FireError(int errorCode, string subComponent, string description, string helpFile, int helpContext, out bool cancel);
        void FireWarning(int warningCode, string subComponent, string description, string helpFile, int helpContext);
        void FireInformation(int informationCode, string subComponent, string description, string helpFile, int helpContext, ref bool fireAgain);
    }

    public interface IDTSComponentEvents100 : IDTSInfoEvents100
    {
    }

    /// <summary>
    /// A connection manager as the data flow sees it.
    /// </summary>
    public interface IDTSConnectionManager100
    {
    }

    /// <summary>
    /// A database connection manager that hands out a connection to read the schema with.
    /// </summary>
    public interface IDTSConnectionManagerDatabaseParameters100
    {
        object GetConnectionForSchema();
    }

    /// <summary>
    /// The expression evaluator as the designer's expression editors use it.
    /// </summary>
    public interface ExpressionEvaluator
    {
        string Expression { get; set; }
        void Evaluate(IDTSVariableDispenser100 variableDispenser, out object result, bool evaluate);
    }

    /// <summary>
    /// The engine's expression evaluator, for the part of the expression language the project's
    /// callers use: literals (numbers, "strings" with \ escapes, TRUE, FALSE, NULL(type)),
    /// variables (@[User::Name], @Name), casts such as (DT_WSTR, 50) or (DT_I4), ( ), ! - * / % + -,
    /// comparisons, &amp;&amp; || and ? :, and the functions LEN, UPPER, LOWER, TRIM, LTRIM, RTRIM,
    /// LEFT, RIGHT, SUBSTRING, REPLACE, FINDSTRING, ISNULL and GETDATE. Errors are fired on Events
    /// and thrown.
    /// </summary>
    public class ExpressionEvaluatorClass : ExpressionEvaluator
    {
        string _text;
        int _pos;
        IDTSVariableDispenser100 _dispenser;

        public string Expression { get; set; }

        public IDTSInfoEvents100 Events { get; set; }

        public void Evaluate(IDTSVariableDispenser100 variableDispenser, out object result, bool evaluate)
        {
            _text = Expression ?? "";
            _pos = 0;
            _dispenser = variableDispenser;
            try
            {
                result = Conditional();
                Skip();
                if (_pos < _text.Length) throw Error("Unexpected \"" + _text.Substring(_pos) + "\"");
            }
            catch (FormatException ex)
            {
                bool cancel;
                Events?.FireError(0, "ExpressionEvaluator", ex.Message, "", 0, out cancel);
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
        }

        public void IsBooleanExpression(IDTSVariableDispenser100 variableDispenser, out bool isBoolean)
        {
            object result;
            Evaluate(variableDispenser, out result, true);
            isBoolean = result is bool;
        }

        FormatException Error(string msg)
        {
            return new FormatException("Error in expression \"" + _text + "\" at position " + (_pos + 1) + ": " + msg + ".");
        }

        void Skip()
        {
            while (_pos < _text.Length && char.IsWhiteSpace(_text[_pos])) _pos++;
        }

        bool Take(string token)
        {
            Skip();
            if (string.CompareOrdinal(_text, _pos, token, 0, token.Length) != 0) return false;
            _pos += token.Length;
            return true;
        }

        void Expect(string token)
        {
            if (!Take(token)) throw Error("\"" + token + "\" expected");
        }

        object Conditional()
        {
            var cond = Or();
            if (!Take("?")) return cond;
            var a = Conditional();
            Expect(":");
            var b = Conditional();
            return ToBool(cond) ? a : b;
        }

        object Or()
        {
            var l = And();
            while (Take("||")) { var r = And(); l = ToBool(l) || ToBool(r); }
            return l;
        }

        object And()
        {
            var l = Equality();
            while (Take("&&")) { var r = Equality(); l = ToBool(l) && ToBool(r); }
            return l;
        }

        object Equality()
        {
            var l = Relational();
            while (true)
            {
                if (Take("==")) l = Compare(l, Relational()) == 0;
                else if (Take("!=")) l = Compare(l, Relational()) != 0;
                else return l;
            }
        }

        object Relational()
        {
            var l = Additive();
            while (true)
            {
                if (Take("<=")) l = Compare(l, Additive()) <= 0;
                else if (Take(">=")) l = Compare(l, Additive()) >= 0;
                else if (Take("<")) l = Compare(l, Additive()) < 0;
                else if (Take(">")) l = Compare(l, Additive()) > 0;
                else return l;
            }
        }

        object Additive()
        {
            var l = Multiplicative();
            while (true)
            {
                if (Take("+"))
                {
                    var r = Multiplicative();
                    l = l is string || r is string ? (object)(Convert.ToString(l, CultureInfo.InvariantCulture) + Convert.ToString(r, CultureInfo.InvariantCulture)) : Arith(l, r, '+');
                }
                else if (Take("-")) l = Arith(l, Multiplicative(), '-');
                else return l;
            }
        }

        object Multiplicative()
        {
            var l = Unary();
            while (true)
            {
                if (Take("*")) l = Arith(l, Unary(), '*');
                else if (Take("/")) l = Arith(l, Unary(), '/');
                else if (Take("%")) l = Arith(l, Unary(), '%');
                else return l;
            }
        }

        object Unary()
        {
            if (Take("!")) return !ToBool(Unary());
            if (Take("-")) return Arith(0, Unary(), '-');
            return Primary();
        }

        object Primary()
        {
            Skip();
            if (_pos >= _text.Length) throw Error("Value expected");
            char c = _text[_pos];
            if (c == '(')
            {
                _pos++;
                Skip();
                if (_text.Length > _pos + 3 && string.CompareOrdinal(_text, _pos, "DT_", 0, 3) == 0)
                    return Cast();
                var v = Conditional();
                Expect(")");
                return v;
            }
            if (c == '"') return StringLiteral();
            if (char.IsDigit(c) || c == '.') return NumberLiteral();
            if (c == '@') return VariableValue();
            if (char.IsLetter(c)) return Function();
            throw Error("Unexpected \"" + c + "\"");
        }

        string Identifier()
        {
            Skip();
            int start = _pos;
            while (_pos < _text.Length && (char.IsLetterOrDigit(_text[_pos]) || _text[_pos] == '_')) _pos++;
            if (start == _pos) throw Error("Name expected");
            return _text.Substring(start, _pos - start);
        }

        object Cast()
        {
            var type = Identifier().ToUpperInvariant();
            while (Take(",")) NumberLiteral();
            Expect(")");
            var v = Unary();
            switch (type)
            {
                case "DT_WSTR": case "DT_STR": case "DT_TEXT": case "DT_NTEXT": return Convert.ToString(v, CultureInfo.InvariantCulture);
                // Every integer cast here gives Int32, or Int64 for the 8-byte types, whatever the
                // width or sign. SSIS keeps the named type, so (DT_UI1) gives an unsigned one-byte
                // value.
                case "DT_I1": case "DT_I2": case "DT_I4": case "DT_UI1": case "DT_UI2": case "DT_UI4": return Convert.ToInt32(v, CultureInfo.InvariantCulture);
                case "DT_I8": case "DT_UI8": return Convert.ToInt64(v, CultureInfo.InvariantCulture);
                case "DT_R4": case "DT_R8": return Convert.ToDouble(v, CultureInfo.InvariantCulture);
                case "DT_DECIMAL": case "DT_NUMERIC": case "DT_CY": return Convert.ToDecimal(v, CultureInfo.InvariantCulture);
                case "DT_BOOL": return ToBool(v);
                case "DT_DATE": case "DT_DBDATE": case "DT_DBTIMESTAMP": case "DT_DBTIMESTAMP2": return Convert.ToDateTime(v, CultureInfo.InvariantCulture);
                case "DT_GUID": return new Guid(Convert.ToString(v, CultureInfo.InvariantCulture));
            }
            throw Error("Unknown type " + type);
        }

        string StringLiteral()
        {
            _pos++;
            var sb = new StringBuilder();
            while (true)
            {
                if (_pos >= _text.Length) throw Error("Unterminated string");
                char c = _text[_pos++];
                if (c == '"') return sb.ToString();
                if (c != '\\') { sb.Append(c); continue; }
                if (_pos >= _text.Length) throw Error("Unterminated string");
                char e = _text[_pos++];
                // Only \n, \t, \r and \0 are translated here, and any other escaped character is
                // kept as itself. SSIS also reads escapes such as \a, \b and \xhhhh.
                sb.Append(e == 'n' ? '\n' : e == 't' ? '\t' : e == 'r' ? '\r' : e == '0' ? '\0' : e);
            }
        }

        object NumberLiteral()
        {
            Skip();
            int start = _pos;
            while (_pos < _text.Length && (char.IsDigit(_text[_pos]) || _text[_pos] == '.')) _pos++;
            var s = _text.Substring(start, _pos - start);
            if (s.Length == 0) throw Error("Number expected");
            // A literal with a decimal point becomes a double here, where SSIS makes it
            // DT_NUMERIC. Exponents and type suffixes are not read.
            if (s.Contains(".")) return double.Parse(s, CultureInfo.InvariantCulture);
            long n = long.Parse(s, CultureInfo.InvariantCulture);
            return n >= int.MinValue && n <= int.MaxValue ? (object)(int)n : n;
        }

        object VariableValue()
        {
            _pos++;
            string name;
            if (Take("["))
            {
                int end = _text.IndexOf(']', _pos);
                if (end < 0) throw Error("\"]\" expected");
                name = _text.Substring(_pos, end - _pos).Trim();
                _pos = end + 1;
            }
            else
            {
                name = Identifier();
                if (Take("::")) name = name + "::" + Identifier();
            }
            if (_dispenser == null || !_dispenser.Contains(name))
                throw Error("The variable \"" + name + "\" was not found in the Variables collection");
            IDTSVariables100 vars = null;
            _dispenser.LockOneForRead(name, ref vars);
            try { return vars[name].Value; }
            finally { vars.Unlock(); }
        }

        object Function()
        {
            var name = Identifier().ToUpperInvariant();
            if (name == "TRUE") return true;
            if (name == "FALSE") return false;
            Expect("(");
            var args = new List<object>();
            if (name == "NULL")
            {
                while (!Take(")")) _pos++;
                return null;
            }
            if (!Take(")"))
            {
                do args.Add(Conditional()); while (Take(","));
                Expect(")");
            }
            string S(int i) => Convert.ToString(args[i], CultureInfo.InvariantCulture);
            int N(int i) => Convert.ToInt32(args[i], CultureInfo.InvariantCulture);
            switch (name + "/" + args.Count)
            {
                case "LEN/1": return S(0).Length;
                case "UPPER/1": return S(0).ToUpperInvariant();
                case "LOWER/1": return S(0).ToLowerInvariant();
                case "TRIM/1": return S(0).Trim(' ');
                case "LTRIM/1": return S(0).TrimStart(' ');
                case "RTRIM/1": return S(0).TrimEnd(' ');
                case "LEFT/2": return S(0).Substring(0, Math.Min(N(1), S(0).Length));
                case "RIGHT/2": return S(0).Substring(Math.Max(0, S(0).Length - N(1)));
                case "SUBSTRING/3":
                    {
                        var s = S(0);
                        int start = Math.Min(Math.Max(N(1) - 1, 0), s.Length);
                        return s.Substring(start, Math.Min(N(2), s.Length - start));
                    }
                case "REPLACE/3": return S(0).Replace(S(1), S(2));
                case "FINDSTRING/3":
                    {
                        int at = -1;
                        for (int k = 0; k < N(2); k++)
                            if ((at = S(0).IndexOf(S(1), at + 1, StringComparison.Ordinal)) < 0) return 0;
                        return at + 1;
                    }
                case "ISNULL/1": return args[0] == null;
                case "GETDATE/0": return DateTime.Now;
            }
            throw Error("The function \"" + name + "\" with " + args.Count + " argument(s) is not recognized");
        }

        bool ToBool(object v)
        {
            if (v is bool b) return b;
            throw Error("A Boolean value is required, got " + (v == null ? "NULL" : v.GetType().Name));
        }

        int Compare(object l, object r)
        {
            // Here NULL compared with NULL counts as equal, and NULL against a value counts as
            // unequal. In SSIS a comparison with a NULL operand gives NULL.
            if (l == null || r == null) return l == null && r == null ? 0 : 1;
            if (l is string || r is string) return string.CompareOrdinal(Convert.ToString(l, CultureInfo.InvariantCulture), Convert.ToString(r, CultureInfo.InvariantCulture));
            if (l is bool lb && r is bool rb) return lb.CompareTo(rb);
            if (l is DateTime ld && r is DateTime rd) return ld.CompareTo(rd);
            return Convert.ToDecimal(l, CultureInfo.InvariantCulture).CompareTo(Convert.ToDecimal(r, CultureInfo.InvariantCulture));
        }

        object Arith(object l, object r, char op)
        {
            if (l == null || r == null) return null;
            if (l is string || r is string || l is bool || r is bool) throw Error("The operator \"" + op + "\" cannot be used with these types");
            if (l is double || r is double || l is float || r is float)
            {
                double a = Convert.ToDouble(l, CultureInfo.InvariantCulture), b = Convert.ToDouble(r, CultureInfo.InvariantCulture);
                return op == '+' ? a + b : op == '-' ? a - b : op == '*' ? a * b : op == '/' ? a / b : a % b;
            }
            if (l is decimal || r is decimal)
            {
                decimal a = Convert.ToDecimal(l, CultureInfo.InvariantCulture), b = Convert.ToDecimal(r, CultureInfo.InvariantCulture);
                return op == '+' ? a + b : op == '-' ? a - b : op == '*' ? a * b : op == '/' ? a / b : a % b;
            }
            long x = Convert.ToInt64(l, CultureInfo.InvariantCulture), y = Convert.ToInt64(r, CultureInfo.InvariantCulture);
            if ((op == '/' || op == '%') && y == 0) throw Error("Divide by zero");
            long z = op == '+' ? x + y : op == '-' ? x - y : op == '*' ? x * y : op == '/' ? x / y : x % y;
            return l is long || r is long || z < int.MinValue || z > int.MaxValue ? (object)z : (int)z;
        }
    }
}
