using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using Microsoft.SqlServer.Dts.Runtime;

namespace TaskEditing
{
    /// <summary>
    /// Task host helpers of the task editors.
    /// </summary>
    internal static class TaskHostFactory
    {
        /// <summary>
        /// The icon at the given path: a file, else a resource of this assembly with that name.
        /// The project's icons are not in the sources, so a missing one gives a blank 16x16 icon.
        /// </summary>
        internal static Icon GetIcon(string icon)
        {
            if (!string.IsNullOrEmpty(icon))
            {
                if (File.Exists(icon))
                    return new Icon(icon);
                using (Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream(icon))
                {
                    if (s != null)
                        return new Icon(s);
                }
            }
            using (var bmp = new Bitmap(16, 16))
                return Icon.FromHandle(bmp.GetHicon());
        }

        /// <summary>
        /// The task host of the data flow whose component is edited: the one the designer's
        /// services hand out, else the one given.
        /// </summary>
        internal static TaskHost ResolveTaskHost(TaskHost taskHost, IServiceProvider serviceProvider)
        {
            return serviceProvider.GetService(typeof(TaskHost)) as TaskHost ?? taskHost;
        }
    }
}
