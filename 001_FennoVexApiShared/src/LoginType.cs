/*
 * Lists login methods numbered from 1, so a default zero matches none.
 */
namespace FennoVex.ApiShared
{
    public enum LoginType
    {
        Email = 1
        , Phone = 2
        , Facebook = 3
    }
}
