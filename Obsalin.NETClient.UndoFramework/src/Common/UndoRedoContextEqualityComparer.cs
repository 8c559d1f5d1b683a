/*
 * Compares undo/redo contexts by their Guid, so two different context objects with the same Guid
 * are equal and hash alike; two nulls are equal, and a null never equals a non-null.
 */
using System.Collections.Generic;
using Obsalin.NETClient.UndoFramework.Interfaces;

namespace Obsalin.NETClient.UndoFramework.Common
{
    public class UndoRedoContextEqualityComparer : IEqualityComparer<IUndoRedoContext>
    {
        public bool Equals(IUndoRedoContext x, IUndoRedoContext y)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }

            return x != null && y != null && x.Guid == y.Guid;
        }

        public int GetHashCode(IUndoRedoContext obj)
        {
            return obj == null ? 0 : obj.Guid.GetHashCode();
        }
    }
}
