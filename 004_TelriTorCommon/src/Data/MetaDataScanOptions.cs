/*
 * Carries the settings and result flags of a metadata scan; GetMultiplier turns the scan mode into
 * an integer factor.
 */
using System.Collections.Generic;

namespace TelriTor.Common.Data
{
    public class MetaDataScanOptions
    {
        public MetaDataScanOptions()
        {
        }
        public int CustomLength = 1000;
        public int MaxGuessRows = 300;
        public bool DetectMixedTypes;
        public bool MixedTypesFound;
        public Dictionary<string, IColumnInfo> MixedTypeColumns;//key is col name i.e. COL1
        public MetaDataScanMode ScanMode;
        public bool TreatStringAsAscii;
        public bool OverwriteExistingLock;
        public bool SetLock;
        public bool IsCsvMode;

        public bool SilentScan;

        public int GetMultiplier()
        {
            return GetMultiplier(ScanMode, 2);
        }

        /// <summary>
        /// Guess2x, Guess3x, Guess4x and Guess10x map to 2, 3, 4 and 10, Strict and
        /// TreatAsUnicodeString map to 1, and any other mode maps to defaultMul. Example: Guess3x
        /// gives 3, and an unlisted mode gives 2 through the instance overload.
        /// </summary>
        public static int GetMultiplier(MetaDataScanMode ScanMode,int defaultMul=2)
        {
            int result = defaultMul;
            switch (ScanMode)
            {
                case MetaDataScanMode.Guess2x:
                    result = 2;
                    break;
                case MetaDataScanMode.Guess3x:
                    result = 3;
                    break;
                case MetaDataScanMode.Guess4x:
                    result = 4;
                    break;
                case MetaDataScanMode.Guess10x:
                    result = 10;
                    break;
            }
            if (ScanMode == MetaDataScanMode.Strict || ScanMode == MetaDataScanMode.TreatAsUnicodeString) return 1;

            return result;
        }
    }
}
