/*
 * Manages a numbered family of I2 Localization terms in a LanguageSource, named by a shared prefix
 * plus a counter. It loads the existing terms with that prefix through EditorLocalizationHelper
 * and adds new terms under the first free number. It removes terms from both the local list and
 * the source.
 */
using UnityEngine;
using System.Collections.Generic;
using I2.Loc;
using Alrenix.Framework;

namespace Alrenix.Framework
{
		public class TermList
		{
			public LanguageSource source;
			public System.Collections.Generic.List<TermData> listOfTerms = new System.Collections.Generic.List<TermData>();
			public string termName;
			/// <summary>
			/// The counter is kept between calls and only moves upward past taken names.
			/// </summary>
			int termNameCounter;
			const string fillerText = "...filler text...";
				
			TermData toBeAdded;
			TermData tempData;
			TermData toBeRemoved;
			string name;
		
			public TermList (LanguageSource source, string termName)
			{

				this.source = source;
				termNameCounter = 1;
				this.termName = termName;
				listOfTerms = EditorLocalizationHelper.GetTerms (source, termName);			
			}
		
			/// <summary>
			/// Picks the next free name. For example, with Tip1 and Tip2 already in the source,
			/// counter 1 climbs to 3 and Tip3 is added.
			/// </summary>
			public TermData AddAnother (string description = fillerText)
			{
				// An empty list resets the counter so that numbering restarts at 1.
				if (listOfTerms.Count < 1) {
					termNameCounter = 1;
				}

				IncreaseCounter ();

				Debug.Log ("Adding another term '" + termName + "' , '" + termNameCounter + "'");
				toBeAdded = EditorLocalizationHelper.AddTerm (source, termName + termNameCounter, description);
			
				// The term is added to the list only when it is not already there, so a repeated
				// add leaves a single entry.
				if (!listOfTerms.Contains (toBeAdded)) {
					listOfTerms.Add (toBeAdded);
					PrintTerms ();
				}
			
				return toBeAdded;
			}

			public void RemoveTerm (string term)
			{
				Debug.Log ("Removing term '" + term + "'");
				toBeRemoved = EditorLocalizationHelper.GetTerm (source, term);
			
				// The list removal matches the TermData returned for that name. If nothing
				// matches, the list is unchanged, but the source removal still runs.
				listOfTerms.Remove (toBeRemoved);			
				EditorLocalizationHelper.RemoveTerm (source, term);
			}

			public void RemoveLast ()
			{
				// An empty list makes this index -1, and the lookup throws.
				name = listOfTerms [(listOfTerms.Count - 1)].Term;
				Debug.Log ("Removing term '" + name + "'");
				toBeRemoved = EditorLocalizationHelper.GetTerm (source, name);
			
				listOfTerms.Remove (toBeRemoved);			
				EditorLocalizationHelper.RemoveTerm (source, name);
			}

			public void RemoveAt (int index)
			{
				// An index outside the list throws before anything is removed.
				name = listOfTerms [index].Term;
				Debug.Log ("Removing term '" + name + "'");
				toBeRemoved = EditorLocalizationHelper.GetTerm (source, name);
			
				listOfTerms.Remove (toBeRemoved);			
				EditorLocalizationHelper.RemoveTerm (source, name);
			}


			bool CheckNameExists (string termName)
			{
				tempData = source.GetTermData (termName);
				if (tempData != null) {
					Debug.Log ("Term Data was found for '" + termName + "'");
					return true;
				} else {
					return false;
				}

			}

			void IncreaseCounter ()
			{
				// name and tempData are scratch fields shared with the removal methods; the loop
				// stops at the first number with no term in the source.
				name = termName + termNameCounter.ToString ();
				tempData = source.GetTermData (name);
				while (tempData != null) {
					termNameCounter++;
					name = termName + termNameCounter.ToString ();
					tempData = source.GetTermData (name);
				}
			}
		
			void PrintTerms ()
			{
				for (int counter = 0; counter < listOfTerms.Count; counter++) {
					Debug.Log ("Terms from '" + termName + "' : " + listOfTerms [counter].Term);
				}
			}
		}
}
