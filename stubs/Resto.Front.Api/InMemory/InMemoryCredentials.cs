// Заглушка iikoFront: простой хост в памяти для примера и тестов, не часть API.
using Resto.Front.Api.Data.Security;

namespace Resto.Front.Api.InMemory
{
    public class InMemoryCredentials : ICredentials
    {
    }
}
