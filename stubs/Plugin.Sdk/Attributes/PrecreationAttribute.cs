// Заглушка SDK плагинов (Plugin.Sdk): только то, что вызывает плагин.
using System;

namespace Plugin.Sdk.Attributes
{
    /// <summary>
    /// Класс создаётся сразу при запуске плагина
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PrecreationAttribute : Attribute
    {
    }
}
