/*
 * A column-map editor is loaded from a column map, its parent maps, the connections and the whole
 * map, and it exposes the column map it holds.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using TelriTor.Common.Data.MapFile;

namespace TelriTor.Common.UI.Controls.MappingDesigner
{
    public interface IEditColumnMap
    {
        ColumnMapInfo ColumnMapInfo { get; }

        void LoadInfo(ColumnMapInfo colInfo, ColumnMapInfo parentColInfoWithDataset, List<MapConnection> connections, MapInfo mapInfo, ColumnMapInfo parentColMap, bool isXmlMap, Dictionary<string, string> placeholders = null);
    }
}
