// Stand-in for the product maker's cryptography library, which can't be had here.
namespace Dorveren.Security.Cryptography
{
    /// <summary>
    /// Gives access to an encryption algorithm of type <typeparamref name="T"/>.
    /// </summary>
    public class EncryptionManager<T> where T : new()
    {
        /// <summary>
        /// Gets the algorithm instance.
        /// </summary>
        public T Algorithm { get; } = new T();
    }
}
