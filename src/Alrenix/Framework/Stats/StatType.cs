/*
 * The kinds a stat value can have; NULL marks the empty default value.
 */
namespace Alrenix.Framework.Stats
{
    public enum StatType
    {
        NULL,
        Int
    }
}
