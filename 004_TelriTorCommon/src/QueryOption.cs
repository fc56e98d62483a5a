/*
 * A named query option whose value may be of any type, held in the QuerySpecs.QueryOptions
 * dictionary.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
namespace TelriTor.Common
{
    public class QueryOption
    {
        public String Name;
        public Object Value;
    }
}
