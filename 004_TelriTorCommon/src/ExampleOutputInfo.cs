namespace TelriTor.Common
{
   /// <summary>
   /// One sample call and its output, shown with an example; all fields are optional text.
   /// </summary>
   public class ExampleOutputInfo
   {
       //Call Example that generated resulted shown below. In example of Database "Calls" will be a SQL insert or update statement.
       public string Call { get; set; }

       //Sample output of call defined above.
       public string SampleOutput { get; set; }

       //Description on returned value
       public string Description { get; set; }
   }
}
