/*
 * String encryption pair: EncryptData takes JSON text, and DecryptData takes cipher text.
 */
namespace DALVIREN.Core.Interface
{
    public interface ISecurity
    {
        string EncryptData(string json);

        string DecryptData(string cipherText);
    }
}
