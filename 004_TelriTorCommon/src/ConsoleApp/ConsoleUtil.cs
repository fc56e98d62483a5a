/*
 * Wraps System.Console for the rest of the program: colored and plain writes, optional copying
 * into a StringBuilder, column-formatted tables, window and buffer sizing, and several ways to
 * read keys, lines and masked passwords. Two static flags change the behaviour of most methods.
 * IsUnderUnitTest makes the size properties return fixed constants, turns Clear into a no-op and
 * makes the guarded read methods throw. StartCache diverts the string-based Write and WriteLine
 * into a locked list of text and color pairs, which StopCache later prints in order. Table output
 * flows from ListInfo through WriteRow, which pads, masks and joins the cells of each row before
 * passing it on for reflow.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

namespace TelriTor.Common.ConsoleApp
{
    public static class ConsoleUtil
    {
        /// <summary>
        /// These are the sizes the size properties report in unit-test mode. SetDefaults also uses
        /// DEFAULT_BUFFER_HEIGHT as its window and buffer width.
        /// </summary>
        public const int DEFAULT_BUFFER_WIDTH = 80;
        public const int DEFAULT_BUFFER_HEIGHT = 100;

        /// <summary>
        /// These are Win32 values: the standard input handle id for GetStdHandle, and the
        /// quick-edit and extended-flags bits of the console input mode.
        /// </summary>
        const int STD_INPUT_HANDLE = -10;
        const int ENABLE_QUICK_EDIT = 0x0040;
        const int ENABLE_EXTENDED_FLAGS = 0x0080;


        [DllImport("kernel32.dll")]
        static extern bool SetConsoleMode(IntPtr hConsoleHandle, int mode);

        [DllImport("kernel32.dll")]
        static extern bool GetConsoleMode(IntPtr hConsoleHandle, out int mode);

        [DllImport("kernel32.dll")]
        static extern IntPtr GetStdHandle(int handle);

        /// <summary>
        /// Turns on mouse quick-edit selection for standard input by OR-ing both bits into the mode
        /// GetConsoleMode reported. Windows only applies the quick-edit bit when the extended-flags
        /// bit is set in the same call.
        /// </summary>
        public static void EnableQuickEditMode()
        {
            IntPtr stdInHandle = GetStdHandle(STD_INPUT_HANDLE);
            int mode;
            bool gotMode = GetConsoleMode(stdInHandle, out mode);

            mode |= ENABLE_QUICK_EDIT | ENABLE_EXTENDED_FLAGS;

            SetConsoleMode(stdInHandle, mode);
        }

        /// <summary>
        /// _isUnderUnitTest is set through IsUnderUnitTest. StartCache creates _cache on first use
        /// and reuses it afterwards, so the list exists whenever caching is enabled.
        /// </summary>
        static bool _isUnderUnitTest;
        static List<Tuple<string, ConsoleColor>> _cache;


        /// <summary>
        /// Every colored write restores _defaultColor afterwards, and SetDefaults applies it as
        /// well.
        /// </summary>
        private static ConsoleColor _defaultColor = ConsoleColor.Gray;
        private static bool _isCacheEnabled = false;


        /// <summary>
        /// All four StringBuilder overloads funnel into _consoleWrite. The bool variants can skip
        /// the console and otherwise print in the current color. The ConsoleColor variants always
        /// print, in the given color.
        /// </summary>
        public static void WriteLine(StringBuilder sb, string msg, bool writeToConsole)
        {
            _consoleWrite(sb, msg, writeToConsole, false, ConsoleColor.Gray, true);
        }

        public static void WriteLine(StringBuilder sb, string msg, ConsoleColor color)
        {
            _consoleWrite(sb, msg, true, true, color, true);
        }

        public static void Write(StringBuilder sb, string msg, bool writeToConsole)
        {
            _consoleWrite(sb, msg, writeToConsole, false, ConsoleColor.Gray, false);
        }

        public static void Write(StringBuilder sb, string msg, ConsoleColor color)
        {
            _consoleWrite(sb, msg, true, true, color, false);
        }

        /// <summary>
        /// The newline is added first so the builder and the console receive identical text. The
        /// builder is appended even when wtConsole is false, and a null builder just skips that
        /// step. For example, msg "ok" with sb null and wtConsole false does nothing at all.
        /// </summary>
        static void _consoleWrite(StringBuilder sb, string msg, bool wtConsole, bool withColor, ConsoleColor color, bool withNewLine)
        {
            if (withNewLine)
            {
                msg += Environment.NewLine;
            }

            if (sb != null)
                sb.Append(msg);

            if (wtConsole)
            {
                if (withColor)
                {
                    Write(msg, color);
                }
                else
                {
                    Write(msg);
                }
            }

        }


        /// <summary>
        /// Zero or negative arguments take defaults: a window of 50 rows by 100 columns and a
        /// buffer of 100 columns by 200 rows.
        /// </summary>
        public static void SetDefaults(int winHeight = 0, int winWidth = 0, int buffHeight = 0, int buffWidth = 0)
        {
            if (winHeight <= 0)
                winHeight = 50;

            if (winWidth <= 0)
                winWidth = DEFAULT_BUFFER_HEIGHT;

            if (buffWidth <= 0)
                buffWidth = DEFAULT_BUFFER_HEIGHT;

            if (buffHeight <= 0)
                buffHeight = 200;


            Console.ResetColor();
            Console.ForegroundColor = ConsoleUtil._defaultColor;

            // LargestWindowWidth is 0 when there is no real console window, and in that case all
            // sizing below is skipped.
            int maxWidth = Console.LargestWindowWidth;
            int maxHeight = Console.LargestWindowHeight;


            try
            {
                // When the screen can hold more than 50 rows or more than 100 columns, height and
                // width are set to those values whatever the caller passed.
                if (maxHeight > 50)
                    winHeight = 50;
                if (maxWidth > DEFAULT_BUFFER_HEIGHT)
                    winWidth = DEFAULT_BUFFER_HEIGHT;

                if (maxWidth > 0)
                {
                    try
                    {
                        // An out-of-range size is retried once with 42 rows, and a second failure
                        // is ignored.
                        Console.SetWindowSize(winWidth, winHeight);
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        try
                        {
                            Console.SetWindowSize(winWidth, 42);
                        }
                        catch (Exception)
                        {}
                    }

                    try
                    {
                        // Any failure here is swallowed. If SetBufferSize throws, the window is
                        // not moved back to the origin.
                        Console.SetBufferSize(buffWidth, buffHeight);
                        Console.SetWindowPosition(0, 0);
                    }
                    catch (Exception)
                    {}  
                }
            }
            catch (Exception ex)
            {
                WriteError(ex);
            }
        }

        /// <summary>
        /// The header and separator rows go to the console in white, then all records in the
        /// current color. The returned builder holds the header text followed by the records, or
        /// only the records when showHdr is false.
        /// </summary>
        public static StringBuilder ListInfo(List<ConsoleColumnInfo> cols, IEnumerable<ConsoleRowInfo> rows, bool showHdr)
        {
            try
            {
                StringBuilder sb = new StringBuilder();

                if (showHdr)
                {
                    WriteRow(cols, sb);
                    WriteRow(cols, sb, '-');
                    ConsoleUtil.Write(sb.ToString(), ConsoleColor.White);
                }

                StringBuilder sbRecords = new StringBuilder();
                foreach (var row in rows)
                {
                    // Records always take the reflow path, and its output lands in sbRecords.
                    WriteRow(cols, row, sbRecords, false, (char)0, true);
                }
                ConsoleUtil.Write(sbRecords.ToString());


                return sb.Append(sbRecords);
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// This is the header helper. A zero separatorChar writes the column names, and any other
        /// char writes a rule made of that char.
        /// </summary>
        static void WriteRow(List<ConsoleColumnInfo> cols, StringBuilder sb, char separatorChar = (char)0)
        {
            WriteRow(cols, null, sb, true, separatorChar, true);
        }

        /// <summary>
        /// Private 
        /// </summary>
        /// <param name="reflow">On false no wrapping done.  All text will be moved into one line</param>
         static void WriteRow(List<ConsoleColumnInfo> cols, ConsoleRowInfo rec, StringBuilder sb, bool headerMode, char separatorChar = (char)0, bool reflow=true)
         {
             // len adds each column's Size plus one separating space. idx selects the matching
             // entry of rec.Values, so a data row needs at least as many values as there are
             // columns.
             int idx = 0;
             int len = 0;

             StringBuilder sbz = sb;
             // With reflow, the row is assembled in a private builder and only the helper's output
             // reaches sb. Without reflow, the text goes straight into sb.
             if (reflow)
             {
                 sbz = new StringBuilder();
             }

             foreach (var col in cols)
             {
                 len += col.Size + 1;

                 var _col = col;

                 string val = "";
                 if (headerMode)
                 {
                     // A rule is Size characters wide, or as wide as the name when Size is zero or
                     // less. For example, name "Id" with Size 0 and '-' gives "--".
                     if (separatorChar == (char)0)
                         val = _col.Name;
                     else
                          if (_col.Size <= 0)
                         val = "".PadRight(_col.Name.Length, separatorChar);
                     else
                         val = "".PadRight(_col.Size, separatorChar);
                 }
                 else
                 {
                     val = (string)rec.Values[idx];
                 }
                 // Masking keeps only the first two characters, so "secret" becomes
                 // "se-*Sensetive*-". A null or empty value becomes an empty string.
                 if (_col != null && _col.Sensetive && !headerMode)
                 {
                     string newVal = CommonUtil.Left(val, 2) + "-*Sensetive*-";
                     if (string.IsNullOrEmpty(val))
                         newVal = "";
                     val = newVal;
                 }

                 if (!headerMode)
                     val = CommonUtil.IfNullOrBlank(val, _col.BlankValue);
                 // Size 0 leaves the text unpadded. Otherwise the text is padded to Size on the
                 // left when RightAlign is set, else on the right, and longer text is not cut.
                 if (_col.Size == 0)
                     sbz.Append(val);
                 else
                     if (_col.RightAlign)
                     sbz.Append(val.PadLeft(_col.Size));
                 else
                     sbz.Append(val.PadRight(_col.Size));

                 // A single space separates the columns, with none after the last one.
                 if (idx < cols.Count - 1)
                 {
                     sbz.Append(" ");
                 }

                 // also increment -  
                 idx++;
             }

             if (reflow)
             {
                 // Subtracting one removes the separator counted for the last column. For example,
                 // sizes 10 and 5 give len 17, then 16, which is the exact width of the padded
                 // row.
                 if (len>0)
                 {
                     len--;
                 }

                 int buffWidth = ConsoleUtil.BufferWidth;

                 // The joined row, its computed width and the current buffer width are passed to
                 // StringHelper.ReflowWordAndAppend together with the caller's builder.
                 StringHelper.ReflowWordAndAppend(sbz.ToString(), sb, len, buffWidth, null, false, true);
             }
             else
             {
                 // A non-reflow row ends with a line break and stays on one line however long it
                 // is.
                 sbz.AppendLine();
             }
         }

         /// <summary>
         /// In unit-test mode these four size properties return constants (width 80, height 100)
         /// and ignore assignments, so callers can run without a console.
         /// </summary>
         public static int WindowWidth
         {
             get { return !_isUnderUnitTest ? Console.WindowWidth : DEFAULT_BUFFER_WIDTH; }
             set
             {
                 if (_isUnderUnitTest) return;
                 Console.WindowWidth = value;
             }
         }

         public static int WindowHeight
         {
             get { return !_isUnderUnitTest ? Console.WindowHeight : DEFAULT_BUFFER_HEIGHT; }
             set
             {
                 if (_isUnderUnitTest) return;
                 Console.WindowHeight = value;
             }
         }

         public static int BufferWidth
         {
             get { return !_isUnderUnitTest ? Console.BufferWidth : DEFAULT_BUFFER_WIDTH; }
             set
             {
                 if (_isUnderUnitTest) return;
                 Console.BufferWidth = value;
             }
         }

         public static int BufferHeight
         {
             get { return !_isUnderUnitTest ? Console.BufferHeight : DEFAULT_BUFFER_HEIGHT; }
             set
             {
                 if (_isUnderUnitTest) return;
                 Console.BufferHeight = value;
             }
         }

         /// <summary>
         /// Formats the exception with CommonUtil.GetError and prints it through the string
         /// overload, in red, or without color under unit test.
         /// </summary>
         public static void WriteError(Exception ex)
         {
             WriteError(CommonUtil.GetError(ex, true, false, false));
         }

         public static void WriteError(string msg)
         {
             if (_isUnderUnitTest)
             {
                 WriteLine(msg);
             }
             else
             {
                 WriteLine(msg, ConsoleColor.Red);
             }
         }

         public static void WriteLineYellow(string msg)
         {
             WriteLine(msg, ConsoleColor.Yellow);
            
         }

         /// <summary>
         /// While caching, the line is queued with its color and nothing is printed. Otherwise it
         /// prints in that color and then resets to _defaultColor, not to the color that was in
         /// effect before.
         /// </summary>
         public static void WriteLine(string msg, ConsoleColor color)
         {
             if (_isCacheEnabled)
             {
                 _cacheAdd(new Tuple<string, ConsoleColor>(msg + Environment.NewLine, color));
                 return;
             }
            
            {
                Console.ForegroundColor = color;
                Console.WriteLine(msg);
                ResetConsoleToDefaultColor();
            }
        }

        static void ResetConsoleToDefaultColor()
        {
            Console.ForegroundColor = _defaultColor;
        }

        public static void Write(string msg, ConsoleColor color)
        {
            if (_isCacheEnabled)
            {
                _cacheAdd(new Tuple<string, ConsoleColor>(msg, color));
                return;
            }

            {
                Console.ForegroundColor = color;
                Console.Write(msg);
                ResetConsoleToDefaultColor();
            }
        }

        /// <summary>
        /// The uncolored methods record the current ForegroundColor when caching, so the replay in
        /// StopCache shows the same color.
        /// </summary>
        public static void WriteLine(string msg)
        {
            if (_isCacheEnabled)
            {
                _cacheAdd(new Tuple<string, ConsoleColor>(msg + Environment.NewLine, Console.ForegroundColor));
                return;
            }

            Console.WriteLine(msg);
        }

        public static void Write(string msg)
        {
            if (_isCacheEnabled)
            {
                _cacheAdd(new Tuple<string, ConsoleColor>(msg, Console.ForegroundColor));
                return;
            }

            Console.Write(msg);
        }

        /// <summary>
        /// These read methods throw under unit test instead of waiting for keyboard input.
        /// </summary>
        public static ConsoleKeyInfo ReadKey()
        {
            if (_isUnderUnitTest)
                throw new InvalidOperationException("Cannot call ReadKey while under unit test");

            return Console.ReadKey();
        }

        public static string ReadLine(string msg, ConsoleColor color)
        {
            if (_isUnderUnitTest)
                throw new InvalidOperationException("Cannot call ReadLine while under unit test");

            // An empty prompt skips the write. Either way, the line is read by the stream-based
            // ReadLine below.
            if (string.IsNullOrEmpty(msg))
                return ReadLine();

            Write(msg, color);
            return ReadLine();
        }

        public static string ReadLine(string msg)
        {
            if (_isUnderUnitTest)
                throw new InvalidOperationException("Cannot call ReadLine while under unit test");

            if (string.IsNullOrEmpty(msg))
                return ReadLine();

            Write(msg);
            return ReadLine();
        }

        /// <summary>
        /// Reads keys without echo and prints maskchar for each accepted key. Backspace drops the
        /// last character and erases one position. Enter ends input and is not stored. This method
        /// does not check the unit-test flag.
        /// </summary>
        public static string ReadPassword(string maskchar = "*")
        {
            StringBuilder pwd = new StringBuilder();

            while (true)
            {
                ConsoleKeyInfo key = Console.ReadKey(true);

                if (key.Key == ConsoleKey.Enter)
                {
                    break;
                }
                else if (key.Key == ConsoleKey.Backspace)
                {
                    if (pwd.Length > 0)
                    {
                        pwd.Remove(pwd.Length - 1, 1);
                        Console.Write("\b \b");
                    }
                }
                else
                {
                    pwd.Append(key.KeyChar);
                    Console.Write(maskchar);
                }
            }
            return pwd.ToString();
        }

        public static string ReadLine()
        {
            if (_isUnderUnitTest)
                throw new Exception("Cannot call ReadLine while under unit test");

            // A single Read of up to 4096 bytes is taken as the whole line, and its last two bytes
            // are treated as CR LF and dropped. For example, typing "abc" yields 5 bytes, which
            // decode to "abc".
            Stream inputStream = Console.OpenStandardInput(4096);
            byte[] bytes = new byte[4096];

            int outputLength = inputStream.Read(bytes, 0, 4096);
            return Encoding.UTF8.GetString(bytes, 0, outputLength - 2);//ignore last 2 chars aka \r\n(returns) from output
        }

        /// <summary>
        /// Reads characters one at a time until the first CR or LF, which is consumed but not
        /// returned.
        /// </summary>
        public static string ReadLine2()
        {
            StringBuilder sb = new StringBuilder();
            while (true)
            {
                Char c = Convert.ToChar(Console.Read());
                if (((c == '\r') || (c == '\n')))
                {
                    break;
                }
                else
                {
                    sb.Append(c);
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Backspaces over length positions, overwrites them with spaces, then backspaces again so
        /// the cursor ends where the erased text began. For example, a length of 3 writes three
        /// '\b', three spaces and three '\b'.
        /// </summary>
        public static void BackErase(int length)
        {
            Console.Write(new string('\b', length));
            Console.Write(new string(' ', length));
            Console.Write(new string('\b', length));
        }

        public static bool IsUnderUnitTest
        {
            get { return _isUnderUnitTest; }
            set { _isUnderUnitTest = value; }
        }

        public static void Clear()
        {
            if (_isUnderUnitTest)
                return;

            Console.Clear();
        }


        /// <summary>
        /// The flag is cleared before the replay, so the Write calls below print to the console
        /// instead of queuing again. Each item goes through Write, because cached lines already
        /// carry their newline.
        /// </summary>
        public static void StopCache()
        {
            _isCacheEnabled = false;

            if (_cache != null)
            {
                lock (_cache)
                {

                    foreach (var itm in _cache)
                    {
                        Write(itm.Item1, itm.Item2);
                    }
                    _cache.Clear();
                }
            }
        }

        /// <summary>
        /// This method is reached only while caching is enabled, and StartCache has created _cache
        /// by then.
        /// </summary>
        public static void _cacheAdd(Tuple<string,ConsoleColor> itm)
        {
            lock (_cache)
            {
                _cache.Add(itm);
            }
        }

        /// <summary>
        /// Anything already queued is printed before caching restarts, so calling StartCache twice
        /// prints the earlier output rather than losing it.
        /// </summary>
        public static void StartCache()
        {
            if (_isCacheEnabled)
                StopCache();

            if (_cache == null)
                _cache = new List<Tuple<string, ConsoleColor>>();

            lock (_cache)
            {
                _isCacheEnabled = true;
            }
        }
    }
}
