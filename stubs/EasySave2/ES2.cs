// Stand-in for Easy Save 2 (ES2, global): each key is a file in Application.persistentDataPath holding its type and its value as JSON.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using UnityEngine;

public static class ES2
{
    class Grid<T>
    {
        public int[] Lengths;
        public T[] Items;
    }

    // Fields and settable properties: get-only ones (e.g. Vector3.normalized) cannot be read back.
    static readonly JsonSerializerOptions Options = new JsonSerializerOptions
    {
        IncludeFields = true,
        TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { info => { for (int i = info.Properties.Count - 1; i >= 0; i--) if (info.Properties[i].Set == null) info.Properties.RemoveAt(i); } } }
    };

    /// <summary>
    /// The whole identifier, including any ?tag= part, names one file in this stub; Easy Save 2
    /// reads a ?tag= suffix as a tag inside the named file.
    /// </summary>
    static string PathOf(string identifier) { return Path.Combine(Application.persistentDataPath, Uri.EscapeDataString(identifier) + ".es2"); }

    static void Write(string identifier, object value, Type type)
    {
        File.WriteAllText(PathOf(identifier), type.AssemblyQualifiedName + "\n" + JsonSerializer.Serialize(value, type, Options));
    }

    static object Read(string identifier, Type type)
    {
        string text = File.ReadAllText(PathOf(identifier));
        int split = text.IndexOf('\n');
        return JsonSerializer.Deserialize(text.Substring(split + 1), type ?? Type.GetType(text.Substring(0, split)), Options);
    }

    static void SaveGrid<T>(Array param, string identifier)
    {
        int[] lengths = new int[param.Rank];
        for (int i = 0; i < lengths.Length; i++)
            lengths[i] = param.GetLength(i);
        Write(identifier, new Grid<T> { Lengths = lengths, Items = param.Cast<T>().ToArray() }, typeof(Grid<T>));
    }

    static Array LoadGrid<T>(string identifier)
    {
        Grid<T> grid = (Grid<T>)Read(identifier, typeof(Grid<T>));
        Array result = Array.CreateInstance(typeof(T), grid.Lengths);
        int[] index = new int[grid.Lengths.Length];
        foreach (T item in grid.Items)
        {
            result.SetValue(item, index);
            for (int d = index.Length - 1; d >= 0 && ++index[d] == grid.Lengths[d]; d--)
                index[d] = 0;
        }
        return result;
    }

    public static void Save<T>(T param, string identifier) { Write(identifier, param, typeof(T)); }
    public static void Save<T>(T[] param, string identifier) { Write(identifier, param, typeof(T[])); }
    public static void Save2DArray<T>(T[,] param, string identifier) { SaveGrid<T>(param, identifier); }
    public static void Save3DArray<T>(T[,,] param, string identifier) { SaveGrid<T>(param, identifier); }

    public static T Load<T>(string identifier) { return (T)Read(identifier, typeof(T)); }
    public static T[] LoadArray<T>(string identifier) { return (T[])Read(identifier, typeof(T[])); }
    public static List<T> LoadList<T>(string identifier) { return (List<T>)Read(identifier, typeof(List<T>)); }
    public static T[,] Load2DArray<T>(string identifier) { return (T[,])LoadGrid<T>(identifier); }
    public static T[,,] Load3DArray<T>(string identifier) { return (T[,,])LoadGrid<T>(identifier); }
    public static object LoadObject(string identifier) { return Read(identifier, null); }

    public static bool Exists(string identifier) { return File.Exists(PathOf(identifier)); }
    public static void Delete(string identifier) { File.Delete(PathOf(identifier)); }

    public static void DeleteDefaultFolder()
    {
        foreach (string file in Directory.GetFiles(Application.persistentDataPath, "*.es2"))
            File.Delete(file);
    }
}
