/*
 * Stores a list of name and price pairs edited as an asset, and looks prices up by exact name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alrenix.Framework.Inventory.Price
{
    /// <summary>
    /// A table of named prices; an unknown name costs 0.
    /// </summary>
    [CreateAssetMenu(fileName = "PriceItem", menuName = "Alrenix Template/Price Item")]
    public class PriceItem : ScriptableObject
    {
        [Serializable]
        public class NamedPrice
        {
            public string Name;
            public int Price;
        }

        public List<NamedPrice> Prices;

        public int GetPrice(string name)
        {
            // If a name appears twice, the first entry wins.
            foreach (NamedPrice price in Prices)
                if (price.Name == name)
                    return price.Price;
            // A name with no entry costs 0.
            return 0;
        }
    }
}
