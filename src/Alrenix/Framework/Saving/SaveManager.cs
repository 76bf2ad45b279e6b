/*
 * Passes every existence check, load and save through one static controller. Save takes the value
 * first and the key second.
 */
namespace Alrenix.Framework.Saving
{
    /// <summary>
    /// Saving facade over the save controller (Easy Save 2).
    /// </summary>
    public static class SaveManager
    {
        static readonly ISaveController controller = new EasySaveController();

        public static bool Exists(string key)
        {
            return controller.Exists(key);
        }

        public static T Load<T>(string key)
        {
            return controller.Load<T>(key);
        }

        public static void Save<T>(T value, string key)
        {
            controller.Save(value, key);
        }
    }
}
