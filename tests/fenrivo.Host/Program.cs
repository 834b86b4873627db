using System;
using Newtonsoft.Json;

namespace fenrivo.Host
{
    /// <summary>
    /// Copied under an installer's name by the tests. "conf" prints what Conf resolved from that
    /// name, as JSON.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            var conf = Conf.Instance;
            Console.WriteLine(JsonConvert.SerializeObject(conf));
            return 0;
        }
    }
}
