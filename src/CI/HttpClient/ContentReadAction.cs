/*
 * Names the two read modes, Multipart and Single, that IHttpContent reports through its
 * ContentReadAction property.
 */
namespace CI.HttpClient
{
    public enum ContentReadAction
    {
        Multipart,
        Single
    }
}
