// Stand-in for Syncfusion.Licensing: the project only imports the namespace. No key is made or
// registered anywhere.
namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
    }
}
