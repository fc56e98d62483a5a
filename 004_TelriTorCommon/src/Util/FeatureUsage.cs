/*
 * Plain data holder for a feature name plus first and last usage times, kept as unparsed strings
 * behind settable properties.
 */
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace TelriTor.Common.Util
{
    public class FeatureUsage
    {
        string fname;


        /// <summary>
        /// Backing fields for the two usage properties; null until set.
        /// </summary>
        string startDate;
        string endDate;        



        public FeatureUsage() { }

        public string FeatureName
        {
            get { return fname; }
            set { fname = value; }
        }
        public string FirstUsageUtc
        {
            get { return startDate; }
            set { startDate = value; }
        }
        public string LastUsageUtc
        {
            get { return endDate; }
            set { endDate = value; }
        }
    }


}
