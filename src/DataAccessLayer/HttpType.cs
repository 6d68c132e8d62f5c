/*
 * Lists the two protocol choices, plain HTTP and HTTPS.
 */
namespace DataAccessLayer
{
    public enum HttpType
    {
        Http,
        Https
    }
}
