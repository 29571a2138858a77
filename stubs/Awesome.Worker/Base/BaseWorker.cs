// Заглушка библиотеки воркеров (Awesome.Worker): только то, что вызывает плагин.
using System;
using System.Threading;
using Serilog;

namespace Awesome.Worker.Base
{
    /// <summary>
    /// Воркер: таймер вызывает <see cref="Elapsed"/> с заданным интервалом, ошибки пишет в лог
    /// </summary>
    public abstract class BaseWorker : IWorker, IDisposable
    {
        private readonly string _name;
        private readonly Timer _timer;

        /// <param name="name">Имя воркера для лога</param>
        /// <param name="interval">Интервал вызова</param>
        /// <param name="isStarted">Запустить таймер сразу при создании</param>
        /// <param name="logger">Лог</param>
        protected BaseWorker(string name, TimeSpan interval, bool isStarted, ILogger logger)
        {
            _name = name;
            Logger = logger;
            _timer = new Timer(_ => Run(), null, isStarted ? interval : Timeout.InfiniteTimeSpan, interval);
        }

        protected ILogger Logger { get; }

        public abstract void Elapsed();

        private void Run()
        {
            try
            {
                Elapsed();
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Ошибка воркера {Worker}.", _name);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing) _timer.Dispose();
        }
    }
}
