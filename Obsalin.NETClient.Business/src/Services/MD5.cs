using System;
using System.IO;

namespace Obsalin.NETClient.Business.Services
{
    /// <summary>
    /// The MD5 checksum of a file; ToString gives it as upper-case hex digits, the form the index
    /// server compares document versions by.
    /// </summary>
    public class MD5
    {
        private readonly byte[] _hash;

        public MD5(string fileName)
        {
            using (var algorithm = System.Security.Cryptography.MD5.Create())
            using (var stream = File.OpenRead(fileName))
                _hash = algorithm.ComputeHash(stream);
        }

        public override string ToString()
        {
            return BitConverter.ToString(_hash).Replace("-", string.Empty);
        }
    }
}
