// Заглушка SDK плагинов (Plugin.Sdk): только то, что вызывает плагин.
namespace Plugin.Sdk.Interfaces
{
    /// <summary>
    /// Постоянные плагина
    /// </summary>
    public interface IGeneralConstantsService
    {
        /// <summary>
        /// PIN пользователя iikoFront, от имени которого плагин работает с заказами
        /// </summary>
        string IikoUserPin { get; }
    }
}
