/*
 * Asks the implementer for the language value stored under a given key.
 */
namespace DALVIREN.Core.ViewModels.RequestServiceModule
{
    public interface IRequestViewmodelIntaraction
    {
        string GetLanguageValueFrom(string key);
    }
}
