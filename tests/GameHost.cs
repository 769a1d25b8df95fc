using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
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
        var types = typeof(PlayerCharacter).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition).ToList();
        foreach (var field in types.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)))
        {
            if (!field.IsLiteral && !field.IsInitOnly) field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
        }
        foreach (var initializer in types.Select(t => t.TypeInitializer).Where(i => i != null)) Rerun(initializer);
    }

    /// <summary>Runs a static initializer again (reflection runs each only once).</summary>
    private static void Rerun(ConstructorInfo initializer)
    {
        var call = new DynamicMethod("", null, null, typeof(GameTest).Module, true);
        var il = call.GetILGenerator();
        il.Emit(OpCodes.Ldc_I8, (long)initializer.MethodHandle.GetFunctionPointer());
        il.Emit(OpCodes.Conv_I);
        il.EmitCalli(OpCodes.Calli, CallingConventions.Standard, null, null, null);
        il.Emit(OpCodes.Ret);
        call.Invoke(null, null);
    }

    public void Dispose() => Directory.Delete(DataPath, true);

    /// <summary>A new active object with the given components, as a scene file lists them.</summary>
    public static GameObject Make(string name, Transform parent = null, params Type[] components)
    {
        var obj = new GameObject(name);
        if (parent != null) obj.transform.SetParent(parent, false);
        foreach (var type in components) obj.AddComponent(type);
        return obj;
    }

    /// <summary>The text shown by the active object of that name.</summary>
    public static string Shown(string name) => GameObject.Find(name).GetComponent<TMPro.TextMeshProUGUI>().text;
}
