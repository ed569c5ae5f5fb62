// Stand-in for the outside services: reads the stand-in's data files, embedded from Data/.
using System.IO;
using Newtonsoft.Json;

namespace ServiceStandIn
{
    internal static class StandInData
    {
        public static T Load<T>(string name)
        {
            using (var stream = typeof(StandInData).Assembly.GetManifestResourceStream("Data." + name))
            using (var reader = new StreamReader(stream))
            {
                return JsonConvert.DeserializeObject<T>(reader.ReadToEnd());
            }
        }
    }
}
