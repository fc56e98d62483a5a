using System;

namespace TelriTor.Common
{
   /// <summary>
   /// Describes one parameter of an example; Order sets the listing sequence, not the call
   /// position.
   /// </summary>
   public class FunctionParamInfo
   {
       //Name of function parameter
       public string Name { get; set; }

       //Type of parament
       public TypeCode Type { get; set; }

       //Description of parameter
       public string Description { get; set; }

       //is Parameter Optional
       public bool Optional { get; set; }

       //Sort order for listing this parameter
       public int Order { get; set; }
   }
}
