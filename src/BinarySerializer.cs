/*
 * Saves and loads three separate records (audio settings, the player and the enemies), each as one
 * BinaryFormatter file under Application.dataPath, named by a fixed string plus the shared
 * extension. Writes use FileMode.Create, so the previous save is replaced whole. Reads check that
 * the file exists and otherwise return a fresh default object. Only reads pass type names through
 * SaveTypesBinder, so a file naming anything outside its allowed set throws instead of loading.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Assets.Characters.Player;

public static class BinarySerializer
{
    /// <summary>
    /// Part of all three paths; changing it hides existing saves, since reads look only for the new
    /// name.
    /// </summary>
    const string endPath = ".dll2";

    public static void Serialize(GameData data)
    {
        using (var stream = new FileStream(Application.dataPath + "/09B475A0D26C4516F41904BC66BC9EC9" + endPath, FileMode.Create))
        {
            var formatter = new BinaryFormatter();
            formatter.Serialize(stream, data);
        }
    }

    public static GameData Deserialize()
    {
        string filePath = Application.dataPath + "/09B475A0D26C4516F41904BC66BC9EC9" + endPath;

        // A missing file is not an error: the caller gets the GameData defaults (volume 0.15,
        // pitch 1) and nothing is written.
        if (File.Exists(filePath))
        {
            using (var stream = new FileStream(filePath, FileMode.Open))
            {
                var formatter = new BinaryFormatter { Binder = new SaveTypesBinder() };
                // The cast throws if the file holds another root type, and a rejected type throws
                // SerializationException; neither is caught here.
                return (GameData)formatter.Deserialize(stream);
            }
        }
        else
        {
            GameData data = new GameData();
            Debug.Log("Нет файла DeserializeSettings");
            return data;
        }
    }

    /// <summary>
    /// Overwrites the settings file with defaults and returns the same object, so callers can show
    /// exactly what was saved.
    /// </summary>
    public static GameData Restore()
    {
        using (var stream = new FileStream(Application.dataPath + "/09B475A0D26C4516F41904BC66BC9EC9" + endPath, FileMode.Create))
        {
            var formatter = new BinaryFormatter();
            GameData newData = new GameData();
            // These repeat the GameData initializers and Reset methods; keep all three in step
            // when a default changes.
            newData.MusicVolume = 0.15f;
            newData.MusicPitch = 1;
            newData.MusicStereo = 0f;
            newData.MusicBlend = 0f;
            formatter.Serialize(stream, newData);
            return newData;
        }
    }

    public static void SerializePlayer(DataPlayerSerializer data)
    {
        using (var stream = new FileStream(Application.dataPath + "/C199DEFEE8944EA88CFA66F876D5C7CF" + endPath, FileMode.Create))
        {
            var formatter = new BinaryFormatter();
            formatter.Serialize(stream, data);
        }
    }

    public static DataPlayerSerializer DeserializePlayer()
    {
        string filePath = Application.dataPath + "/C199DEFEE8944EA88CFA66F876D5C7CF" + endPath;

        if (File.Exists(filePath))
        {
            using (var stream = new FileStream(filePath, FileMode.Open))
            {
                var formatter = new BinaryFormatter { Binder = new SaveTypesBinder() };
                return (DataPlayerSerializer)formatter.Deserialize(stream);
            }
        }
        else
        {
            DataPlayerSerializer data = new DataPlayerSerializer();
            Debug.Log("Нет файла DeserializePlayer");
            return data;
        }
    }

    public static void SerializeEnemy(DataEnemySerializer data)
    {
        using (var stream = new FileStream(Application.dataPath + "/9fb32941ee9242cd8f8b0637184263fa" + endPath, FileMode.Create))
        {
            var formatter = new BinaryFormatter();
            formatter.Serialize(stream, data);
        }
    }

    public static DataEnemySerializer DeserializeEnemy()
    {
        string filePath = Application.dataPath + "/9fb32941ee9242cd8f8b0637184263fa" + endPath;

        if (File.Exists(filePath))
        {
            using (var stream = new FileStream(filePath, FileMode.Open))
            {
                var formatter = new BinaryFormatter { Binder = new SaveTypesBinder() };
                return (DataEnemySerializer)formatter.Deserialize(stream);
            }
        }
        else
        {
            DataEnemySerializer data = new DataEnemySerializer();
            Debug.Log("Нет файла DeserializeEnemy");
            return data;
        }
    }

    /// <summary>
    /// Lets a save file name only the game's own types, primitives, strings and the lists,
    /// dictionaries and tuples of them; any other type in the file stops the read.
    /// </summary>
    private sealed class SaveTypesBinder : SerializationBinder
    {
        private static readonly Type[] generics =
        {
            typeof(List<>), typeof(Dictionary<,>), typeof(KeyValuePair<,>), typeof(ValueTuple<,,>),
            // The comparer that a dictionary with enum keys saves with it.
            EqualityComparer<DayOfWeek>.Default.GetType().GetGenericTypeDefinition()
        };

        public override Type BindToType(string assemblyName, string typeName)
        {
            // Passing true makes an unresolvable name throw before the check below.
            Type type = Type.GetType(typeName + ", " + assemblyName, true);
            if (!IsSaveType(type)) throw new SerializationException("Недопустимый тип в сохранении: " + typeName);
            return type;
        }

        /// <summary>
        /// Recurses through arrays and generic arguments. Dictionary&lt;string, List&lt;int&gt;&gt;
        /// passes because Dictionary&lt;,&gt; and List&lt;&gt; are listed, string is allowed and
        /// int is primitive. Nullable&lt;int&gt; fails because its definition is not listed.
        /// </summary>
        private static bool IsSaveType(Type type)
        {
            if (type.IsArray) return IsSaveType(type.GetElementType());
            if (type.IsGenericType)
                return generics.Contains(type.GetGenericTypeDefinition()) && type.GetGenericArguments().All(IsSaveType);
            // Other types from outside the game's assembly, such as DateTime or Vector3, are
            // refused.
            return type.Assembly == typeof(GameData).Assembly || type.IsPrimitive || type == typeof(string);
        }
    }
}
