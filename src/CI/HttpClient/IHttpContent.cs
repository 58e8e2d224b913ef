/*
 * Contract for request body content: its read mode, its headers, its length, its content type and
 * a stream of its bytes.
 */
using System.Collections.Generic;
using System.IO;

namespace CI.HttpClient
{
    public interface IHttpContent
    {
        ContentReadAction ContentReadAction { get; }

        IDictionary<string, string> Headers { get; }

        long GetContentLength();

        string GetContentType();

        Stream ReadAsStream();
    }
}
