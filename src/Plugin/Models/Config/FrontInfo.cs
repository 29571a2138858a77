using System;

namespace Plugin.App.Models.Config
{
    /// <summary>
    /// Конфигурационная модель с доп. данными о терминале
    /// </summary>
    public class FrontInfo
    {
        /// <summary>
        /// Версия приложения
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        ///  Идентификатор терминала, с которого выполняется вход
        /// </summary>
        public Guid TerminalId { get; set; }

        /// <summary>
        ///  Наименование терминала, с которого выполняется вход
        /// </summary>
        public string TerminalName { get; set; }

        /// <summary>
        ///  Идентификатор группы терминала, с которого выполняется вход
        /// </summary>
        public Guid TerminalsGroupId { get; set; }

        /// <summary>
        ///  Наименование группы терминала, с которого выполняется вход
        /// </summary>
        public string TerminalsGroupName { get; set; }
    }
}
