using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a new run of the game: the stand-in reset, the scripts' static state
/// back to its initial values, and Application.dataPath in a new temporary folder.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string DataPath = Directory.CreateTempSubdirectory("game").FullName;

    protected GameTest()
    {
        EngineHost.Reset();
        Application.dataPath = DataPath;
        foreach (var type in typeof(PlayerCharacter).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
        {
            foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!field.IsLiteral && !field.IsInitOnly) field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
            }
            type.TypeInitializer?.Invoke(null, null);
        }
    }

    public void Dispose() => Directory.Delete(DataPath, true);

    /// <summary>A new active object with the given components, as a scene file lists them.</summary>
    protected static GameObject Make(string name, Transform parent = null, params Type[] components)
    {
        var obj = new GameObject(name);
        if (parent != null) obj.transform.SetParent(parent, false);
        foreach (var type in components) obj.AddComponent(type);
        return obj;
    }

    protected static T Text<T>(GameObject obj) where T : Component => obj.GetComponent<T>();
}
