/*
 * Serializable description of a reward type, plus a reflection-based lookup of its subclasses. The
 * base stores the type name and per-reward flag data. Each subclass supplies its display name
 * through GetRewardType, its Flags and optional EnumString, and overrides GrantReward to apply a
 * reward. The static helpers scan this assembly, create an instance of each subclass with
 * Activator, and compare its GetRewardType value to a name, so every subclass needs a public
 * parameterless constructor. GetRewardTypes caches its list, while the other lookups rescan on
 * every call.
 */
using System;
using System.Linq;
using UnityEngine;
using Alrenix.Framework.Menu;
using Alrenix.Framework.Events;
using Alrenix.Framework.Utility;

namespace Alrenix.Framework.Rewards
{
    [Serializable]
    public class RewardType
    {
        [SerializeField]
        private string rewardType;
        [SerializeField]
        private int rewardInt;

        /// <summary>
        /// Bit flags, so a type can combine options: AllowRanges | ShowAsTime is 2 + 32 = 34.
        /// </summary>
        [Flags]
        public enum TypeFlags
        {
            Null = 0,
            UsesSpecialEditor = 1,
            AllowRanges = 1 << 1,
            AllowRandom = 1 << 2,
            IsBoolean = 1 << 3,
            ShowAsEnum = 1 << 4,
            ShowAsTime = 1 << 5,
            ShowNothing = 1 << 6

        }

        [SerializeField]
        public TypeFlags flag;

        [SerializeField]
        public string[] enumString;

        [SerializeField]
        public bool isTranslatable;

        public int RewardTypeInt
        {
            get { return rewardInt; }
            set { rewardInt = value; }
        }

        public string RewardTypeString
        {
            get { return rewardType; }
            set { rewardType = value; }
        }

        /// <summary>
        /// Subclasses override this with the name stored in RewardTypeString and matched by the
        /// lookups below. The base class itself is never matched, because only subclasses are
        /// scanned.
        /// </summary>
        public virtual string GetRewardType
        {
            get { return "N/A"; }
        }

        public virtual TypeFlags Flags
        {
            get { return TypeFlags.Null; }
        }

        public virtual bool IsTranslatable
        {
            get { return isTranslatable; }
            set { isTranslatable = value; }
        }

        public virtual void GrantReward(Reward reward)
        {

        }

        public virtual string[] EnumString
        {
            get { return null; }
        }

        public virtual void SpecialEditor(Reward input)
        {

        }

        public virtual bool IsRewardAvailable(Reward reward)
        {
            return true;
        }

		public static TypeFlags GetFlags(string typeString)
		{
			Type rType = GetTypeFromName(typeString);

			if (rType != null)
			{
				// Reads Flags through reflection on a new instance. The virtual call returns the
				// subclass override.
				var prop = rType.GetProperty("Flags");
				var rChildInstance = Activator.CreateInstance(rType);
				TypeFlags flag = (TypeFlags)prop.GetValue(rChildInstance, null);
				return flag;
			}
			return (TypeFlags.Null);
		}

        private static string[] rewardTypesCache = null;

        public void SetFlags()
        {
            // Runs only while flag is still Null, so flags already set are kept. A type whose own
            // Flags are Null is looked up again on every call.
            if (flag == TypeFlags.Null)
            {
                Type rType = GetTypeFromName(RewardTypeString);

                if (rType != null)
                {
                    var rChildInstance = Activator.CreateInstance(rType);
                    flag = ((RewardType)rChildInstance).Flags;

                    if ((flag & TypeFlags.ShowAsEnum) != 0)
                    {
                        // Enum names are copied only for ShowAsEnum types.
                        enumString = ((RewardType)rChildInstance).EnumString;
                    }
                }
            }
        }

        public static string[] GetRewardTypes()
        {                                                                 
			// Built on the first call and reused afterwards. Names appear in the order
			// Assembly.GetTypes returns the subclasses.
			if (rewardTypesCache == null)
			{
				var rewardTypes = from type in typeof(RewardType).Assembly.GetTypes()
								  where type.IsSubclassOf(typeof(RewardType))
								  select type;

				// Count() and the foreach each enumerate the query, so the assembly is scanned
				// twice.
				int count = rewardTypes.Count();
				string[] rewardString = new string[count];

				int i = 0;

				foreach (Type rType in rewardTypes)
				{
					var rProp = rType.GetProperty("GetRewardType");
					var rChildInstance = Activator.CreateInstance(rType);
					var typeName = rProp.GetValue(rChildInstance, null).ToString();

					rewardString[i] = typeName;
					i++;
				}
                rewardTypesCache = rewardString;
                return rewardString;
			}

	        return rewardTypesCache;
		}

        /// <summary>
        /// Returns the first subclass whose display name equals name, or null when none matches.
        /// </summary>
        public static Type GetTypeFromName(string name)
        {
            var rewardTypes = from type in typeof(RewardType).Assembly.GetTypes()
                              where type.IsSubclassOf(typeof(RewardType))
                              select type;

            foreach (Type rType in rewardTypes)
            {
                var rProp = rType.GetProperty("GetRewardType");
                // Every lookup creates a new instance of each subclass, so subclass constructors
                // run on each call.
                var rChildInstance = Activator.CreateInstance(rType);
                var typeName = rProp.GetValue(rChildInstance, null).ToString();

                if (typeName == name)
                {
                    return rType;
                }
            }

            return null;
        }

        public virtual bool GetIsTranslatable(string name)
        {
            var rewardTypes = from type in typeof(RewardType).Assembly.GetTypes()
                              where type.IsSubclassOf(typeof(RewardType))
                              select type;

            var output = false;

            foreach (Type rType in rewardTypes)
            {
                var rProp = rType.GetProperty("GetRewardType");
                var rChildInstance = Activator.CreateInstance(rType);
                var typeName = rProp.GetValue(rChildInstance, null).ToString();

                // The scan continues after a match, so if two subclasses share a name, the last
                // one scanned decides.
                if (typeName == name)
                {
                    rProp = rType.GetProperty("IsTranslatable");
                    output = (bool)rProp.GetValue(rChildInstance, null);
                }
            }

            return output;
        }

        public static RewardType GetRewardTypeFromName(string name)
        {
            var type = GetTypeFromName(name);
            // Activator.CreateInstance throws when the name matches no subclass, since type is
            // then null.
            RewardType rewardType = (RewardType)Activator.CreateInstance(type);

            return rewardType;
        }

        public RewardType()
        {

        }
    }
}
