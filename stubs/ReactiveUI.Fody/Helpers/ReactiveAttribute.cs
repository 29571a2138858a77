// Заглушка ReactiveUI.Fody (не раздаётся): атрибут, по которому ткач делает свойство реактивным.
using System;

namespace ReactiveUI.Fody.Helpers
{
    /// <summary>
    /// Автосвойство, сеттер которого ткач заменяет на RaiseAndSetIfChanged
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ReactiveAttribute : Attribute
    {
    }
}
