using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace TelriTor.PowerPack.Converters
{
    /// <summary>
    /// Written from its callers (the property-grid converters): the object a converter's context
    /// edits. For a task that is the container (its variables), for a data-flow component its
    /// metadata; the designer's services come from the context.
    /// </summary>
    public static class DTSComponentHelper
    {
        public class ComponentHelper
        {
            public object Component;
            public IServiceProvider ServiceProvider;

            /// <summary>
            /// The object whose property is edited.
            /// </summary>
            public object PropertyDescriptor_GetInstance(PropertyDescriptor property) => Component;
        }

        public class ContainerComponentHelper : ComponentHelper
        {
        }

        public class PipelineComponentHelper : ComponentHelper
        {
        }

        public static ComponentHelper GetComponentHelper(ITypeDescriptorContext context)
        {
            ComponentHelper helper = context.Instance is Microsoft.SqlServer.Dts.Runtime.DtsContainer ? (ComponentHelper)new ContainerComponentHelper() : new PipelineComponentHelper();
            helper.Component = context.Instance;
            helper.ServiceProvider = context;
            return helper;
        }
    }

    /// <summary>
    /// Written from its callers: argument checks of the converters.
    /// </summary>
    static class ValidationHelper
    {
        public static object CheckNotNull(object value, string name) => value ?? throw new ArgumentNullException(name);
    }

    /// <summary>
    /// Written from its callers: the wait cursor while a converter lists values; disposing it
    /// restores the cursor before.
    /// </summary>
    sealed class BWWaitCursor : IDisposable
    {
        readonly Cursor _before = Cursor.Current;

        public BWWaitCursor()
        {
            Cursor.Current = Cursors.WaitCursor;
        }

        public void Dispose()
        {
            Cursor.Current = _before;
        }
    }
}
