/*
 * Declares how option view models are created, either by view model type or for an option, and how
 * the constructors behind them are registered, replaced and removed.
 */
using System;
using Obsalin.NETClient.Common.Helpers;

namespace Obsalin.NETClient.Options.Interfaces
{
    /// <summary>
    /// Creates the view models of the options, by view model type or by option.
    /// </summary>
    public interface IOptionViewModelFactory
    {
        IOptionViewModel Create<T>(ObsalinOptions options, int userId) where T : IOptionViewModel;

        IOptionViewModel Create<T>(int userId) where T : IOptionViewModel;

        IOptionViewModel Create(ObsalinOptions options, int userId);

        void Register(Type typeToReplace, OptionViewModelConstructor replacementCons);

        void Register<T>(OptionViewModelConstructor<T> constructor) where T : IOptionViewModel;

        /// <summary>
        /// Binds one constructor to one or more options; the first option is a separate parameter,
        /// so at least one is always given.
        /// </summary>
        void Register(OptionViewModelConstructor constructor, ObsalinOptions option, params ObsalinOptions[] moreOptions);

        void RegisterDefaults();

        void Remove<T>() where T : IOptionViewModel;

        void Remove(Type type);

        void Remove(ObsalinOptions options);
    }
}
