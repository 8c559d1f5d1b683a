/*
 * Integer access codes: LockAgain and LockForce contain Lock's bit, and MustExist shares no bit
 * with them.
 */
namespace Obsalin.NETClient.Common.IndexServerFW.Utils
{
	/// An enum that is used to lock/open files in the archive.
	public enum FWAccessModes {
		Nothing = 0,
		Lock = 1,
		Unlock = 1,
		LockAgain = 3,
		LockForce = 5,
		MustExist = 256,
		/// Reads only the entry's main data, without its document part.
		Trivial = 512,
		AccessLocalCache = 1024,
		mbTry = 2048,
		/// Reads the entry without its document part.
		mbSord = 4096,
		/// Takes the lock even from another user.
		mbLockEx = LockForce
	}	
}
