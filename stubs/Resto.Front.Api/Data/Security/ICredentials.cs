// Заглушка API плагинов iikoFront (Resto.Front.Api): только то, что вызывает плагин.
namespace Resto.Front.Api.Data.Security
{
    /// <summary>
    /// Права пользователя, вошедшего по PIN
    /// </summary>
    public interface ICredentials
    {
    }
}
