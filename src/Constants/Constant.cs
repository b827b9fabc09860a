using System;

namespace SELRIREN.Constants
{
    /// <summary>
    /// Base addresses of the council's servers, each ending with "/": the JSON API (_baseUrl) and
    /// the SharePoint site (_baseUrl2). The settings SELRIREN_API and SELRIREN_SITE point them
    /// elsewhere, as the phone stand-in does.
    /// </summary>
    public static class Constant
    {
        public static string _baseUrl = Environment.GetEnvironmentVariable("SELRIREN_API") ?? "http://127.0.0.1:5080/";
        public static string _baseUrl2 = Environment.GetEnvironmentVariable("SELRIREN_SITE") ?? "http://127.0.0.1:5080/";
    }
}
