/*
 * Wraps one BSON document as a row of named columns for the NoSql query layer. Construction stores
 * the document, applies the query spec, configures the JSON writer from the inherited output mode
 * and indent, and then either emits a single raw-document column or flattens the document into
 * columns. Flattening walks elements recursively and joins nested names with a dot. Arrays and
 * sub-documents become JSON text, and scalars become .NET values. When the spec names columns,
 * only those names are kept, and element failures can be logged and skipped under the spec's error
 * handling options.
 */
using MongoDB.Bson;
using MongoDB.Bson.IO;
using MongoTestSupport;
using System;
using System.Collections.Generic;
using TelriTor.Common;
using TelriTor.Common.NoSql;
using TelriTor.Common.Util;

namespace TelriTor.MongoDB
{
    public class MongoDBTableEntity : NoSQLEntityBase, INoSQLEntity
    {
        BsonDocument _bsonDoc = null;
        /// <summary>
        /// Starts in Strict mode; ApplyJsonWriterSettings may switch it to JavaScript mode, and
        /// every JSON conversion in this class uses it.
        /// </summary>
        JsonWriterSettings jsonWriterSettings = new JsonWriterSettings() { OutputMode = JsonOutputMode.Strict };
        /// <summary>
        /// bsonDoc must be a BsonDocument, otherwise the cast throws InvalidCastException.
        /// </summary>
        public MongoDBTableEntity(object bsonDoc, QuerySpecs specs)
        {
            this.Init((BsonDocument)bsonDoc, specs);
        }


        public static string ArrayValueSeperator = "|";
        /// <summary>
        /// Joins parent and child names when flattening, so {a:{b:1}} yields a column named a.b.
        /// </summary>
        public static string ElementScopeSeperator = ".";

        /// <summary>
        /// Serializes the whole document with the current writer settings, so indent and output
        /// mode affect the text.
        /// </summary>
        public override string ToString()
        {
            var valStr = ToJSON(_bsonDoc);

            if (valStr == null) return string.Empty;

            return valStr.ToString();
        }
        void Init(BsonDocument documents, QuerySpecs specs)
        {
            _bsonDoc = documents;

            _props = new List<INoSQLColumn>();

            SetQuerySpecs(specs);

            // Must run before the raw-document delegate below, which renders the document with
            // these writer settings.
            ApplyJsonWriterSettings();

            // When the base class opts for a raw-document column, the delegate supplies one column
            // named "$" plus RAW_DOC_COL_NAME holding the whole document's JSON, and no per-field
            // columns are built; otherwise the fields are flattened into _props and registered
            // with SetProperties.
            if (!CreateRawDocColumn(specs, delegate { return new MongoNoSqlColumn("$" + RAW_DOC_COL_NAME, BsonType.Document, _bsonDoc.ToRawJsonText(jsonWriterSettings)?.DecodeBson()); }))
            {

                Seriarize(_bsonDoc, _props, "", specs.ColumnOptions);
                SetProperties(_props);
            }
        }

        /// <summary>
        /// Columns and RawDocuments use Strict mode, while ColumnsWithCleanJson and
        /// RawDocumentsShellMode use JavaScript mode. Any other mode keeps the Strict value set by
        /// the field initializer.
        /// </summary>
        private void ApplyJsonWriterSettings()
        {
            jsonWriterSettings.Indent = _indent;

            if (_outputMode == JsonColumnOutputMode.Columns || _outputMode == JsonColumnOutputMode.RawDocuments)
                jsonWriterSettings.OutputMode = JsonOutputMode.Strict;    // Support all documents (Array/Document even if its invalid json)
            else if (_outputMode == JsonColumnOutputMode.ColumnsWithCleanJson || _outputMode == JsonColumnOutputMode.RawDocumentsShellMode) //Force Valid Json
                jsonWriterSettings.OutputMode = JsonOutputMode.JavaScript;  // Only Support Valid Document (not arrays)
        }

