/*
 * ISaveController implementation that passes each call straight to the ES2 save library, keyed by
 * an identifier string. Each load first checks ES2.Exists, so a missing key never reaches ES2's
 * loader. For a missing key, Load returns default(T), such as 0 or false, and the array and object
 * loads return null.
 */
using UnityEngine;

namespace Alrenix.Framework.Saving
{
    public class EasySaveController : ISaveController
    {
        #region Saving

        public void Save<T>(T param, string identifier)
        {
            ES2.Save<T>(param, identifier);
        }

        public void SaveArray<T>(T[] param, string identifier)
        {
            ES2.Save<T>(param, identifier);
        }

        public void Save2DArray<T>(T[,] param, string identifier)
        {
            ES2.Save2DArray<T>(param, identifier);
        }

        public void Save3DArray<T>(T[,,] param, string identifier)
        {
            ES2.Save3DArray<T>(param, identifier);
        }

        #endregion

        #region Loading

        public T Load<T>(string identifier)
        {
            if (ES2.Exists(identifier))
                return ES2.Load<T>(identifier);

            return default(T); // Still not sure about this. I like the idea of returning default over a nulls exception, but using bools makes everything far less troublesome
        }

        public T[] LoadArray<T>(string identifier)
        {
            if (ES2.Exists(identifier))
                return ES2.LoadArray<T>(identifier);

            return null;
        }

        public T[,] Load2DArray<T>(string identifier)
        {
            if (ES2.Exists(identifier))
                return ES2.Load2DArray<T>(identifier);

            return null;
        }

        public T[,,] Load3DArray<T>(string identifier)
        {
            if (ES2.Exists(identifier))
                return ES2.Load3DArray<T>(identifier);

            return null;
        }

        public object LoadObject(string identifier)
        {
            if (ES2.Exists(identifier))
                return ES2.LoadObject(identifier);

            return null;
        }

        #endregion

        #region Management

        public void DeleteAll()
        {
            // Deletes ES2's default folder, clearing everything ES2 keeps there.
            ES2.DeleteDefaultFolder();
        }

        public void Delete(string identifier)
        {
            // Deleting a missing key does nothing because of the Exists check.
            if (ES2.Exists(identifier))
                ES2.Delete(identifier);
        }

        public bool Exists(string identifier)
        {
            return ES2.Exists(identifier);
        }

        #endregion
    }
}
