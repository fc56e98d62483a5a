/*
 * Defines the exception types the CSV code reports and a factory that builds CSV parsers, readers
 * and writers. Each factory method only forwards its arguments to the matching CsvParser,
 * CsvReader or CsvWriter constructor. Each method is virtual, so a subclass can hand back other
 * implementations.
 */
using System;
using System.Runtime.Serialization;

namespace CsvHelper
{
    /// <summary>
    /// Signals malformed CSV data. It adds no members, so any row and field context travels in the
    /// properties inherited from CsvHelperException.
    /// </summary>
    [global:: System.Serializable]
    public class CsvBadDataException
        : CsvHelperException
    {

        public CsvBadDataException()
        {
        }

        public CsvBadDataException( string message )
            : base( message )
        {
        }

        public CsvBadDataException( string message, Exception innerException )
            : base( message, innerException )
        {
        }

        public CsvBadDataException( SerializationInfo info, StreamingContext context )
            : base( info, context )
        {
        }
    }

    /// <summary>
    /// Overloads without a configuration call the constructors that take none, so this class
    /// chooses no settings itself.
    /// </summary>
    public class CsvFactory
        : ICsvFactory
    {
        public virtual ICsvParser CreateParser(System.IO.TextReader reader, Configuration.CsvConfiguration configuration)
        {
            return new CsvParser(reader, configuration);
            
        }
        
        public virtual ICsvParser CreateParser(System.IO.TextReader reader)
        {
            return new CsvParser(reader);
            
        }
        
        public virtual ICsvReader CreateReader(System.IO.TextReader reader, Configuration.CsvConfiguration configuration)
        {
            return new CsvReader(reader, configuration);
            
        }
        
        public virtual ICsvReader CreateReader(System.IO.TextReader reader)
        {
            return new CsvReader(reader);
            
        }
        
        /// <summary>
        /// Wraps an existing parser instead of a TextReader, so no new parser is created here.
        /// </summary>
        public virtual ICsvReader CreateReader(ICsvParser parser)
        {
            return new CsvReader(parser);
            
        }
        
        public virtual ICsvWriter CreateWriter(System.IO.TextWriter writer, Configuration.CsvConfiguration configuration)
        {
            return new CsvWriter(writer, configuration);
            
        }
        
        public virtual ICsvWriter CreateWriter(System.IO.TextWriter writer)
        {
            return new CsvWriter(writer);
            
        }
        
        public CsvFactory()
        {
        }

        

    }

    /// <summary>
    /// Base of the CSV exceptions. The five context properties are plain settable values that no
    /// constructor fills, so they stay 0 or null until assigned after construction.
    /// </summary>
    [global:: System.Serializable]
    public class CsvHelperException
        : Exception
    {

        public int Row
        {
            get;
            set;
        }

        public Type Type
        {
            get;
            set;
        }

        public int FieldIndex
        {
            get;
            set;
        }

        public string FieldName
        {
            get;
            set;
        }

        public string FieldValue
        {
            get;
            set;
        }

        public CsvHelperException()
        {
        }
        
        public CsvHelperException(string message)
            : base(message)
        {
        }
        
        public CsvHelperException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
        
        /// <summary>
        /// Deserialization constructor. It hands off to Exception's constructor and reads nothing
        /// back into the context properties above.
        /// </summary>
        public CsvHelperException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        
    }

    /// <summary>
    /// Raised for a field that cannot be found. It derives from CsvReaderException, so a handler
    /// for that type also receives it.
    /// </summary>
    [global:: System.Serializable]
    public class CsvMissingFieldException
        : CsvReaderException
    {

        public CsvMissingFieldException()
        {
        }

        public CsvMissingFieldException(string message)
            : base(message)
        {
        }

        public CsvMissingFieldException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public CsvMissingFieldException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

}
