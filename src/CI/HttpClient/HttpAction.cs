/*
 * Lists the five HTTP methods the client can name: Delete, Get, Patch, Post and Put.
 */
namespace CI.HttpClient
{
    public enum HttpAction
    {
        Delete,
        Get,
        Patch,
        Post,
        Put
    }
}
