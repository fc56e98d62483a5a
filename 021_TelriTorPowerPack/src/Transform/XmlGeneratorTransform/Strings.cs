namespace TelriTor.PowerPack
{
    /// <summary>
    /// The runtime connection's name and description that XmlGeneratorBase shows: the generators'
    /// own (GeneratorTransformConsts).
    /// </summary>
    public static partial class Strings
    {
        public const string RuntimeConnection = Transform.GeneratorTransform.GeneratorTransformConsts.PROP_RUNTIMECONNECTION;
        public const string RuntimeConnection_Desc = Transform.GeneratorTransform.GeneratorTransformConsts.PROP_RUNTIMECONNECTION_DESC;
    }
}
