/*
 * A drop-down for choosing a package variable, with an Edit button that opens the variable
 * service's create-variable prompt. A filter preset, or a direct call to LoadVariables, stores the
 * filters, service, container and variable collection in fields and then rebuilds the list. AddNew
 * reuses those stored fields later, when it refreshes the list after creating a variable. The list
 * begins with an optional create-new entry and a browse placeholder, followed by every variable
 * that passes the filters. Picking the create-new entry opens the prompt, and SelectionChanged
 * fires whenever the index differs from the last one recorded.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Design;
using TelriTor.PowerPack.Properties;
using TelriTor.Common;
using TelriTor.Common.UI.Controls.ImageComboBox;
using TelriTor.Common.UI;

namespace TelriTor.PowerPack.Controls
{
    public partial class VariablePicker : UserControl
    {
        public delegate void NewVariableAddedDelegate(object sender, NewVariableEventArgs mgr);
        public event NewVariableAddedDelegate NewVariableAdded;

        public delegate void SelectedIndexChangedDelegate(object sender, EventArgs e);
        public event SelectedIndexChangedDelegate SelectedIndexChanged;

        /// <summary>
        /// Raises the event only when a handler is attached, after AddNew has already reloaded the
        /// list with the new variable selected.
        /// </summary>
        void OnNewVariableAdded(Variable variable)
        {
            if (NewVariableAdded == null) return;

            NewVariableEventArgs args = new NewVariableEventArgs();
            args.Variable = variable;
            NewVariableAdded(this, args);
        }
        void OnSelectedIndexChanged()
        {
            if (SelectedIndexChanged == null) return;

            EventArgs args = new EventArgs();
            SelectedIndexChanged(this, args);
        }

        public int DropDownWidth
        {
            get { return cboVariable.DropDownWidth; }
            // Widths below 400 are raised to 400: setting 250 stores 400, while 520 is kept as
            // given.
            set { cboVariable.DropDownWidth = value < 400 ? 400 : value; }
        }

        private const string CONST_DEFAULT_TEXT = @"<Click to Browse...>";
        /// <summary>
        /// True only while the constructor runs, so the change handler neither forwards events nor
        /// opens the create prompt during setup.
        /// </summary>
        private bool _initialized = false;
        private IDtsVariableService _variableService;
        private bool _enableAddNew;
        /// <summary>
        /// The last selected index the change handler has seen, where -1 means no selection;
        /// SelectionChanged fires when this differs from the current index.
        /// </summary>
        private int _previouslySelectedIndex = -1;
        private bool _includePara;
        private bool _includeSysVar;
        private DtsContainer _dtsContainer;
        private Type _defaultType;
        private Variables _variables;
        private List<string> _datatypesToInclude;
        private bool _initializedValues = false;

        public VariablePicker()
        {
            _initialized = true;
            InitializeComponent();

            cboVariable.ItemHeight = 17;
            cboVariable.DropDownWidth = 400;
            // Rescales the item height for the screen DPI, and the callback writes the scaled
            // height back into the combo box.
            UIHelper.ScaleByDpiIfNeeded(this, cboVariable.ItemHeight, DpiCboHeightApplyAction);

            cboVariable.ImageList = UIHelper.SharedImageList16X16();

            _initialized = false;
        }
        private void DpiCboHeightApplyAction(int newItemHeight)
        {
            cboVariable.ItemHeight = newItemHeight;
        }

        /// <summary>
        /// No system variables, String or Object types only, parameters included, and a new
        /// variable defaults to string.
        /// </summary>
        public void LoadVariablesForStringAndObjTypes(IDtsVariableService variableService, DtsContainer dtsContainer, Variables variables, string selectedVariableId, bool addCreateNew = true)
        {
            bool includeSysVar = false;
            List<string> datatypesToInclude = new List<string>(){ "String" ,"Object"};

            LoadVariables(includeSysVar, datatypesToInclude, variableService, dtsContainer, variables, selectedVariableId, addCreateNew, typeof(string), true);
        }

        public void LoadVariablesForStringAndObjTypes(bool includeSysVar, IDtsVariableService variableService, DtsContainer dtsContainer, Variables variables, string selectedVariableId, bool addCreateNew = true, Type defaultType = null)
        {
            List<string> datatypesToInclude = new List<string>() { "String", "Object" };
            // A null defaultType falls back to string, matching the other String/Object preset.
            LoadVariables(includeSysVar, datatypesToInclude, variableService, dtsContainer, variables, selectedVariableId, addCreateNew, defaultType ?? typeof(string), true);
        }

        public void LoadVariablesForObjTypes(IDtsVariableService variableService, DtsContainer dtsContainer, Variables variables, string selectedVariableId, bool addCreateNew = true)
        {
            bool includeSysVar = false;
            List<string> datatypesToInclude = new List<string>() { "Object" };

            LoadVariables(includeSysVar, datatypesToInclude, variableService, dtsContainer, variables, selectedVariableId, addCreateNew, typeof(object), true);
        }

        public void LoadVariablesForLongAndObjTypes(IDtsVariableService variableService, DtsContainer dtsContainer, Variables variables, string selectedVariableId, bool addCreateNew = true)
        {
            bool includeSysVar = false;
            List<string> datatypesToInclude = new List<string>() { "Object", "Int64" };

            LoadVariables(includeSysVar, datatypesToInclude, variableService, dtsContainer, variables, selectedVariableId, addCreateNew, typeof(long), true);
        }

        public void LoadVariablesForIntAndObjTypes(IDtsVariableService variableService, DtsContainer dtsContainer, Variables variables, string selectedVariableId, bool addCreateNew = true)
        {
            bool includeSysVar = false;
            List<string> datatypesToInclude = new List<string>() { "Object", "Int32" };

            LoadVariables(includeSysVar, datatypesToInclude, variableService, dtsContainer, variables, selectedVariableId, addCreateNew, typeof(int), true);
        }

        public void LoadVariablesForIntAndLongTypes(IDtsVariableService variableService, DtsContainer dtsContainer, Variables variables, string selectedVariableId, bool addCreateNew = true)
        {
            bool includeSysVar = false;
            List<string> datatypesToInclude = new List<string>() { "Int32", "Int64" };

            // Int32 and Int64 variables are both listed, but a variable created from here defaults
            // to int.
            LoadVariables(includeSysVar, datatypesToInclude, variableService, dtsContainer, variables, selectedVariableId, addCreateNew, typeof(int), true);
        }

        public void LoadVariablesForBoolTypes(IDtsVariableService variableService, DtsContainer dtsContainer, Variables variables, string selectedVariableId, bool addCreateNew = true)
        {
            bool includeSysVar = false;
            List<string> datatypesToInclude = new List<string>() { "Boolean" };

            LoadVariables(includeSysVar, datatypesToInclude, variableService, dtsContainer, variables, selectedVariableId, addCreateNew, typeof(bool), true);
        }


        /// <summary>
        /// Loads the variables that match the given filters into the drop down.
        /// </summary>
        /// <param name="dataTypesToInclude">Supported datatypes like object,string,Boolean,Int16,Int32 etc</param>
        public void LoadVariables(bool includeSysVar, List<string> dataTypesToInclude, IDtsVariableService variableService, DtsContainer dtsContainer, Variables variables, string selectedVariableId, bool addCreateNew, Type defaultType, bool includePara = true)
        {
            // Every filter and dependency is kept in a field because AddNew later rebuilds the
            // list through the private overload, which receives only the name to select.
            _includePara = includePara;
            _datatypesToInclude = dataTypesToInclude;
            _defaultType = defaultType;
            _dtsContainer = dtsContainer;
            _includeSysVar = includeSysVar;
            _variables = variables;
            _variableService = variableService;
            _enableAddNew = addCreateNew;

            LoadVariables(selectedVariableId);
        }

        void LoadVariables(string selectedVariableId)
        {
            // With create-new enabled, index 0 is that entry, index 1 the placeholder and
            // variables start at 2; without it, the placeholder is 0 and variables start at 1.
            // HasValidSelection relies on this layout.
            cboVariable.Items.Clear();

            Variables variables = this._variables;

            if (_enableAddNew)
            {
                cboVariable.AddItem(Resources.CreateNEWVariableOption, "");
            }

            cboVariable.AddItem(CONST_DEFAULT_TEXT, "");
            string selectedId = selectedVariableId;
            foreach (Variable var in variables)
            {
                if (!_includeSysVar && var.SystemVariable)
                    continue;

                if (!_includePara && var.QualifiedName.StartsWith("$Package::"))
                    continue;

                // A null or empty type list turns type filtering off; otherwise the DataType name
                // must match exactly, so "Int32" admits Int32 variables but not Int16.
                if (_datatypesToInclude != null && _datatypesToInclude.Count>0 )
                    if( !_datatypesToInclude.Contains(var.DataType.ToString()))
                        continue;

                // The second argument is "sys" for system variables and empty for all others.
                cboVariable.AddItem(var.QualifiedName, var.SystemVariable ?"sys":"");

                if (selectedVariableId != null)
                {
                    //If selectedVariableId is Without "User::" then prepend it

                    if (!selectedVariableId.Contains("::"))
                    {
                        // A bare name such as "Counter" becomes "User::Counter". Names that
                        // already contain "::" or start with "@" are left as they are, so the
                        // rewrite happens at most once.
                        if(!selectedVariableId.StartsWith("@"))
                            selectedVariableId="User::"+selectedVariableId;
                    }



                    // The ID is compared against the caller's unmodified value, and the qualified
                    // name against the normalised one, both case-insensitively. The match is
                    // always the item just added, and when several items match, the last one stays
                    // selected.
                    if (selectedId.Equals(var.ID, StringComparison.InvariantCultureIgnoreCase) || selectedVariableId.Equals(var.QualifiedName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Setting SelectedIndex here goes through the combo's change handler, so a
                        // reload can raise SelectedIndexChanged and SelectionChanged.
                        cboVariable.SelectedIndex = cboVariable.Items.Count - 1;
                        _previouslySelectedIndex = cboVariable.SelectedIndex;
                    }
                }
            }
            _initializedValues = true;
        }


        bool HasValidSelection
        {
            get
            {
                // With create-new enabled, index 0 is rejected by the index test and index 1 by
                // the placeholder text check, so only indexes from 2 upward count as valid.
                if (cboVariable == null || cboVariable.Items.Count == 0) return false;

                if (cboVariable.SelectedItem != null && cboVariable.SelectedItem.ToString() == CONST_DEFAULT_TEXT)
                    return false;

                if (_enableAddNew)
                    return (cboVariable.SelectedIndex > 0);
                else
                    return (cboVariable.SelectedIndex >= 0);
            }
        }

        public string SelectedVariableName
        {
            get
            {
                // Returns the qualified name shown in the list, or an empty string when nothing
                // valid is selected.
                if (!HasValidSelection) return string.Empty;

                if (cboVariable.SelectedItem != null && cboVariable.SelectedItem.ToString() == CONST_DEFAULT_TEXT)
                    return "";

                if (cboVariable.SelectedItem != null)
                    return cboVariable.SelectedItem.ToString();

                return "";
            }
        }

        public bool Initialized { get { return _initializedValues; } }

        public bool IsSelectionValid
        {
            get
            {
                // An index of -1 is rejected here before HasValidSelection is consulted.
                if (cboVariable.SelectedIndex < 0) return false;

                if (!HasValidSelection)
                    return false;


                return true;
            }
        }

        private Variable AddNew()
        {
            // LoadVariables must run before this, since it is the only place that sets the
            // service, container and default type used below.
            AssertHelper.AssertNullArgument(_variableService, "_variableService");


            // The prompt is seeded with the name "User::NewVariable" and the default type chosen
            // by the loading preset.
            Variable var = _variableService.PromptAndCreateVariable(
                this,
                _dtsContainer,
                "User::NewVariable",
                "Default Name",
                _defaultType
                );


            // A null result leaves the list and the event untouched. On success the list is
            // rebuilt with the new variable selected before listeners are told about it.
            if (var != null)
            {
                LoadVariables(var.QualifiedName);
                OnNewVariableAdded(var);//Just For Notification
            }

            return var;
        }
        private void BrowseMoreVariableHandler(Object sender, EventArgs e)
        {
            // Errors from the prompt are shown to the user here instead of escaping the click
            // event.
            try
            {
                Variable var = AddNew();

            }
            catch (Exception exc)
            {                
                TelriTor.Common.UI.UIHelper.ShowException(exc);
            }
        }




        /// <summary>
        /// Raised from the change handler's finally block whenever the index differs from the last
        /// recorded one, including changes made by reloads or by clearing the selection.
        /// </summary>
        public new event EventHandler SelectionChanged;
        private void OnSelectionChanged()
        {
            if (SelectionChanged != null)
                SelectionChanged(this, new EventArgs());
        }


        private void cboVariable_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (!_initialized)
                {
                    OnSelectedIndexChanged();
                }


                // The prompt opens only outside the constructor, with a non-empty list, a selected
                // item other than the placeholder, and an invalid selection. That means the
                // create-new entry at index 0; with create-new off, every other index is valid, so
                // no prompt ever opens.
                if (_initialized == false && cboVariable.Items.Count > 0 && cboVariable.SelectedIndex != -1 && ((cboVariable.SelectedItem != null && cboVariable.SelectedItem.ToString() == CONST_DEFAULT_TEXT) == false))
                {
                    if (HasValidSelection == false)
                    {
                        Variable var = AddNew();
                        if (var == null)
                        {
                            // Cancelling clears the selection so the create-new entry does not
                            // stay selected. This re-enters the handler with index -1, which skips
                            // this branch.
                            cboVariable.SelectedIndex = -1;
                        }

                    }
                }
            }
            catch (Exception xep)
            {
                TelriTor.Common.UI.UIHelper.ShowException(xep);
            }
            finally
            {
                // _previouslySelectedIndex holds the last seen selection, so this compares against
                // the last choice.
                if (_previouslySelectedIndex != cboVariable.SelectedIndex)
                {
                    // Recording the index before raising the event means a re-entrant call from a
                    // reload or a reset compares against the newest value.
                    _previouslySelectedIndex = cboVariable.SelectedIndex;
                    OnSelectionChanged();
                }
            }
        }

    }
}
