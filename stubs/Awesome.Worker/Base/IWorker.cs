// Заглушка библиотеки воркеров (Awesome.Worker): только то, что вызывает плагин.
namespace Awesome.Worker.Base
{
    /// <summary>
    /// Фоновый воркер
    /// </summary>
    public interface IWorker
    {
    }
}
