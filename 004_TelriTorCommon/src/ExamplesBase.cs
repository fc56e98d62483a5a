/*
 * Exposes one shared Command instance through a static readonly field.
 */
namespace TelriTor.Common
{
    public class ExamplesBase
    {

        public static readonly Command SetQueryAccessMode = new Command();
    }
}
