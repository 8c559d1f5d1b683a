using System.Collections.Generic;
using Obsalin.NETClient.Common.Annotations;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Tasks;

namespace Obsalin.NETClient.Common.Interfaces.Validator.License
{
    public interface ITasksExecutionLicenseValidator
    {
        /// <summary>
        ///     Validates the specified license against tasks have been being executed
        /// </summary>
        /// <param name="tasks">The tasks.</param>
        /// <param name="businessLayer">The business layer.</param>
        /// <returns>
        ///     <c>true</c> if validation  is passed otherwise <c>false</c>
        /// </returns>
        bool ValidateExecuting([NotNull] ICollection<ITask> tasks, [NotNull] IBusinessLayer businessLayer);

        /// <summary>
        ///     Validates the executed.
        /// </summary>
        /// <param name="tasks">The tasks.</param>
        /// <param name="executingResult">if set to <c>true</c> [executing result].</param>
        /// <param name="businessLayer">The business layer.</param>
        void ValidateExecuted([NotNull] ICollection<ITask> tasks, bool executingResult,
            [NotNull] IBusinessLayer businessLayer);
    }
}
