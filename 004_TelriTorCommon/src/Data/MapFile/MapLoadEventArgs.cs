/*
 * Event data for a map-load event, carrying the affected MapInfo in the public Map field.
 */
using System;
using TelriTor.Common.Xml;

namespace TelriTor.Common.Data.MapFile
{
    public class MapLoadEventArgs : EventArgs
    {
        public MapInfo Map;
    }

}
