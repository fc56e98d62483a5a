/*
 * Contract for tasks that turn a settings string into an IParserSetting.
 */
using System.Threading.Tasks;
using TelriTor.Common.Web;

namespace TelriTor.PowerPack.Task
{
    public interface IParserTask
    {        
        IParserSetting DeserializeParserSetting(string tgtSettings);        
    }    
}
