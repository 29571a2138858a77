// Заглушка iikoFront: простой хост в памяти для примера и тестов, не часть API.
using System;
using Resto.Front.Api.Data.Organization;

namespace Resto.Front.Api.InMemory
{
    public class InMemoryTerminal : ITerminal, ITerminalsGroup
    {
        public Guid Id { get; } = Guid.NewGuid();

        public string Name { get; set; }
    }
}
