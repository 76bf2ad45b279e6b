/*
 * Looks up, adds and removes terms in an I2 LanguageSource's term list. It is mainly used for
 * numbered families of terms that share a prefix.
 */
using System.Collections.Generic;
using I2.Loc;

namespace Alrenix.Framework
{
    /// <summary>
    /// Numbered terms sharing a prefix (Tip1, Tip2, ...) in a LanguageSource.
    /// </summary>
    public static class EditorLocalizationHelper
    {
        public static List<TermData> GetTerms(LanguageSource source, string prefix)
        {
            int number;
            // A term matches only if the rest after the prefix parses as an int. "Tip12" matches,
            // while "Tip" and "TipA" do not.
            return source.mTerms.FindAll(t => t.Term.StartsWith(prefix) && int.TryParse(t.Term.Substring(prefix.Length), out number));
        }

        /// <summary>
        /// Appends a term without checking whether one of that name already exists.
        /// </summary>
        public static TermData AddTerm(LanguageSource source, string name, string description)
        {
            TermData term = new TermData { Term = name, Description = description };
            source.mTerms.Add(term);
            return term;
        }

        public static TermData GetTerm(LanguageSource source, string name)
        {
            return source.GetTermData(name);
        }

        public static void RemoveTerm(LanguageSource source, string name)
        {
            source.mTerms.Remove(source.GetTermData(name));
        }
    }
}
