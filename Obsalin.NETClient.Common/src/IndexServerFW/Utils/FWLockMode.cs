/*
 * Turns access-mode flags into a lock setting for the index server.
 */
using EloixClient.IndexServer;

namespace Obsalin.NETClient.Common.IndexServerFW.Utils
{
    public class FWLockMode
    {
        public static bool HasLock( FWAccessModes accessMode ) {
            return ( accessMode & FWAccessModes.Lock ) != 0;
        }

        /// <summary>
        /// Later checks override earlier ones, so LockForce wins over LockAgain, which wins over
        /// Lock; Lock plus LockForce gives FORCE, and no flags give NO.
        /// </summary>
        public static LockZ MakeLockZ( FWAccessModes accessMode ) {
            LockZ lockZ = LockC.NO;
            if ( ( accessMode & FWAccessModes.Lock ) == FWAccessModes.Lock ) {
                lockZ = LockC.IF_FREE;
            }
            if ( ( accessMode & FWAccessModes.LockAgain ) == FWAccessModes.LockAgain ) {
                lockZ = LockC.YES;
            }
            if ( ( accessMode & FWAccessModes.LockForce ) == FWAccessModes.LockForce ) {
                lockZ = LockC.FORCE;
            }
            return lockZ;
        }
    }
}
