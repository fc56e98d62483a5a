/*
 * Carries the variable that VariablePicker has just created to handlers of its NewVariableAdded
 * event, filled through the setter after construction.
 */
using System;
using Microsoft.SqlServer.Dts.Runtime;


namespace TelriTor.PowerPack.Controls
{
    public class NewVariableEventArgs : EventArgs
    {
        private Variable _variable;
        public NewVariableEventArgs()
            : base()
        {
        }

        public Variable Variable
        {
            get { return _variable; }
            set { _variable = value; }
        }
    }
}
