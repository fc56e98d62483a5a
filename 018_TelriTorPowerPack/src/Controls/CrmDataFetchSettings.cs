/*
 * Plain holder pairing a connection name with a CrmDataRequest, plus a public RawData string; no
 * member validates or transforms any value.
 */
using TelriTor.Crm;

namespace TelriTor.PowerPack.Controls
{
    public class CrmDataFetchSettings
    {
        public string RawData;
        private string _ConnectionName;
        private CrmDataRequest _RequestInfo;

        /// <summary>
        /// Leaves every field null until assigned.
        /// </summary>
        public CrmDataFetchSettings()
        {
        }


        public string ConnectionName
        {
            get { return _ConnectionName; }
            set { _ConnectionName = value; }
        }

        public CrmDataRequest RequestInfo
        {
            get { return _RequestInfo; }
            set { _RequestInfo = value; }
        }
    }
}
