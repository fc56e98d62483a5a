/*
 * Type converters for the property grid. VariableEditor offers the sorted qualified names of the
 * variables visible to the component's container, under a leading "INS" entry. Picking that entry
 * opens the designer's new-variable prompt and stores the created variable's name, while
 * conversions during package load skip the prompt. The nested CharsetEditor offers the sorted
 * values returned by CommonUtil.GetEncodings. Both static constructors write to the same
 * VariableAttribute.TheEditor field.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Design;
using TelriTor.Common;
using TelriTor.Common.UI;
using TelriTor.Common.UI.Controls;
using TelriTor.PowerPack.Attributes;

namespace TelriTor.PowerPack.Converters
{
    public class VariableEditor : StringConverter
    {
        /// <summary>
        /// Runs once before the type is first used. CharsetEditor's static constructor writes the
        /// same field, so TheEditor holds whichever array was assigned later.
        /// </summary>
        static VariableEditor()
        {
            VariableAttribute.TheEditor = new Type[]
            {
                typeof (VariableEditor),
            };
        }

        public VariableEditor()
        {
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(GetVariables(context));
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            object result = null;

            var st = new System.Diagnostics.StackTrace();
            // Frame 3 is three calls above this method, so this test depends on the exact call
            // depth between ConvertFromInvariantString and here.
            if (st.GetFrame(3).GetMethod().Name == "ConvertFromInvariantString") //This is happening on Package load !!! Not for UI
            {
                result = base.ConvertFrom(context, culture, value);
                return result;
            }

            // Picking the "INS" entry prompts for a new variable rather than storing the entry text.
            if (value.Equals("INS - Insert New Variable") || value.Equals("Insert New Variable..."))
            {
                // The first label is the one inserted by GetVariables; the second is also accepted.
                var compHelper = (DTSComponentHelper.ContainerComponentHelper)DTSComponentHelper.GetComponentHelper(context);
                // The object whose property is being edited, used below to read or write that
                // property directly.
                object instance = compHelper.PropertyDescriptor_GetInstance(context.PropertyDescriptor);
                IDtsVariableService dtsVariableService = ((DtsContainer)compHelper.Component).Site.GetService(typeof(IDtsVariableService)) as IDtsVariableService;

                var bm = new BWWaitCursor(); //Set WAIT cursor on
                // If a variable is created, its QualifiedName is both written to the property and
                // returned. A null result keeps the property's current value.
                Variable ssisObj = dtsVariableService.PromptAndCreateVariable(null, (DtsContainer)compHelper.Component);
                if (ssisObj != null)
                {
                    result = ssisObj.QualifiedName;
                    context.PropertyDescriptor.SetValue(instance, result);
                }
                else
                {
                    result = context.PropertyDescriptor.GetValue(instance);
                }
                bm.Dispose();  //Restore previous cursor
            }
            else
            {
                result = base.ConvertFrom(context, culture, value);
            }
            return result;
        }

        /// <summary>
        /// If the property has no VariableAttribute, a default one is used, which leaves system
        /// variables out. For example, User::B, User::A and System::X give "INS - Insert New
        /// Variable", "User::A", "User::B".
        /// </summary>
        private ArrayList GetVariables(ITypeDescriptorContext context)
        {
            var vars = new ArrayList();

            var helper = (DTSComponentHelper.ContainerComponentHelper)DTSComponentHelper.GetComponentHelper(context);

            var attrib =
                (VariableAttribute)context.PropertyDescriptor.Attributes[typeof(VariableAttribute)];

            if (attrib == null)
            {
                attrib = new VariableAttribute();
            }

            VariableEnumerator enumerator = ((DtsContainer)helper.Component).Variables.GetEnumerator();
            while (enumerator.MoveNext())
            {
                Variable var = enumerator.Current;
                if (var.SystemVariable == false || attrib.IncludeSystem)
                    vars.Add(var.QualifiedName);
            }

            // Sorting happens before the insert, so the "INS" entry stays at index 0.
            vars.Sort();

            vars.Insert(0, "INS - Insert New Variable");
            return vars;
        }

        /// <summary>
        /// Nested inside VariableEditor, so it is referred to as VariableEditor.CharsetEditor.
        /// </summary>
        public class CharsetEditor : StringConverter
        {
            static CharsetEditor()
            {
                VariableAttribute.TheEditor = new Type[]
                {
                    typeof (CharsetEditor),
                };
            }

            public CharsetEditor()
            {
            }

            public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                return new StandardValuesCollection(GetCharsets(context));
            }

            public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
            {
                return true;
            }

            public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
            {
                return true;
            }

            /// <summary>
            /// Collects the Value of each GetEncodings entry and sorts them. An empty entry is then
            /// placed at index 0, after the sort.
            /// </summary>
            private ArrayList GetCharsets(ITypeDescriptorContext context)
            {
                var vars = new ArrayList();
                foreach (var li in CommonUtil.GetEncodings())
                {
                    vars.Add(li.Value);
                }
                vars.Sort();

                vars.Insert(0, "");
                return vars;
            }
        }
    }
}
