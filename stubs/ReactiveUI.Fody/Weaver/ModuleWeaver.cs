// Заглушка ReactiveUI.Fody (не раздаётся): ткач Fody для свойств с [Reactive].
using System.Collections.Generic;
using System.Linq;
using Fody;
using Mono.Cecil;
using Mono.Cecil.Cil;

/// <summary>
/// Заменяет сеттер каждого автосвойства с [Reactive] на this.RaiseAndSetIfChanged(ref поле, value, "Имя")
/// </summary>
public class ModuleWeaver : BaseModuleWeaver
{
    /// <summary>
    /// This stub rewrites only [Reactive] auto-properties; the real ReactiveUI.Fody weaver also
    /// weaves [ObservableAsProperty] and [ReactiveDependency] properties.
    /// </summary>
    public override void Execute()
    {
        var raiseAndSetIfChanged = ModuleDefinition.ImportReference(FindTypeDefinition("ReactiveUI.IReactiveObjectExtensions")
            .Methods.Single(m => m.Name == "RaiseAndSetIfChanged"));
        var properties = ModuleDefinition.GetTypes().SelectMany(t => t.Properties)
            .Where(p => p.CustomAttributes.Any(a => a.AttributeType.FullName == "ReactiveUI.Fody.Helpers.ReactiveAttribute"));
        foreach (var property in properties)
        {
            var field = property.DeclaringType.Fields.Single(f => f.Name == $"<{property.Name}>k__BackingField");
            var method = new GenericInstanceMethod(raiseAndSetIfChanged);
            method.GenericArguments.Add(property.DeclaringType);
            method.GenericArguments.Add(property.PropertyType);
            var instructions = property.SetMethod.Body.Instructions;
            instructions.Clear();
            instructions.Add(Instruction.Create(OpCodes.Ldarg_0));
            instructions.Add(Instruction.Create(OpCodes.Ldarg_0));
            instructions.Add(Instruction.Create(OpCodes.Ldflda, field));
            instructions.Add(Instruction.Create(OpCodes.Ldarg_1));
            instructions.Add(Instruction.Create(OpCodes.Ldstr, property.Name));
            instructions.Add(Instruction.Create(OpCodes.Call, method));
            instructions.Add(Instruction.Create(OpCodes.Pop));
            instructions.Add(Instruction.Create(OpCodes.Ret));
        }
    }

    public override IEnumerable<string> GetAssembliesForScanning()
    {
        yield return "ReactiveUI";
    }
}
