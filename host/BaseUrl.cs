using System;
using System.IO;

namespace evneno.Host
{
    /// <summary>
    /// The platform's pages: the files in Assets/ beside the program, as a phone serves its assets.
    /// </summary>
    public class BaseUrl : IBaseUrl
    {
        private static readonly string folder = Path.Combine(AppContext.BaseDirectory, "Assets");

        public string Get()
        {
            return new Uri(folder + Path.DirectorySeparatorChar).AbsoluteUri;
        }

        public string GetHtml(string filename)
        {
            return File.ReadAllText(Path.Combine(folder, filename));
        }
    }
}
