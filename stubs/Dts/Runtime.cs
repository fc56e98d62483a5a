// Stand-in for the SSIS assemblies (Microsoft.SqlServer.Dts.*, Microsoft.DataTransformationServices.*),
// which no registry serves. This file: Microsoft.SqlServer.Dts.Runtime, only the members the project
// calls; plain classes that let the project's code run, no SSIS host behind them. Variables,
// the variable dispenser and connection managers really hold and hand on values, so a host (or a
// test) can hand a task its package's variables and connections and read them back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;

namespace Microsoft.SqlServer.Dts.Runtime
{
    /// <summary>
    /// Any object of a package that has a property collection (the properties of the object's
    /// own class, read and written by reflection).
    /// </summary>
    public interface IDTSPropertiesProvider
    {
        DtsProperties Properties { get; }
        void SetExpression(string propertyName, string expression);
    }

    /// <summary>
    /// Base of the package's objects.
    /// </summary>
    public abstract class DtsObject
    {
    }

    /// <summary>
    /// A package part that runs: task host, sequence, loops, package.
    /// </summary>
    public interface Executable
    {
    }

    /// <summary>
    /// A container of a package (task host, sequence, package). The designer sites it, and its
    /// Site hands out the designer services.
    /// </summary>
    public abstract class DtsContainer : DtsObject, IComponent, IDTSPropertiesProvider
    {
        Variables _variables;

        public string Name { get; set; }

        public string ID { get; set; } = Guid.NewGuid().ToString("B").ToUpperInvariant();

        public string Description { get; set; }

        public string CreationName { get; set; }

        public ISite Site { get; set; }

        /// <summary>
        /// The container that holds this one (null for the package).
        /// </summary>
        public DtsContainer Parent { get; set; }

        /// <summary>
        /// The variables declared on this container.
        /// </summary>
        public Variables Variables => _variables ?? (_variables = new Variables(this));

        public DtsProperties Properties => new DtsProperties(this);

        VariableDispenser _variableDispenser;

        /// <summary>
        /// Locks this container's variables for the code that reads and writes them.
        /// </summary>
        public VariableDispenser VariableDispenser => _variableDispenser ?? (_variableDispenser = new VariableDispenser(Variables));

        readonly Dictionary<string, string> _expressions = new Dictionary<string, string>();

        /// <summary>
        /// Keeps the property expression; the engine evaluates it before the container runs.
        /// </summary>
        public void SetExpression(string propertyName, string expression)
        {
            _expressions[propertyName] = expression;
        }

        public event EventHandler Disposed;

        public void Dispose()
        {
            Disposed?.Invoke(this, EventArgs.Empty);
        }

        internal virtual string PackagePathSegment => Name;

        internal string GetPackagePath()
        {
            return (Parent == null ? "" : Parent.GetPackagePath()) + "\\" + PackagePathSegment;
        }
    }

    /// <summary>
    /// The container that hosts one task: InnerObject is the task (or, for a data flow, its
    /// pipeline).
    /// </summary>
    public class TaskHost : DtsContainer, Executable
    {
        public object InnerObject { get; set; }
    }

    /// <summary>
    /// A container of executables (sequence, loops, package, event handler).
    /// </summary>
    public class Sequence : DtsContainer, Executable
    {
        Executables _executables;

        public Executables Executables => _executables ?? (_executables = new Executables(this));
    }

    public class ForLoop : Sequence
    {
    }

    public class ForEachLoop : Sequence
    {
        /// <summary>
        /// The enumerator that gives the loop its items.
        /// </summary>
        public IDTSPropertiesProvider ForEachEnumerator { get; set; }
    }

    /// <summary>
    /// An event handler of a package (itself a sequence of executables).
    /// </summary>
    public class DtsEventHandler : Sequence
    {
        internal override string PackagePathSegment => "Package.EventHandlers[" + Name + "]";
    }

    /// <summary>
    /// A package: its executables, connections and variables.
    /// </summary>
    public class Package : Sequence
    {
        Connections _connections;

        public Connections Connections => _connections ?? (_connections = new Connections());

        /// <summary>
        /// The prefix of a task's full class ID (prefix + class name). The host example names
        /// tasks by their class name alone, so no ID it gives carries it.
        /// </summary>
        public const string FullClassIDPrefix = "DTS.ClassID.";

