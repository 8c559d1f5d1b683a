/*
 * Option bag for loading full text: whether to mark searched words and which words to highlight.
 */
namespace Obsalin.NETClient.Common.Helpers.Preview
{
  public class LoadingFullTextArgs
  {

    #region LoadingFullTextArgs Members

    public bool MarkSearchedWordsInFullTextContent
    {
      get;
      set;
    }


    public string[] WordsToHighlight
    {
      get;
      set;
    }
    #endregion
  }
}
