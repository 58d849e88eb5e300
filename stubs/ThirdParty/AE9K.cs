// Stand-in for the maker's native key library A9EKM_SME_XT02 (AE9K), which is not here. It makes
// no key: both calls hand back an empty key, so whatever needs the library's key gets none.
namespace A9EKM_SME_XT02
{
    public static class AE9K
    {
        /// <summary>
        /// The key that the check key is encrypted with (hex text for BlowFish). Always empty here.
        /// </summary>
        public static void mkck(int kind, ref string key)
        {
            key = string.Empty;
        }

        /// <summary>
        /// The private AES key for the stored encryption keys. Always empty here.
        /// </summary>
        public static void selpc(int kind, ref string key)
        {
            key = string.Empty;
        }
    }
}
