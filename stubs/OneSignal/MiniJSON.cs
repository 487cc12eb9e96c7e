// Stands in for the MiniJSON that OneSignal's Unity SDK bundles; System.Text.Json does the work.
using System.Text.Json;

namespace OneSignalPush.MiniJSON
{
    public static class Json
    {
        public static string Serialize(object obj)
        {
            return JsonSerializer.Serialize(obj);
        }
    }
}
