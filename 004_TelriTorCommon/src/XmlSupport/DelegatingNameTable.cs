/*
 * Wraps a private System.Xml.NameTable behind the abstract XmlNameTable type, passing each Add and
 * Get call straight through to it.
 */
using System.Xml;
namespace XmlSupport
{
    internal class DelegatingNameTable : XmlNameTable{private System.Xml.NameTable innerTable=new System.Xml.NameTable();public DelegatingNameTable(){}
    public override string Add(string array){return innerTable.Add(array);}
    public override string Add(char[] array, int offset, int length){return innerTable.Add(array, offset, length);}
    /// <summary>
    /// Unlike Add, Get never inserts a string; it returns null for strings the inner table has not
    /// yet seen.
    /// </summary>
    public override string Get(string array){return innerTable.Get(array);}
    public override string Get(char[] array, int offset, int length){return innerTable.Get(array, offset, length);}
}
}
