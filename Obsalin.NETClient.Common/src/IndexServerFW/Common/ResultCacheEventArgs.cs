/*
 * Carries which part of a document result list to fetch: StartIndex is where the chunk begins and
 * Max is how many documents it may hold. Both are public fields set by the constructor, and
 * handlers can still change them afterwards.
 */
using System;

namespace Obsalin.NETClient.Common.IndexServerFW.Common
{
    /// <summary>
    /// Defines document result set event arguments.
    /// </summary>
    public class ResultCacheEventArgs : System.EventArgs
    {
        /// <summary>
        /// Start index for the chunk of data.
        /// </summary>
        public int StartIndex;

        /// <summary>
        /// Maximum number of documents that fit into the cache.
        /// </summary>
        public int Max;

        /// <summary>
        /// Initializes a new instance of ResultCacheEventArgs.
        /// </summary>
        /// <param name="startIndex">Start index of chunk of data.</param>
        /// <param name="max">Number of documents that fit in the chunk of data.</param>
        public ResultCacheEventArgs(int startIndex, int max)
        {
            StartIndex = startIndex;
            Max = max;
        }
    }
}
