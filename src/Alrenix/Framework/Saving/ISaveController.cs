/*
 * Contract for keyed storage: save, load and existence check by identifier.
 */
namespace Alrenix.Framework.Saving
{
    public interface ISaveController
    {
        void Save<T>(T param, string identifier);
        T Load<T>(string identifier);
        bool Exists(string identifier);
    }
}
