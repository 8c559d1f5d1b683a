/*
 * Callback that checks one named property of a view model and returns a string result.
 */
namespace Obsalin.NETClient.Controls.ViewModels
{
  public delegate string ValidateViewmodelCallback<in T>(T viewmodel, string property);
}