        /// <summary>
        /// When set, the designer does not connect to validate connection managers.
        /// </summary>
        public bool OfflineMode { get; set; }

        internal override string PackagePathSegment => "Package";
    }

    /// <summary>
    /// The link between two executables of a package.
    /// </summary>
    public class PrecedenceConstraint : DtsObject
    {
        public Executable ConstrainedExecutable { get; set; }
        public Executable PrecedenceExecutable { get; set; }
        public string CreationName { get; set; }
        public string Description { get; set; }
        public string Name { get; set; }
        public string ID { get; set; }
        public DTSPrecedenceEvalOp EvalOp { get; set; }
        public bool EvaluatesTrue { get; set; }
        public bool LogicalAnd { get; set; }
        public DTSExecResult Value { get; set; }
    }

    /// <summary>
    /// A package configuration: where a setting of the package comes from.
    /// </summary>
    public class Configuration : DtsObject
    {
        public string ConfigurationString { get; set; }
        public DTSConfigurationType ConfigurationType { get; set; }
        public string Description { get; set; }
        public string PackagePath { get; set; }
        public string Name { get; set; }
        public string ID { get; set; }
    }

    public enum DTSConfigurationType
    {
        ConfigFile = 1,
        EnvVariable = 2,
        RegEntry = 3,
        ParentVariable = 4,
        SqlServer = 5,
        IConfigFile = 6,
        IEnvVariable = 7,
        IRegEntry = 8,
        IParentVariable = 9,
        ISqlServer = 10
    }

    public enum DTSPrecedenceEvalOp
    {
        Expression = 1,
        Constraint = 2,
        ExpressionAndConstraint = 3,
        ExpressionOrConstraint = 4
    }

    /// <summary>
    /// The executables of a container. Add takes the moniker of what to create, the name of a Task
    /// class; no data-flow engine is part of this stand-in, so its moniker is refused.
    /// </summary>
    public class Executables
    {
        readonly Sequence _owner;
        readonly List<Executable> _items = new List<Executable>();

        internal Executables(Sequence owner)
        {
            _owner = owner;
        }

        public Executable Add(string moniker)
        {
            var host = new TaskHost { Parent = _owner, CreationName = moniker, Name = moniker };
            var type = Type.GetType(moniker, false);
            if (type == null)
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                    if ((type = asm.GetType(moniker, false)) != null) break;
            if (type != null && typeof(Task).IsAssignableFrom(type))
                host.InnerObject = Activator.CreateInstance(type);
            else
                throw new COMException("The executable moniker is not registered: " + moniker);
            _items.Add(host);
            return host;
        }
    }

    /// <summary>
    /// Receives the events of a running package.
    /// </summary>
    public interface IDTSEvents
    {
    }

    /// <summary>
    /// Base of a control-flow task. The engine calls InitializeTask once, then Validate and
    /// Execute; the base implementations do nothing and succeed.
    /// </summary>
    public abstract class Task : DtsObject
    {
        public virtual void InitializeTask(Connections connections, VariableDispenser variableDispenser, IDTSInfoEvents events, IDTSLogging log, EventInfos eventInfos, LogEntryInfos logEntryInfos, ObjectReferenceTracker refTracker)
        {
        }

        public virtual DTSExecResult Validate(Connections connections, VariableDispenser variableDispenser, IDTSComponentEvents componentEvents, IDTSLogging log)
        {
            return DTSExecResult.Success;
        }

        public virtual DTSExecResult Execute(Connections connections, VariableDispenser variableDispenser, IDTSComponentEvents componentEvents, IDTSLogging log, object transaction)
        {
            return DTSExecResult.Success;
        }
    }

    /// <summary>
    /// Marks a class as a control-flow task and names its editor.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DtsTaskAttribute : Attribute
    {
        public string DisplayName { get; set; }
        public string TaskContact { get; set; }
        public string UITypeName { get; set; }
        public string TaskType { get; set; }
        public string IconResource { get; set; }
    }

