/*
 * Two completion choices: read all of the response content, or stream it.
 */
namespace CI.HttpClient
{
    public enum HttpCompletionOption
    {
        AllResponseContent,
        StreamResponseContent
    }
}
