namespace Obsalin.NETClient.Options.Interfaces
{
    /// <summary>
    /// Creates the view model of an option; null when the option is not shown (e.g. for another than the current user).
    /// </summary>
    /// <param name="isCurrentUser">True when the options of the logged in user are edited.</param>
    public delegate IOptionViewModel OptionViewModelConstructor(bool isCurrentUser);

    /// <summary>
    /// Creates the view model of type <typeparamref name="T"/>.
    /// </summary>
    public delegate T OptionViewModelConstructor<out T>(bool isCurrentUser) where T : IOptionViewModel;
}
