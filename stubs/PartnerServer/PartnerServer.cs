// Stands in for the Bellalin partner server (registration, usage upload, contact), which is not in src and cannot be had: answers local-address requests in-process.
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace StandIn
{
    /// <summary>
    /// The engine's WWW stand-in passes requests for local addresses here and puts the answer into WWW.text.
    /// </summary>
    public static class PartnerServer
    {
        static int s_lastId;

        /// <summary>True for addresses on this machine (http://localhost:… or http://127.0.0.1:…).</summary>
        public static bool Handles(string url)
        {
            return url != null
                && (url.StartsWith("http://localhost:", StringComparison.Ordinal)
                    || url.StartsWith("http://127.0.0.1:", StringComparison.Ordinal));
        }

        /// <summary>
        /// Prints the request on one line; a path ending in "register" is answered with a new id, anything else with "ok".
        /// </summary>
        public static string Handle(string url, IDictionary<string, string> fields)
        {
            string path = new Uri(url).AbsolutePath;

            StringBuilder line = new StringBuilder("partner server: ").Append(path);
            if (fields != null)
            {
                foreach (KeyValuePair<string, string> field in fields)
                {
                    line.Append(' ').Append(field.Key).Append('=').Append(field.Value);
                }
            }
            StandIn.Engine.Print(line.ToString());

            if (path.TrimEnd('/').EndsWith("register", StringComparison.Ordinal))
            {
                return Interlocked.Increment(ref s_lastId).ToString();
            }
            return "ok";
        }
    }
}
