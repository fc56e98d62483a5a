using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TelriTor.Common
{
   public class ExampleInfo : IExampleInfo
   {

       /// <summary>
       /// Stores the lists by reference; Parameters and ExampleOutputs may be null, and nothing
       /// here copies or checks them.
       /// </summary>
       public ExampleInfo(string cat, string lbl, string example, string desc, List<FunctionParamInfo> parameters, List<ExampleOutputInfo> exampleOutputs)
       {
           this.ExampleOutputs = exampleOutputs;
           this.Parameters = parameters;
           this.Category = cat;
           this.Label = lbl;
           this.Description = desc;
           this.Example = example;

       }

       /// <summary>
       /// Label-only form: Category, Parameters and ExampleOutputs are all left null.
       /// </summary>
       public ExampleInfo(string lbl, string example, string desc)
           : this(null, lbl, example, desc, null, null)
       {
       }

       /// <summary>
       /// Same as the full constructor with Example passed as null, so the call text must be set
       /// later through the property.
       /// </summary>
       public ExampleInfo(string cat, string lbl, string desc, List<FunctionParamInfo> parameters, List<ExampleOutputInfo> exampleOutputs) : this(cat, lbl, null, desc, parameters, exampleOutputs)
       {

       }

       //Example of SQL query or function call, method name etc.
       public string Example { get; set; }

       //What parameters this function expects (Optional)
       public List<FunctionParamInfo> Parameters { get; set; }

       //What output this function outputs (Optional)
       public List<ExampleOutputInfo> ExampleOutputs { get; set; }

       //Easy to understand descrition / label of this example / sample (Optional but recommended few words)
       public string Label { get; set; }

       //Detail Description of this example (Optional but recommended big text that describe this example)
       public string Description { get; set; }

       //Is this first item to consider as default example?
       public bool Default { get; set; }

       //Group of examples (Optional). For example you can have categories like Scalar Functions, Aggregate Function, Table Function
       public string Category { get; set; }

       //Image to Show in left of example once you select it.
       public string Icon { get; set; }

       /// <summary>
       /// Receives the rows produced by running the example, as object arrays, so it can check
       /// them; may be unset.
       /// </summary>
       public Action<IEnumerable<object[]>> Assert;

       /// <summary>
       /// Command run when the example is picked, separate from UISetter, which fills the UI
       /// element.
       /// </summary>
       public Command ClickCommand;

       //UI setter for example
       //Set the code, query or file path to UI element
       public Action UISetter;
   }
}