        /// <summary>
        /// Walks one document level; prefix carries the dotted path of enclosing documents and is
        /// empty at the top. A failing element is skipped only when error handling and
        /// ignore-failure are both enabled. The warning is logged only at LogLevel Low or above,
        /// and a failure while logging is swallowed. Otherwise the exception is rethrown and the
        /// whole entity fails.
        /// </summary>
        void Seriarize(BsonDocument item, List<INoSQLColumn> props, string prefix, NoSqlColumnOptions colOptions)
        {
            // Iterate the elements of the JSON document
            foreach (var element in item.Elements)
            {
                var elemName = element.Name;
                var value = element.Value;
                try
                {
                    SeriarizeInternal(value, elemName, props, prefix, item, colOptions);
                }
                catch (Exception ex)
                {
                    if (_specs != null && _specs.ErrorHandlingOptions != null && _specs.ErrorHandlingOptions.EnableErrorHandling)
                    {
                        if (_specs.ErrorHandlingOptions.EnableIgnoreFailure)
                        {
                            if (_specs.Logger != null) if (_specs.Logger.LogLevel >= LogDetailLevel.Low) try { _specs.Logger.FireWarning("Failed to serialize property '" + element.Name + "' Sample JSON: " + element.ToString() + ". Error message: " + ex.Message); }
                                    catch { }

                            continue;
                        }
                    }
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Arrays become one JSON-text column and are not expanded. Sub-documents are always
        /// recursed into. With a column lookup they also produce a column of their own, so a lookup
        /// of a and a.b on {a:{b:1}} gives a as JSON text and a.b as 1. Without a lookup, only leaf
        /// values and arrays become columns.
        /// </summary>
        void SeriarizeInternal(BsonValue element, String elemName, List<INoSQLColumn> props, string prefix, BsonDocument item, NoSqlColumnOptions colOptions)
        {
            if (element.BsonType == BsonType.Array)
            {
                SeriarizeValue(element, elemName, props, prefix, item, colOptions);
            }
            else if (element.BsonType == BsonType.Document)
            {
                if (_colLookup != null && _colLookup.Count > 0)
                {
                    SeriarizeValue(element, elemName, props, prefix, item, colOptions);
                }
                Seriarize(element.AsBsonDocument, props, prefix + elemName + ElementScopeSeperator, colOptions);//Go again for nested JSON object

            }
            else
            {
                SeriarizeValue(element, elemName, props, prefix, item, colOptions);
            }
        }


        /// <summary>
        /// With a non-empty lookup, only columns whose full dotted name is a key are added;
        /// otherwise every value reaching here is added.
        /// </summary>
        void SeriarizeValue(BsonValue value, string elemName, List<INoSQLColumn> props, string prefix, BsonDocument item, NoSqlColumnOptions colOptions)
        {
            string colName = prefix + elemName;

            if (_colLookup != null && _colLookup.Count > 0)
            {
                if (!_colLookup.ContainsKey(colName))
                    return;

                var valueObj = GetValue(value, item);
                props.Add(new MongoNoSqlColumn(prefix + elemName, value.BsonType, valueObj, options: colOptions));
            }
            else
            {
                object val = GetValue(value, item);
                props.Add(new MongoNoSqlColumn(prefix + elemName, value.BsonType, val, options: colOptions));
            }
        }

        private string ToJSON(BsonValue value)
        {
            return value.ToJson(jsonWriterSettings);
        }

        /// <summary>
        /// Arrays and documents are rendered as JSON text with jsonWriterSettings. Other BSON types
        /// go through BsonTypeMapper, so for example an Int32 becomes an int.
        /// </summary>
        object GetValue(BsonValue value, BsonDocument item)
        {
            object val = null;

            if (value.BsonType == BsonType.Array)
            {
                val = ToJSON(value);
            }
            else if (value.BsonType == BsonType.Document)
            {
                val = ToJSON(value);
            }
            else
            {
                val = BsonTypeMapper.MapToDotNetValue(value);
            }
            return val;
        }

        /// <summary>
        /// Explicit interface implementation that forwards reads and writes to the base class
        /// indexer.
        /// </summary>
        INoSQLColumn INoSQLEntity.this[string columnName]
        {
            get
            {
                return base[columnName];
            }
            set
            {
                base[columnName] = value;
            }
        }
    }
}
