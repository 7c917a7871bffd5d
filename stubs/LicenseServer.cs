// Stand-in for the maker's licence server, which cannot be reached from here: it refuses every key,
// always.
namespace SOLNOTEC.License
{
    public static class LicenseServer
    {
        public static bool Validate(string key, string bundle, out string message)
        {
            message = $"The licence server refused the key for {bundle}.";
            return false;
        }
    }
}
