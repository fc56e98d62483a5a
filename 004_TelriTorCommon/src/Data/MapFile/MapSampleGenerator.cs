/*
 * Produces a preview or a validation of a data map against a live connection. The constructor
 * loads the map and tightens each dataset's row limit and lookup mode. Validate and GenerateSample
 * each build fresh export arguments and raise their event before doing any work, so subscribers
 * can adjust the arguments first. GenerateSample exports to a temporary file, returns its text and
 * then deletes the file.
 */
using System.Data;

namespace TelriTor.Common.Data.MapFile
{
    public class MapSampleGenerator : MapFileActionBase
    {
        private readonly FileFormat _fileFormat;
        private readonly IDbConnection _liveConnection;
        private readonly MapFileLoader _mapLoader;
        private readonly MapInfo _mapInfo;

        public MapInfo MapInfo => _mapInfo;

        public event FileValidationHandler BeforeValidate;
        public event FilePreviewHandler BeforePreview;
        public MapSampleGenerator(string map, IDbConnection liveconn, FileFormat fileFormat, int limit = 0, bool alwaysUseServerSideLookup = true, bool pipelineMode = false)
        {
            _liveConnection = liveconn;
            _mapLoader = new MapFileLoader();
            _mapInfo = _mapLoader.LoadMap(map, pipelineMode, true);

            _fileFormat = fileFormat;

            foreach (var dataset in _mapInfo.Datasets)
            {
                // Limit can be set sometime for Shape file (reason: geojson its too large)

                //Override Here
                if (limit > 0)
                {
                    // The caller's limit acts as a ceiling, and a dataset limit of 0 is also
                    // replaced: with limit 100, a dataset limit of 500 becomes 100, 0 becomes 100,
                    // and 20 stays 20.
                    if (dataset.Limit > limit||dataset.Limit==0)
                        dataset.Limit = limit;
                }
                // Non-main datasets switch to server-side lookup, except stored procedures, which
                // are capped at 50000 rows instead, overriding any limit set just above.
                if(alwaysUseServerSideLookup&&!dataset.IsMain)
                {
                    if(!dataset.IsStoredProc)
                        dataset.ServerSideLookup = true;
                    else
                        dataset.Limit = 50000;
                }


            }
        }


        private void OnValidation(CsvGenArgs args)
        {
            if (BeforeValidate != null)
                BeforeValidate(this, new FileValidationEventArgs { GenArgs = args });
        }

        private void OnPreview(CsvGenArgs args)
        {
            if (BeforePreview != null)
                BeforePreview(this, new FilePreviewEventArgs { GenArgs = args });
        }

        private CsvGenArgs genArgs()
        {
            // Each call names a new file in the temp directory, such as <guid>.tmpmap.Json, from a
            // fresh GUID and the format's enum name.
            var args = new CsvGenArgs
            {
                DestinationFile = System.IO.Path.Combine(System.IO.Path.GetTempPath(), CommonUtil.NewGuid(false) + ".tmpmap." + _fileFormat.ToString()),
                Format = _fileFormat,
                MapInfo = _mapInfo,
            };

            // For JSON Preview we need double quotes around Value
            if (_fileFormat == FileFormat.Json)
            {
                args.QuotesAroundValue = true;
            }

            return args;

        }

        public bool Validate()
        {
            if (_mapInfo == null) return false;

            CsvGenArgs args = genArgs();

            OnValidation(args);

            _mapInfo.ValidateForErrors();

            if (_mapInfo.HasError)
            {
                return false;
            }

            return true;
        }

        public string GenerateSample()
        {
            using (var args = genArgs())
            {

                OnPreview(args);


                try
                {
                    DataExportHelper.ExportFile(args, _liveConnection, null, args.DestinationFile);

                    // With input support on, the result comes from args.Output rather than from
                    // the written file.
                    if (args.MapInfo != null && args.MapInfo.EnableInputSupport)
                    {
                        return args.Output;
                    }
                    return FileHelper.ReadAllText(args.DestinationFile);
                }
                finally
                {
                    // The finally runs after the file text has been read. It also disposes
                    // args.MapInfo, which is this generator's own _mapInfo.
                    var res = FileHelper.DeleteFileIfExists(args.DestinationFile);//Delete sample file after prieview
                    if (args.MapInfo != null) args.MapInfo.Dispose();  //Release DataReader to prevent lock on file
                }
            }
        }
        public string GenerateSampleFile()
        {
            return "";

        }
    }
}