    /// <summary>
    /// Marks a class as a connection manager; ConnectionType is the creation name a package gives it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DtsConnectionAttribute : Attribute
    {
        public string ConnectionType { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public string ConnectionContact { get; set; }
        public string UITypeName { get; set; }
        public string IconResource { get; set; }
    }

    public enum DTSExecResult
    {
        Success = 0,
        Failure = 1
    }

    public enum DTSExecStatus
    {
        Validating = 1,
        Executing = 2,
        Suspended = 3,
        Completed = 4,
        AbendForced = 5,
        None = 6
    }

    public enum DTSLogEntryFrequency
    {
        PreExecution = 0,
        Occasional = 1,
        Consistent = 2,
        LogAtPackageEndOnly = 3,
        High = 4
    }

    /// <summary>
    /// Events a task fires while it validates and runs; the host implements it.
    /// </summary>
    public interface IDTSComponentEvents
    {
        bool FireError(int errorCode, string subComponent, string description, string helpFile, int helpContext);
        void FireWarning(int warningCode, string subComponent, string description, string helpFile, int helpContext);
        void FireInformation(int informationCode, string subComponent, string description, string helpFile, int helpContext, ref bool fireAgain);
        void FireBreakpointHit(BreakpointTarget breakpointTarget);
    }

    /// <summary>
    /// Events an object fires while it loads its settings or is initialized; the host implements it.
    /// </summary>
    public interface IDTSInfoEvents
    {
        bool FireError(int errorCode, string subComponent, string description, string helpFile, int helpContext);
        void FireWarning(int warningCode, string subComponent, string description, string helpFile, int helpContext);
        void FireInformation(int informationCode, string subComponent, string description, string helpFile, int helpContext, ref bool fireAgain);
    }

    /// <summary>
    /// The package log; the host implements it.
    /// </summary>
    public interface IDTSLogging
    {
        void Log(string eventName, string computerName, string operatorName, string sourceName, string sourceGuid, string executionGuid, string messageText, DateTime startTime, DateTime endTime, int dataCode, ref byte[] dataBytes);
    }

    /// <summary>
    /// The custom events a task declares.
    /// </summary>
    public class EventInfos
    {
    }

    /// <summary>
    /// The custom log entries a task declares, by name.
    /// </summary>
    public class LogEntryInfos
    {
        readonly List<string> _items = new List<string>();

        public void Add(string name, string description, DTSLogEntryFrequency logEntryFrequency)
        {
            _items.Add(name);
        }
    }

    /// <summary>
    /// Tracks objects a task shares with the package (a parameter of InitializeTask).
    /// </summary>
    public class ObjectReferenceTracker
    {
    }

    /// <summary>
    /// Objects that write their settings to the package XML and read them back.
    /// </summary>
    public interface IDTSComponentPersist
    {
        void SaveToXML(XmlDocument doc, IDTSInfoEvents events);
        void LoadFromXML(XmlElement node, IDTSInfoEvents events);
    }

    /// <summary>
    /// A task the engine can suspend and resume.
    /// </summary>
    public interface IDTSSuspend
    {
        bool SuspendRequired { get; set; }
        void SuspendExecution();
        void ResumeExecution();
    }

    /// <summary>
    /// A task that offers breakpoints to the debugger.
    /// </summary>
    public interface IDTSBreakpointSite : IDTSSuspend
    {
        bool DebugMode { get; set; }
        void AcceptBreakpointManager(BreakpointManager breakpointManager);
    }

    /// <summary>
    /// One breakpoint a task offers.
    /// </summary>
    public class BreakpointTarget
    {
        public bool Enabled { get; set; }
    }

    /// <summary>
    /// The breakpoints a task offers, by ID.
    /// </summary>
    public class BreakpointManager
    {
        readonly Dictionary<int, BreakpointTarget> _targets = new Dictionary<int, BreakpointTarget>();

        public bool IsBreakpointTargetEnabled(int breakpointID)
        {
            return _targets.TryGetValue(breakpointID, out var t) && t.Enabled;
        }

        public BreakpointTarget GetBreakpointTarget(int breakpointID)
        {
            return _targets[breakpointID];
        }
    }

    /// <summary>
    /// A package variable. Its type (DataType) is fixed by its first value; a later value of
    /// another type is refused, as the engine does, so callers convert first.
    /// </summary>
    public class Variable : DtsObject, IDTSVariable100
    {
        object _value;

        public Variable(string name, bool readOnly, string nameSpace, object value)
        {
            Name = name;
            ReadOnly = readOnly;
            Namespace = string.IsNullOrEmpty(nameSpace) ? "User" : nameSpace;
            _value = value;
            DataType = value == null ? TypeCode.Object : Type.GetTypeCode(value.GetType());
        }

        public string Name { get; set; }

        public string Namespace { get; set; }

        public string QualifiedName => Namespace + "::" + Name;

        public string ID { get; set; } = "{" + Guid.NewGuid().ToString().ToUpperInvariant() + "}";

        public bool ReadOnly { get; set; }

        public bool SystemVariable => Namespace == "System";

        public bool EvaluateAsExpression { get; set; }

        public TypeCode DataType { get; private set; }

        public object Value
        {
            get { return _value; }
            set
            {
                if (ReadOnly)
                    throw new COMException("The variable \"" + QualifiedName + "\" is read-only.");
                if (value != null && DataType != TypeCode.Object && Type.GetTypeCode(value.GetType()) != DataType)
                    throw new COMException("The type of the value (" + Type.GetTypeCode(value.GetType()) + ") being assigned to variable \"" + QualifiedName + "\" differs from the current variable type (" + DataType + ").");
                _value = value;
            }
        }

        public object GetSensitiveValue()
        {
            return _value;
        }

        internal DtsContainer Owner { get; set; }

        public string GetPackagePath()
        {
            return (Owner == null ? "\\Package" : Owner.GetPackagePath()) + ".Variables[" + QualifiedName + "]";
        }
    }

    /// <summary>
    /// A set of variables, by qualified name ("User::Name", "$Package::Name") or plain name. A set handed out by
    /// the dispenser is locked until Unlock; after that it can no longer be read.
    /// </summary>
    public class Variables : DtsObject, IEnumerable, IDTSVariables100
    {
        readonly List<Variable> _items = new List<Variable>();
        readonly DtsContainer _owner;
        VariableDispenser _lockedBy;
        bool _unlocked;

        public Variables()
        {
        }

        internal Variables(DtsContainer owner)
        {
            _owner = owner;
        }

        public int Count => Items.Count;

        List<Variable> Items
        {
            get
            {
                if (_unlocked)
                    throw new COMException("The variables collection has been unlocked and can no longer be used.");
                return _items;
            }
        }

        public Variable this[object index]
        {
            get
            {
                if (index is int i) return Items[i];
                var v = Find(index as string);
                if (v == null)
                    throw new COMException("The element \"" + index + "\" cannot be found in the variables collection.");
                return v;
            }
        }

        IDTSVariable100 IDTSVariables100.this[object index] => this[index];

        public Variable Add(string name, bool readOnly, string nameSpace, object val)
        {
            var v = new Variable(name, readOnly, nameSpace, val) { Owner = _owner };
            if (Contains(v.QualifiedName))
                throw new COMException("The variable \"" + v.QualifiedName + "\" is already in the collection.");
            Items.Add(v);
            return v;
        }

        internal void Add(Variable v)
        {
            Items.Add(v);
        }

        public bool Contains(object index)
        {
            return Find(index as string) != null;
        }

        // Names are case-sensitive, as the engine's; a name without "::" matches in any namespace.
        internal Variable Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool qualified = name.IndexOf("::", StringComparison.Ordinal) >= 0;
            return Items.FirstOrDefault(x => (qualified ? x.QualifiedName : x.Name) == name);
        }

        internal void LockedBy(VariableDispenser dispenser)
        {
            _lockedBy = dispenser;
        }

        /// <summary>
        /// Releases the locks this set holds.
        /// </summary>
        public void Unlock()
        {
            if (_lockedBy == null) return;
            _lockedBy.Release(_items);
            _lockedBy = null;
            _unlocked = true;
        }

        public VariableEnumerator GetEnumerator() => new VariableEnumerator(Items);

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class VariableEnumerator : IEnumerator
    {
        readonly List<Variable> _items;
        int _pos = -1;

        internal VariableEnumerator(List<Variable> items)
        {
            _items = items;
        }

        public Variable Current => _items[_pos];

        object IEnumerator.Current => Current;

        public bool MoveNext() => ++_pos < _items.Count;

        public void Reset() => _pos = -1;
    }

    /// <summary>
    /// Hands variables of a package to a task under read or write locks. A variable can be
    /// locked for read by several sets at once, or for write by one set; a lock that can't be had
    /// fails.
    /// </summary>
    public class VariableDispenser : IDTSVariableDispenser100
    {
        readonly Variables _all;
        readonly Dictionary<Variable, int> _readLocks = new Dictionary<Variable, int>();
        readonly HashSet<Variable> _writeLocks = new HashSet<Variable>();
        readonly List<string> _pendingRead = new List<string>();
        readonly object _sync = new object();

        public VariableDispenser(Variables variables)
        {
            _all = variables ?? new Variables();
        }

        public bool Contains(string variable)
        {
            return _all.Contains(variable);
        }

        public void LockOneForRead(string variable, ref Variables variables)
        {
            variables = Lock(new[] { variable }, new string[0]);
        }

        public void LockOneForWrite(string variable, ref Variables variables)
        {
            variables = Lock(new string[0], new[] { variable });
        }

        public bool LockForRead(string variable)
        {
            if (!Contains(variable)) return false;
            lock (_sync) _pendingRead.Add(variable);
            return true;
        }

        /// <summary>
        /// Locks the variables named by LockForRead since the last call.
        /// </summary>
        public void GetVariables(ref Variables variables)
        {
            string[] read;
            lock (_sync)
            {
                read = _pendingRead.ToArray();
                _pendingRead.Clear();
            }
            variables = Lock(read, new string[0]);
        }

        Variables Lock(IEnumerable<string> read, IEnumerable<string> write)
        {
            lock (_sync)
            {
                var set = new Variables();
                foreach (var name in write)
                {
                    var v = Get(name);
                    if (_writeLocks.Contains(v) || _readLocks.ContainsKey(v))
                        throw new COMException("The variable \"" + v.QualifiedName + "\" is already locked and cannot be locked for write.");
                    _writeLocks.Add(v);
                    set.Add(v);
                }
                foreach (var name in read)
                {
                    var v = Get(name);
                    if (set.Contains(v.QualifiedName)) continue;
                    if (_writeLocks.Contains(v))
                        throw new COMException("The variable \"" + v.QualifiedName + "\" is locked for write and cannot be locked for read.");
                    _readLocks[v] = _readLocks.TryGetValue(v, out var n) ? n + 1 : 1;
                    set.Add(v);
                }
                set.LockedBy(this);
                return set;
            }
        }

        Variable Get(string name)
        {
            var v = _all.Find(name);
            if (v == null)
                throw new COMException("The variable \"" + name + "\" cannot be found in the variable dispenser.");
            return v;
        }

        internal void Release(IEnumerable<Variable> vars)
        {
            lock (_sync)
                foreach (var v in vars)
                {
                    if (_writeLocks.Remove(v)) continue;
                    if (_readLocks.TryGetValue(v, out var n))
                    {
                        if (n <= 1) _readLocks.Remove(v);
                        else _readLocks[v] = n - 1;
                    }
                }
        }

        bool IDTSVariableDispenser100.Contains(string variable) => Contains(variable);

        void IDTSVariableDispenser100.LockOneForRead(string variable, ref IDTSVariables100 variables)
        {
            Variables v = null;
            LockOneForRead(variable, ref v);
            variables = v;
        }

        void IDTSVariableDispenser100.LockOneForWrite(string variable, ref IDTSVariables100 variables)
        {
            Variables v = null;
            LockOneForWrite(variable, ref v);
            variables = v;
        }

        void IDTSVariableDispenser100.LockForRead(string variable) => LockForRead(variable);

        void IDTSVariableDispenser100.GetVariables(out IDTSVariables100 variables)
        {
            Variables v = null;
            GetVariables(ref v);
            variables = v;
        }
    }

    /// <summary>
    /// A connection manager of a package. AcquireConnection gives what the connection's kind
    /// gives: a managed connection manager (InnerObject) gives its own connection; a FILE or
    /// FLATFILE connection gives its path, that is its connection string (an HTTP one its server URL);
    /// an ADO.NET connection ("ADO.NET:" and the connection class's type name) an open connection.
    /// </summary>
    public class ConnectionManager : DtsObject, IDTSPropertiesProvider, IDTSConnectionManager100
    {
        public ConnectionManager(string creationName)
        {
            CreationName = creationName;
        }

        public string Name { get; set; }

        public string ID { get; set; } = Guid.NewGuid().ToString("B").ToUpperInvariant();

        public string CreationName { get; set; }

        /// <summary>
        /// The designer's site of the connection manager (its container holds the package).
        /// </summary>
        public System.ComponentModel.ISite Site { get; set; }

        /// <summary>
        /// The connection's own object (for a managed connection manager, the ConnectionManagerBase).
        /// </summary>
        public object InnerObject { get; set; }

        public string ConnectionString
        {
            get { return InnerObject is ConnectionManagerBase cm ? cm.ConnectionString : _connectionString; }
            set
            {
                if (InnerObject is ConnectionManagerBase cm) cm.ConnectionString = value;
                else _connectionString = value;
            }
        }

        string _connectionString;

        public DtsProperties Properties => new DtsProperties(this);

        readonly Dictionary<string, string> _expressions = new Dictionary<string, string>();

        public void SetExpression(string propertyName, string expression)
        {
            _expressions[propertyName] = expression;
        }

        public object AcquireConnection(object txn)
        {
            if (InnerObject is ConnectionManagerBase cm) return cm.AcquireConnection(txn);
            if (CreationName != null && CreationName.StartsWith("ADO.NET:", StringComparison.OrdinalIgnoreCase))
            {
                var con = (System.Data.IDbConnection)Activator.CreateInstance(Type.GetType(CreationName.Substring(8), true));
                con.ConnectionString = ConnectionString;
                con.Open();
                return con;
            }
            return ConnectionString;
        }

        public void ReleaseConnection(object connection)
        {
            if (InnerObject is ConnectionManagerBase cm) cm.ReleaseConnection(connection);
        }
    }

    /// <summary>
    /// Base of a managed connection manager class ([DtsConnection]); the package's
    /// ConnectionManager hands on to it.
    /// </summary>
    public abstract class ConnectionManagerBase
    {
        public virtual string ConnectionString { get; set; }

        public virtual object AcquireConnection(object txn)
        {
            return null;
        }

        public virtual void ReleaseConnection(object connection)
        {
        }

        public virtual DTSExecResult Validate(IDTSInfoEvents infoEvents)
        {
            return DTSExecResult.Success;
        }
    }

    /// <summary>
    /// The client of an HTTP connection (what its AcquireConnection gives: the server URL);
    /// downloads through System.Net.
    /// </summary>
    public class HttpClientConnection
    {
        public HttpClientConnection(object innerObject)
        {
            ServerURL = innerObject as string;
        }

        public string ServerURL { get; set; }

        public void DownloadFile(string fileName, bool OverwriteDestination)
        {
            try
            {
                if (!OverwriteDestination && System.IO.File.Exists(fileName))
                    throw new System.IO.IOException("The file \"" + fileName + "\" already exists.");
                using (var client = new System.Net.WebClient()) client.DownloadFile(ServerURL, fileName);
            }
            catch (Exception ex) when (ex is System.Net.WebException || ex is System.IO.IOException)
            {
                throw new DtsRuntimeException(ex.Message, ex);
            }
        }
    }

    /// <summary>
    /// An error of the runtime, with the HRESULT of its cause (ErrorCode).
    /// </summary>
    public class DtsRuntimeException : COMException
    {
        public DtsRuntimeException(string message, Exception innerException) : base(message, innerException)
        {
            HResult = innerException.HResult;
        }
    }

    /// <summary>
    /// The connection managers of a package, by name or ID.
    /// </summary>
    public class Connections : IEnumerable
    {
        readonly List<ConnectionManager> _items = new List<ConnectionManager>();

        public int Count => _items.Count;

        public ConnectionManager this[object index]
        {
            get
            {
                if (index is int i) return _items[i];
                var cm = Find(index as string);
                if (cm == null)
                    throw new COMException("The connection \"" + index + "\" is not found. This error is thrown by Connections collection when the specific connection element is not found.");
                return cm;
            }
        }

        public void Add(ConnectionManager connectionManager)
        {
            _items.Add(connectionManager);
        }

        public bool Contains(object index)
        {
            return index is int i ? i >= 0 && i < _items.Count : Find(index as string) != null;
        }

        ConnectionManager Find(string nameOrId)
        {
            if (string.IsNullOrEmpty(nameOrId)) return null;
            return _items.FirstOrDefault(x => x.ID == nameOrId) ?? _items.FirstOrDefault(x => x.Name == nameOrId);
        }

        public ConnectionEnumerator GetEnumerator() => new ConnectionEnumerator(_items);

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>
    /// Walks the connection managers of a Connections collection.
    /// </summary>
    public class ConnectionEnumerator : IEnumerator
    {
        readonly List<ConnectionManager> _items;
        int _pos = -1;

        internal ConnectionEnumerator(List<ConnectionManager> items)
        {
            _items = items;
        }

        public ConnectionManager Current => _items[_pos];

        object IEnumerator.Current => Current;

        public bool MoveNext() => ++_pos < _items.Count;

        public void Reset() => _pos = -1;
    }

    /// <summary>
    /// One property of an object's property collection: a public property of its class.
    /// </summary>
    public class DtsProperty
    {
        readonly PropertyInfo _prop;

        internal DtsProperty(PropertyInfo prop)
        {
            _prop = prop;
        }

        public string Name => _prop.Name;

        public bool Get => _prop.CanRead;

        public bool Set => _prop.CanWrite;

        public object GetValue(object o)
        {
            return _prop.GetValue(Target(o), null);
        }

        public void SetValue(object o, object value)
        {
            _prop.SetValue(Target(o), value, null);
        }

        // A task host's properties are those of the task it hosts, as in the designer.
        static object Target(object o)
        {
            return o is TaskHost th && th.InnerObject != null ? th.InnerObject : o;
        }
    }

    /// <summary>
    /// The properties of an object, by name.
    /// </summary>
    public class DtsProperties : IEnumerable
    {
        readonly List<DtsProperty> _items;

        internal DtsProperties(object owner)
        {
            var target = owner is TaskHost th && th.InnerObject != null ? th.InnerObject : owner;
            _items = target.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.GetIndexParameters().Length == 0)
                .Select(p => new DtsProperty(p)).ToList();
        }

        public DtsProperty this[object index]
        {
            get
            {
                if (index is int i) return _items[i];
                var p = _items.FirstOrDefault(x => x.Name == (string)index);
                if (p == null)
                    throw new COMException("The property \"" + index + "\" cannot be found in the properties collection.");
                return p;
            }
        }

        public bool Contains(object index)
        {
            return _items.Any(x => x.Name == (string)index);
        }

        public PropertyEnumerator GetEnumerator()
        {
            return new PropertyEnumerator(_items);
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class PropertyEnumerator : IEnumerator
    {
        readonly List<DtsProperty> _items;
        int _pos = -1;

        internal PropertyEnumerator(List<DtsProperty> items)
        {
            _items = items;
        }

        public object Current => _items[_pos];

        public bool MoveNext() => ++_pos < _items.Count;

        public void Reset() => _pos = -1;
    }

    /// <summary>
    /// Hands out the engine's extended (Wrapper) interfaces of the runtime objects.
    /// </summary>
    public static class DtsConvert
    {
        public static IDTSComponentEvents100 GetExtendedInterface(IDTSComponentEvents events)
        {
            return events == null ? null : new ComponentEventsAdapter(events);
        }

        public static IDTSVariableDispenser100 GetExtendedInterface(VariableDispenser dispenser)
        {
            return dispenser;
        }

        public static IDTSConnectionManager100 GetExtendedInterface(ConnectionManager connectionManager)
        {
            return connectionManager;
        }

        public static ConnectionManager GetWrapper(IDTSConnectionManager100 connectionManager)
        {
            return (ConnectionManager)connectionManager;
        }

        class ComponentEventsAdapter : IDTSComponentEvents100
        {
            readonly IDTSComponentEvents _events;

            public ComponentEventsAdapter(IDTSComponentEvents events)
            {
                _events = events;
            }

            public void FireError(int errorCode, string subComponent, string description, string helpFile, int helpContext, out bool cancel)
            {
                cancel = _events.FireError(errorCode, subComponent, description, helpFile, helpContext);
            }

            public void FireWarning(int warningCode, string subComponent, string description, string helpFile, int helpContext)
            {
                _events.FireWarning(warningCode, subComponent, description, helpFile, helpContext);
            }

            public void FireInformation(int informationCode, string subComponent, string description, string helpFile, int helpContext, ref bool fireAgain)
            {
                _events.FireInformation(informationCode, subComponent, description, helpFile, helpContext, ref fireAgain);
            }
        }
    }
}
