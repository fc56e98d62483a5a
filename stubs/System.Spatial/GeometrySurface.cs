// Stand-in for System.Spatial (not served): only the type AzureStorageConnection names.
namespace System.Spatial
{
    public abstract class GeometrySurface
    {
    }
}
