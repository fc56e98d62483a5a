using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common.Data;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;

namespace TelriTor.PowerPack.Common
{
    /// <summary>
    /// Written from its caller (CsvParserTransformUI; in no part): marks the editors of the parser
    /// transforms, which read each document from an upstream column.
    /// </summary>
    public interface IParserTransformUI
    {
    }
}

namespace TelriTor.PowerPack.Adapter.JsonSource
{
    /// <summary>
    /// Written from its caller (CsvParserTransformUI; in no part): the editor of the JSON/CSV/XML
    /// parser components, with the editor's title, short name, icon, description and help link. Its
    /// page, ParserSettingsPage, shows the parser's settings; the page the JSON Source's editor shows
    /// (JsonSourcePropertyPage) holds only its designer half and is not built. The format tells the
    /// editors apart; the component knows its own, so the page needs none.
    /// </summary>
    public class JsonSourceUIBase : ComponentUIBase
    {
        readonly string _title, _shortName, _iconFile, _description, _helpLink;

        public JsonSourceUIBase(FileFormat format, string title, string shortName, string iconFile, string description, string helpLink)
        {
            _title = title;
            _shortName = shortName;
            _iconFile = iconFile;
            _description = description;
            _helpLink = helpLink;
        }

        /// <summary>
        /// The component's class, as the other editors name it: the editor's class without "UI".
        /// </summary>
        string ComponentClassName => GetType().Name.Replace("UI", "");

        public void Initialize(IDTSComponentMetaData100 meta, IServiceProvider serviceProvider)
        {
            InitializeInternal(meta, serviceProvider, null, null, ComponentClassName);
        }

        public Form InitializeDebug(TaskHost host, IDTSComponentMetaData100 meta, IServiceProvider serviceProvider, Connections connections, Variables variables)
        {
            InitializeInternal(meta, serviceProvider, connections, variables, ComponentClassName);
            return InitForm(true);
        }

        public bool Edit(IWin32Window parentWindow, Variables variables, Connections connections)
        {
            return Edit(parentWindow, variables, connections, InitForm);
        }

        public void New(IWin32Window parentWindow)
        {
        }

        public void Delete(IWin32Window parentWindow)
        {
        }

        public void Help(IWin32Window parentWindow)
        {
        }

        Form InitForm(bool testMode)
        {
            return InitForm(() => new List<IDTSPage> { new ParserSettingsPage(this, _shortName + " Settings") },
                _title, _shortName, _iconFile, _description, _helpLink, testMode, DefaultWidth + 200, DefaultHeight + 150);
        }
    }
}
