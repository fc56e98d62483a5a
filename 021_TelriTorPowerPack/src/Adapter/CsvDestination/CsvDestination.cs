/*
 * Defines a data-flow destination that writes incoming rows as a CSV file, with the writing logic
 * inherited from CloudStorageCsvFileDestinationBase. It also declares ISupportAppend. Its own code
 * only chooses the base settings and adds a license check ahead of the base preparation.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common;
using TelriTor.PowerPack.Adapter.CsvDestination;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter.CsvDestination
{
    /// <summary>
    /// CurrentVersion 4 and the UI type name are literals here rather than values taken from a
    /// constants class.
    /// </summary>
    [DtsPipelineComponent(DisplayName = "ZS CSV File Destination", Description = "CSV File Destination can be used to write data in CSV format from any source (e.g. SQL Server or Local Flat File).", ComponentType = ComponentType.DestinationAdapter, IconResource = "TelriTor.PowerPack.Resources.Adapter.CsvDestination.ico", UITypeName = "TelriTor.PowerPack.Adapter.CsvDestination.CsvDestinationUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502", CurrentVersion = 4)]
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    public class CsvDestination : CloudStorageCsvFileDestinationBase, ISupportAppend
    {
        /// <summary>
        /// Every setting except the class name comes from the shared FileReaderWriterConsts, not
        /// from a Consts class of its own.
        /// </summary>
        public CsvDestination()
            : base(Consts.CLASSNAME
                , ComponentType.DestinationAdapter
                , FileReaderWriterConsts.SupportErrorOut
                , FileReaderWriterConsts.SupportConnection
                , FileReaderWriterConsts.SupportExternalMetadata
                , FileReaderWriterConsts.IsAsyncTransform
                , FileReaderWriterConsts.ContactInfo
                , FileReaderWriterConsts.HelpUrl
                , FileReaderWriterConsts.IconResource
            )
        {
        }

        public override void PreExecute()
        {
            // Only a single license type is accepted, and the check runs before the base
            // preparation.
            CheckLicenseDts(false, LicenseType.BizProPlus);
            base.PreExecute();
        }
    }
}
