/*
 * Holds a static passphrase string and a static key byte array.
 */
namespace Core
{
    class SaveCrypto
    {
        static byte[] keyBytes;
        static string passphrase = "YOUR_ENCRYPTION_KEY";
    }
}
