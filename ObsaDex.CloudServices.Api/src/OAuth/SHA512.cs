using System.Security.Cryptography;

namespace ObsaDex.CloudServices.Api.OAuth
{
    /// <summary>
    ///   Computes a Secure Hash Algorithm (SHA) hash for the input data using the managed library.
    /// </summary>
	public abstract class SHA512 : HashAlgorithm
	{
        /// <summary>
        ///   Creates an instance of the default implementation of the <see cref="T:ObsaDex.CloudServices.Api.OAuth.SHA512" /> algorithm.
        /// </summary>
		protected SHA512()
		{
            // HashSizeValue is in bits, so derived classes report a 64-byte hash.
            this.HashSizeValue = 512;            
		}
    }
}
