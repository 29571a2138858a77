// Заглушка SDK плагинов (Plugin.Sdk): только то, что вызывает плагин.
namespace Plugin.Sdk.Wpf.Enums
{
    /// <summary>
    /// Как окно связано с окном iikoFront
    /// </summary>
    public enum ProcessAttachingType
    {
        Modal
    }
}
