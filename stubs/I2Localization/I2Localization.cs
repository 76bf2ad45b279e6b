// Stand-in for I2 Localization (I2.Loc): terms kept in LanguageSource components; Localize writes a term's text (first language) into the Text on its object.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
    public class TermData
    {
        public string Term;
        public string Description;
        public string[] Languages = new string[1];
    }

    public class LanguageSource : MonoBehaviour
    {
        static readonly List<LanguageSource> Sources = new List<LanguageSource>();

        public List<TermData> mTerms = new List<TermData>();

        static LanguageSource() { Engine.Resetting += Sources.Clear; }

        void Awake() { Sources.Add(this); }

        void OnDestroy() { Sources.Remove(this); }

        public TermData GetTermData(string term) { return mTerms.Find(t => t.Term == term); }

        internal static string Translate(string term)
        {
            foreach (LanguageSource source in Sources)
            {
                TermData data = source.GetTermData(term);
                if (data != null && data.Languages[0] != null)
                    return data.Languages[0];
            }
            return term;
        }
    }

    public class Localize : MonoBehaviour
    {
        public void SetTerm(string primary)
        {
            // Only a Text on this object is updated; I2's Localize also drives other targets such
            // as TextMesh Pro.
            Text text = GetComponent<Text>();
            if (text != null)
                text.text = LanguageSource.Translate(primary);
        }
    }

    public static class ScriptLocalization
    {
        public static string highscore { get { return LanguageSource.Translate("highscore"); } }
        public static string greatscore { get { return LanguageSource.Translate("greatscore"); } }
    }
}
