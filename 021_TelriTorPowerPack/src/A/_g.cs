// Stand-in for the obfuscated string table A._g and its keys BaseResource, which no file holds:
// the HTTP connection manager hides some of its own strings behind them. Nothing is decoded here:
// dc gives the same opaque private-use token as A.af (004) for the key's number.
namespace A
{
    internal static class _g
    {
        internal static string dc(int id)
        {
            return af.aew(id);
        }
    }

    /// <summary>
    /// The keys the built files look up; each only numbers its hidden string.
    /// </summary>
    internal static class BaseResource
    {
        internal const int str_s_1075 = 1075;
        internal const int str_s_1085 = 1085;
        internal const int str_s_1128 = 1128;
        internal const int prop_n_p_s = 1;
        internal const int clientcert_cert_password_prop = 2;
    }
}
