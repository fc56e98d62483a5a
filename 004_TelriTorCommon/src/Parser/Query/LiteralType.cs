/*
 * Kinds of literal a query value can be; Unknown is the zero value.
 */
using System;

namespace TelriTor.Common.Parser.Query
{
    public enum LiteralType 
    { 
        Unknown, 
        Numeric, 
        String, 
        Bool 
    }
}
