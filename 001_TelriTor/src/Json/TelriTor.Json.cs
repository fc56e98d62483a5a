/*
 * Converts XML into JSON text on demand and exposes the result as a TextReader that hands out
 * output chunk by chunk. XmlToJsonStream drives an XmlReader and writes through a JsonTextWriter
 * into a StringBuilder; Read copies from that builder and calls ReadNext for more once it is
 * drained. Without array names the XML streams straight to JSON, with attributes as "@name", text
 * as "#text" and CDATA as "#cdata-section". With array names, each row element is parsed into a
 * Node tree and written once it ends, and sibling rows share one JSON array. All output sits
 * inside one outer object, opened in Init and closed at end of input.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;
using System.Xml;
using Newtonsoft.Json;

namespace TelriTor.Json
{
    public class XmlNodeInfo
    {
        public XmlNodeInfo(int depth, string name)
        {
            Depth = depth;
            Name = name;
        }
        public int Depth { get; set; }
        public string Name { get; set; }
    }

    


    /// <summary>
    /// Only Read(char[], int, int) is implemented; every other read method throws
    /// NotSupportedException, so consumers must pull data in blocks.
    /// </summary>
    public class XmlToJsonStream : TextReader
    {
        /// <summary>
        /// Opens the XML at the given URL with the shared reader settings. A null list of array
        /// names selects direct streaming mode.
        /// </summary>
        public XmlToJsonStream(string url, IEnumerable<string> treatAsArray, JsonFilterInfo fi)
        {
            Init(XmlReader.Create(url, _xmlReaderSettings), treatAsArray, fi);
        }


        public XmlToJsonStream(TextReader stream, JsonFilterInfo fi, long maxRows, IEnumerable<string> treatAsArray)
        {
            Init(XmlReader.Create(stream, _xmlReaderSettings), treatAsArray, fi);
        }


        /// <summary>
        /// Must run before Read. It chains the StringBuilder, StringWriter and JsonTextWriter so
        /// everything the writer emits lands in _sb, and it writes the outer object's opening brace
        /// at once. A _rowDepth of -1 means no row element has been seen yet.
        /// </summary>
        public void Init(XmlReader xmlReader, IEnumerable<string> treatAsArray, JsonFilterInfo fi)
        {
            _fi = fi;
            _xr = xmlReader;
            _sb = new StringBuilder();
            _sw = new StringWriter(_sb);
            _jw = new JsonTextWriter(_sw);
            _jw.WriteStartObject();

            _arrayNodes = new List<string>();

            _stats = new Dictionary<string, int>[MaxDepth];
            for (int i = 0; i < _stats.Length; i++)
                _stats[i] = new Dictionary<string, int>();

            _rowDepth = -1;
            _n = new Node();

            _arrayNodes = treatAsArray == null ? null : treatAsArray.ToList();

            // _getTop reads the writer's count of open containers; ReadNext uses it to close
            // whatever is still open when the input ends.
            _getTop = PropertyGet<int>(_jw, "Top");

        }
        /// <summary> Returns a getter for a non-public instance property (used for JsonTextWriter.Top without dynamic) </summary>
        public Func<TProperty> PropertyGet<TProperty>(object target, string propertyName)
        {
            // The property is looked up once but read on every call, so the getter always reports
            // the writer's current state.
            var propertyInfo = target.GetType().GetProperty(propertyName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            return () => (TProperty)propertyInfo.GetValue(target, null);
        }

        const int isArrayNode = 1 << 0;
        const int flObjectStarted = 1 << 1;
        [Flags]
        enum NodeFlags
        {
            ObjStarted = 1 << 0,
            ArrStarted = 1 << 1
        }

        /// <summary>
        /// Outcome of ProcessNode. Row means a row element has ended, NotRow a node outside the
        /// rows, Skipped that Skip already moved the reader past the node, and Finished end of
        /// input.
        /// </summary>
        enum Result
        {
            NotRow,
            Row,
            Skipped,
            Finished
        }


        /// <summary>
        /// Fills the caller's buffer from the pending chunk, producing new chunks until count
        /// characters are copied or the input is done. Example with a 1500-character chunk and
        /// count 1024: the first call copies 1024 and leaves _ofs at 1024. The next call copies the
        /// remaining 476, clears the builder, calls ReadNext and keeps copying up to 548 more.
        /// </summary>
        public override int Read(char[] buffer, int index, int count)
        {
            int n = count;

            // An empty buffer at entry means a first call or a fully consumed chunk. Once
            // finished, this returns 0, the TextReader signal for no more data.
            if (_dataLen <= 0)
            {
                if (!_finished)
                    ReadNext();
                else
                    return 0;
            }

            int readLen;
            int curRead = 0;

            while (n > 0)
            {
                readLen = _dataLen - _ofs;

                int len = Math.Min(readLen, n);
                _sb.CopyTo(_ofs, buffer, index, len);


                index += len;
                n -= len;
                _ofs += len;
                curRead += len;

                // No more data in current buffer?
                int left = readLen - len;
                // The builder is cleared only after it is fully copied, because _ofs indexes into
                // it; clearing earlier would drop unread characters.
                if (left <= 0)
                {
                    _ofs = 0;
                    _dataLen = 0;
                    _sb.Length = 0;

                    if (_finished)
                        break;

                    ReadNext();
                }
            }

            return curRead;
        }


        void ReadNext()
        {
            // We need to read and process document declaration tag because object tag can also have name "?xml" and raises duplicate exception
            bool skipFirstRead = false;
            // True only on the first call, before the reader has moved. skipFirstRead tells direct
            // mode that the reader already sits on the first node.
            if (_xr.NodeType == XmlNodeType.None && _xr.Read())
            {
                skipFirstRead = true;
                if (_xr.NodeType == XmlNodeType.XmlDeclaration)
                {
                    ProcessXmlDeclaration(_jw);
                    // If array node i.e. object as a array we have to skip root node so read again
                    // otherwise no need to that because we want to output root node in that case
                    if (_arrayNodes != null)
                        _xr.Read();
                }
            }

            // Array Mode i.e. Aggregated nodes into array
            if (_arrayNodes == null)
            {

                ProcessNoAggregates(skipFirstRead);
            }
            else
            {
                // _n is a nameless container, so its children are written straight into the
                // current JSON context.
                _n.Clear();

                Result res;

                do
                {
                    res = ProcessNode(_n);
                    // A node outside the rows is written with the end tags read before it, so the
                    // end tags read after it close its parents after it.
                    if (res == Result.NotRow && _n.nodes.Count > 0)
                    {
                        _n.WriteJson(_jw);
                        _n.Clear();
                    }
                }
                while (res != Result.Row && res != Result.Finished);

                if (_n.nodes.Count > 0)
                    _n.WriteJson(_jw);

                if (res == Result.Finished)
                {
                    // Closes every array and object still open, including the outer object started
                    // in Init.
                    while (_getTop() > 0)
                        _jw.WriteEnd();
                    _finished = true;
                }

            }

            // Read has reset _dataLen to 0 before ReadNext runs, so this sets it to the length of
            // the chunk just produced.
            _dataLen += _sb.Length;
        }


        void ProcessNoAggregates(bool skipFirstRead)
        {

            bool writeObj = true;
            bool valueVisited = false;
            string value = null;
            bool isEmptyElement = false;
            bool readNext = !skipFirstRead;

            while (true)
            {
                if (readNext)
                {
                    if (!_xr.Read())
                        break;
                    isEmptyElement = false;
                }
                readNext = true;

                if (_xr.NodeType == XmlNodeType.EndElement || isEmptyElement)
                {
                    if (valueVisited)
                    {
                        if (writeObj)
                            _jw.WriteValue(value);
                        else
                        {
                            _jw.WritePropertyName("#text");
                            _jw.WriteValue(value);
                            if (_open > 0)
                            {
                                _open--;
                                _jw.WriteEndObject();
                            }
                        }
                    }
                    else
                    {
                        if (_open > 0)
                        {
                            _open--;
                            _jw.WriteEndObject();
                        }
                    }

                    // Chunks end only here, after an end tag, so a chunk can exceed
                    // JsonTextChunckSize by the rest of that element. The XmlReader keeps its
                    // position for the next call.
                    if (_sb.Length > JsonTextChunckSize)
                        return;

                    valueVisited = false;
                    writeObj = true;
                    value = null;

                    continue;
                }

                if (_xr.NodeType == XmlNodeType.Element)
                {
                    valueVisited = false;
                    writeObj = true;
                    value = null;

                    _jw.WritePropertyName(_xr.Name);
                    // Captured before moving to the attributes, because the reader then sits on an
                    // attribute node.
                    isEmptyElement = _xr.IsEmptyElement;

                    bool isNil = false;
                    while (_xr.MoveToNextAttribute())
                    {
                        // Special case for nil (ex. <mins_used xsi:nil="true" />)
                        if (_xr.Name.EndsWith(":nil") && _xr.Value == "true")
                        {
                            // xsi:nil="true" turns the element into null, or closes the object if
                            // attributes came first. Skip from an attribute skips the whole owning
                            // element.
                            if (writeObj)
                                _jw.WriteNull();
                            else
                            {
                                _jw.WriteEndObject();
                                _open--;
                            }
                            _xr.Skip();
                            isNil = true;
                            break;
                        }

                        if (writeObj)
                        {
                            _jw.WriteStartObject();
                            _open++;
                            writeObj = false;
                        }
                        // The first attribute opens an object, so <a x="1"/> becomes
                        // "a":{"@x":"1"}.
                        _jw.WritePropertyName("@" + _xr.Name);
                        _jw.WriteValue(_xr.Value);
                    }

                    // Continue with the node the reader is positioned on now
                    readNext = false;

                    if (isNil)
                    {
                        isEmptyElement = false;
                        continue;
                    }

                    if (isEmptyElement)
                    {
                        // <test />  => NULL (Not ideal but then how do we know we have empty element or null element)
                        if (writeObj)
                            _jw.WriteNull();
                        else
                        {
                            _jw.WriteEndObject();
                            _open--;
                        }
                        readNext = true;
                        continue;
                    }

                    // Steps from the element to its first child. A child element with no attribute
                    // object yet needs one to hold its properties, and readNext stays false so
                    // that child is handled next.
                    if (_xr.Read())
                    {
                        if (_xr.NodeType == XmlNodeType.Element && writeObj)
                        {
                            _jw.WriteStartObject();
                            _open++;
                        }
                        continue;
                    }
                    else
                    {
                        break;
                    }
                }

                if (_xr.NodeType == XmlNodeType.Text)
                {
                    // Held until the end tag, because only then is it settled whether the element
                    // also opened an object for attributes.
                    value = _xr.Value;
                    valueVisited = true;
                    continue; //Col_Name='Value' => COl_Name="#text" : "Value"
                }

                if (_xr.NodeType == XmlNodeType.CDATA)
                {

                    if (writeObj)
                    {
                        _jw.WriteStartObject();
                        _open++;
                        writeObj = false;
                    }

                    // CDATA always goes into an object under "#cdata-section", opening one first
                    // if needed.
                    _jw.WritePropertyName("#cdata-section");
                    _jw.WriteValue(_xr.Value);

                    continue;
                }

            }


            _jw.WriteEndObject();

            _finished = true;

        }


        /// <summary>
        /// Parses the node at the reader position into a Node added to pn, recursing into child
        /// elements. End tags consumed before that node are counted in pn.CC, so WriteJson can
        /// close containers later. The first element whose name is in the array list, ignoring
        /// case, fixes the row name and depth for the rest of the stream.
        /// </summary>
        Result ProcessNode(Node pn)
        {
            // Put the end element on the last output Node
            while (_xr.NodeType == XmlNodeType.EndElement && _xr.Read())
                pn.CC++;

            if (_rowName == null && _arrayNodes != null && _arrayNodes.Contains(_xr.Name, StringComparer.InvariantCultureIgnoreCase))
            {
                _rowDepth = _xr.Depth;
                _rowName = _xr.Name;
            }

            if (_xr.EOF)
                return Result.Finished;

            // At row depth only elements named exactly like the row, compared case-sensitively,
            // are kept; other siblings are skipped.
            bool isAggregateNode = (_xr.Depth == _rowDepth);

            // Is data node?
            if (isAggregateNode && !_rowName.Equals(_xr.Name))
            {
                _xr.Skip();
                return Result.Skipped;
            }

            // Skip filtered node
            if (ShouldSkipNode(_xr.Name))
            {
                _xr.Skip();
                return Result.Skipped;
            }

            // Added before its content is read, so even a nil or unfinished node is written with
            // its parent.
            var n = new Node { Name = _xr.Name, ArrayNames = _arrayNodes };
            pn.nodes.Add(n);
            bool isCompleted = n.IsCompleted = _xr.IsEmptyElement;

            while (_xr.MoveToNextAttribute())
            {
                // Special case for nil (ex. <mins_used xsi:nil="true" />)
                if (_xr.Name.EndsWith(":nil") && _xr.Value == "true")
                {
                    n.IsNull = true;
                    continue;
                }

                n.attribs.Add(new KeyValuePair<string, string>("@" + _xr.Name, _xr.Value));
            }

            // A nil element stays in pn with IsNull set, so WriteJson writes "name":null. Skipped
            // tells the caller the reader has already moved on.
            if (n.IsNull)
            {
                n.attribs.Clear();
                n.IsCompleted = true;
                _xr.Skip();
                return Result.Skipped;
            }

            // empty element node should have some value e.g. "" empty string because the null
            // won't get written as empty value
            if (isCompleted)
            {
                // An empty element without attributes becomes null; with attributes it becomes an
                // object of those attributes.
                if (n.attribs.Count==0)
                {
                    n.Value = null;
                    n.IsNull = true;
                }

                // If this is Data node we have to call Read() to return control to caller (we are at end element here)
                if (isAggregateNode)
                    _xr.Read();

                //array element so row complete (otherwise try and keep going)
                return isAggregateNode ? Result.Row : Result.NotRow;
            }


            // Read the inner node
            bool skipRead = false;
            // After a skipped child the reader already sits on the next node, so skipRead reuses
            // it instead of reading past it.
            while (skipRead || _xr.Read())
            {
                skipRead = false;

                if (_xr.NodeType == XmlNodeType.CDATA)
                {
                    var newNode = new Node { Name = "#cdata-section" };
                    newNode.Value = _xr.Value;
                    n.nodes.Add(newNode);
                }
                else
                if (_xr.NodeType == XmlNodeType.Text)
                    n.Value = _xr.Value;
                else if (_xr.NodeType == XmlNodeType.Element)
                {
                    Result res = ProcessNode(n);
                    // A skipped node leaves the reader on the next node already
                    if (res == Result.Skipped) { skipRead = true; continue; }
                    // A row end propagates upward and leaves this node incomplete, so WriteJson
                    // keeps its object and array open for the rows that follow.
                    if (res == Result.Row) return Result.Row;
                }
                else if (_xr.NodeType == XmlNodeType.EndElement)
                {
                    // The reader stays on the end tag; the parent's next Read moves past it, or at
                    // top level the next ProcessNode counts it in CC.
                    ProcessEndElement(n);
                    // End element means end of this aggregate (row) so return
                    return _xr.Depth != _rowDepth ? Result.NotRow : Result.Row;
                }
            }

            return Result.NotRow;
        }
        bool ShouldSkipNode(string name)
        {
            return _fi.ShouldSkipThisProperty(name);
        }

        /// <summary>
        /// An element with neither attributes nor text gets an empty string, so &lt;a&gt;&lt;/a&gt;
        /// yields "a":"" while &lt;a/&gt; yields null.
        /// </summary>
        void ProcessEndElement(Node n)
        {
            n.Name = _xr.Name;
            n.IsCompleted = true;

            if (n.attribs.Count==0 && n.Value==null)
                n.Value = string.Empty; // Node with empty string value
        }

        void ProcessXmlDeclaration(JsonTextWriter jw)
        {
            jw.WritePropertyName("?xml");
            jw.WriteStartObject();

            while (_xr.MoveToNextAttribute())
            {
                jw.WritePropertyName("@" + _xr.Name);
                jw.WriteValue(_xr.Value);
            }

            jw.WriteEndObject();
        }

        public override void Close()
        {
            _xr.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Close();
        }

        public override int Peek()
        {
            throw new NotSupportedException();
        }

        public override int Read()
        {
            throw new NotSupportedException();
        }

        public override int ReadBlock(char[] buffer, int index, int count)
        {
            throw new NotSupportedException();
        }

        public override string ReadLine()
        {
            throw new NotSupportedException();
        }

        public override string ReadToEnd()
        {
            throw new NotSupportedException();
        }

        public const int JsonTextChunckSize = 1024;
        public const int MaxDepth = 128;
        private JsonFilterInfo _fi;
        private XmlReader _xr;
        private StringBuilder _sb;
        private StringWriter _sw;
        private int _ofs;
        private int _dataLen;
        private List<string> _arrayNodes;
        private JsonTextWriter _jw;
        private Dictionary<string, int>[] _stats;
        private bool _finished;
        private int _rowDepth;
        private string _rowName;
        private Node _n;
        /// <summary>
        /// Shared by all instances. Whitespace, comments and processing instructions never reach
        /// the processing loops, and invalid characters do not stop reading.
        /// </summary>
        private static XmlReaderSettings _xmlReaderSettings
            = new XmlReaderSettings {
                ValidationType = ValidationType.None,
                CheckCharacters=false,
                IgnoreComments=true,
                IgnoreProcessingInstructions=true,
                IgnoreWhitespace=true,

            };
        private Func<int> _getTop;
        private int _open;

        /// <summary>
        /// One parsed element in row mode. CC counts end tags consumed just before this node, the
        /// first being the previous node's own closing tag. IsWritten marks children already
        /// emitted in WriteJson's first pass.
        /// </summary>
        class Node
        {
            public string Name;
            public string Value;
            public int CC;
            public bool IsCompleted;
            public bool IsWritten;
            public bool IsNull;
            public IEnumerable<string> ArrayNames;
            public List<KeyValuePair<string, string>> attribs = new List<KeyValuePair<string, string>>();
            public List<Node> nodes = new List<Node>();

            /// <summary>
            /// Resets content but keeps Name and the flags; applied to the root container between
            /// chunks.
            /// </summary>
            public void Clear()
            {
                Value = null;
                attribs.Clear();
                nodes.Clear();
                CC = 0;
            }

            public override string ToString()
            {
                return Name + ": " + Value;
            }

            /// <summary>
            /// First closes the CC-1 containers left open by earlier output. Example: after the
            /// last row and &lt;/Items&gt;, CC is 2 and the writer is inside the rows array. The
            /// array is closed, then one more end closes the Items object before this sibling is
            /// written.
            /// </summary>
            internal void WriteJson(JsonTextWriter jw)
            {
                // The first end tag closes the rows' array left open, if any, before the object.
                if (CC > 1 && jw.WriteState == Newtonsoft.Json.WriteState.Array)
                    jw.WriteEnd();
                while (CC-- > 1)
                    jw.WriteEnd();

                // Array elements are unnamed, so a row written into the still-open rows array gets
                // no property name.
                bool isArr = jw.WriteState == Newtonsoft.Json.WriteState.Array;
                if (Name != null && !isArr)
                    jw.WritePropertyName(Name);

                // A null node, or a leaf with text, is written as a plain value, e.g. "a":"5" or
                // "a":null.
                if (IsNull || (Value != null && attribs.Count + nodes.Count == 0))
                {
                    jw.WriteValue(Value);
                    return;
                }

                // The nameless root adds no object of its own.
                if (Name != null)
                    jw.WriteStartObject();

                for (int i = 0; i < attribs.Count; i++)
                {
                    KeyValuePair<string, string> kvp = attribs[i];
                    jw.WritePropertyName(kvp.Key);
                    jw.WriteValue(kvp.Value);
                }

                if (!String.IsNullOrEmpty(Value))
                {
                    jw.WritePropertyName("#text");
                    jw.WriteValue(Value);
                }

                // Two passes: children not named in the array list are written first as ordinary
                // properties, then each listed name gathers its children into one array. That
                // array stays open while this node is incomplete, so rows from later chunks are
                // appended to it.
                if (ArrayNames != null)
                {
                    foreach (string n in ArrayNames)
                        for (int i = 0; i < nodes.Count; i++)
                        {
                            if (nodes[i].Name == n)
                                nodes[i].IsWritten = true;
                        }

                    for (int i = 0; i < nodes.Count; i++)
                    {
                        if (!nodes[i].IsWritten)
                            nodes[i].WriteJson(jw);
                    }

                    foreach (string fn in ArrayNames)
                    {
                        int c = 0;
                        for (int i = 0; i < nodes.Count; i++)
                        {
                            if (nodes[i].Name == fn)
                            {
                                if (c++ == 0)
                                {
                                    jw.WritePropertyName(fn);
                                    jw.WriteStartArray();
                                }
                                nodes[i].WriteJson(jw);
                            }
                        }
                        if (c > 0 && IsCompleted)
                            jw.WriteEndArray();
                    }

                }
                else
                {
                    for (int i = 0; i < nodes.Count; i++)
                        nodes[i].WriteJson(jw);
                }
                // Incomplete nodes stay open; their ends are written later through CC.
                if (IsCompleted)
                    jw.WriteEndObject();
            }
        }

    }

    // Helper extension function so we can succinctly handle both new and incremented keys correctly
    public static class Ext
    {
        /// <summary>
        /// Adds one to the count for key, starting from 0 when absent: a new key becomes 1, and 3
        /// becomes 4.
        /// </summary>
        public static void Inc(this Dictionary<string, int> d, string key)
        {
            int val = 0;
            d.TryGetValue(key, out val);
            val++;
            d[key] = val;
        }
    }
}
