/*
 * Compresses byte arrays with GZip and provides WebClient subclasses whose HTTP requests
 * decompress GZip and Deflate responses automatically. GetWebRequest turns on decompression, then
 * calls the SetHttpWebRequest hook, which the timeout subclass overrides.
 */
using System;
using System.IO;
using System.Net;

namespace IxreVik.MyMvc;

[Obsolete("建议改用 HttpClient")]
public static class WebClientHelper
{
    public static byte[] ZipData(byte[] origData)
    {
        MemoryStream input = new MemoryStream(origData);
        MemoryStream output = new MemoryStream();
        // The GZip footer is written only when the zip stream is disposed, so ToArray must run
        // after this block.
        using (var zip = new System.IO.Compression.GZipStream(output, System.IO.Compression.CompressionMode.Compress))
        {
            input.CopyTo(zip);
        }
        return output.ToArray();
    }
}
/// <summary>
/// 自动解压 GZip / Deflate 响应的 WebClient 实现
/// </summary>
[Obsolete("建议改用 HttpClient")]
public class WebClientSupportZip : WebClient
{
    protected override WebRequest GetWebRequest(Uri address)
    {
        var request = base.GetWebRequest(address);
        // Non-HTTP requests are returned unchanged and skip the hook.
        if (request is HttpWebRequest httpWebRequest)
        {
            httpWebRequest.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            SetHttpWebRequest(httpWebRequest);
        }
        return request;
    }
    /// <summary>
    /// Runs once per HTTP request, after decompression is set; the default does nothing.
    /// </summary>
    protected virtual void SetHttpWebRequest(HttpWebRequest webRequest)
    {

    }
}
[Obsolete("建议改用 HttpClient")]
public class WebClientSupportZipWithTimeout : WebClientSupportZip
{
    int Timeout { get; set; }
    public WebClientSupportZipWithTimeout(int timeout)
    {
        Timeout = timeout;
    }
    protected override void SetHttpWebRequest(HttpWebRequest webRequest)
    {
        // HttpWebRequest.Timeout is in milliseconds, so the constructor value is read as
        // milliseconds.
        webRequest.Timeout = Timeout;
    }
}
