namespace Plugin.App.Consts
{
    /// <summary>
    /// Ключи внешних данных заказа
    /// </summary>
    public static class OrderExternalDataKeys
    {
        /// <summary>
        /// Отметка о том, что заказ будет закрыт автоматически
        /// </summary>
        public const string AutoClosing = "iiko-auto-delivery-closing.AutoClosing";
    }
}
