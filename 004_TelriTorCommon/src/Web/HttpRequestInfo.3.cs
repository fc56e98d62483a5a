using TelriTor.Common.Log;
using TelriTor.Common.Parser;
using TelriTor.Common.Util;
using TelriTor.Common.Ssis;
using TelriTor.Common.Data;
using TelriTor.Common.OAuth;

namespace TelriTor.Common.Web
{
}
