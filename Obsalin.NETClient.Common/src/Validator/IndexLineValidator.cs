/*
 * Validates a value entered for one index field (a DocMaskLine) and reports any problem as a
 * ValidationResult, with null meaning there is nothing to report. Validate is the entry point. It
 * skips all checks in insert and view modes, runs the field's optional regular expression first,
 * and then dispatches on the field's data type to the date, text or numeric check. The text check
 * can also call the keyword check, which needs the IndexServer connection passed to the
 * constructor. NumberValidator does the character-level work for numeric fields:
 * GetValidationErrors reports malformed input, and NormalizeNumber produces the canonical string
 * whose length is compared with the field's min and max.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Obsalin.NETClient.Common.Annotations;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.Common.Interfaces.Validator;
using Obsalin.NETClient.Common.Utils;
using EloixClient.IndexServer;
using System.Text;
using Obsalin.NETClient.Common.IndexServerFW.MasterData;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Common.Validator
{
  /// <summary>
  /// Handles the Validation LOGIC for the Index Line Fields
  /// </summary>
  public class IndexLineValidator : IIndexLineDataValidator
  {
    /// <summary>
    /// Stays null with the parameterless constructor, which also turns keyword checking off, so the
    /// keyword check never meets the missing connection in that case.
    /// </summary>
    private FWConnection _ixConnection;
    public IndexLineValidator()
      : this(null, false)
    {
    }

    /// <summary>
    /// validateKeywords decides whether ValidateText consults the keyword lists at all.
    /// ixConnection may be null, but then keyword-restricted fields are rejected with a connection
    /// error when validateKeywords is true.
    /// </summary>
    public IndexLineValidator(FWConnection ixConnection, bool validateKeywords)
    {
      _ixConnection = ixConnection;
      _validateKeywords = validateKeywords;
    }

    /// <summary>
    /// Returns null when there is nothing to report: either no field definition, or no data on a
    /// field that is not required. With data present it never returns null, because a passing check
    /// is replaced by a result holding only the field name and value.
    /// </summary>
    public ValidationResult Validate(object data, IndexingDialogMode mode, DocMaskLine docMaskLine)
    {
      bool hasData = data != null;
      bool hasDocMaskLine = docMaskLine != null;

      // Insert and view modes accept anything. The result is built even when docMaskLine is null,
      // hence the null-conditional name.
      if (mode == IndexingDialogMode.Insert || mode == IndexingDialogMode.ViewMode)
      {
        return new ValidationResult(docMaskLine?.name, data);
      }

      if (!hasDocMaskLine)
      {
        return null;
      }
      if (hasData)
      {
        // The pattern runs before the type check and only on string data. A mismatch ends
        // validation, so a value that fails both the pattern and, for example, the length rule
        // reports only the pattern.
        if (!string.IsNullOrEmpty(docMaskLine.validateExpression))
        {
          var validateRegularExpressionResult = this.ValidateRegularExpression(data as string, docMaskLine);
          if (validateRegularExpressionResult != null)
          {
            return validateRegularExpressionResult;
          }
        }

        // DD_ALPHA and the enum and reference types share the text rules, and any unlisted type
        // falls back to them as well.
        ValidationResult validationResult;
        switch (docMaskLine.type)
        {
          case (int)DataDefType.DD_DATE:
          case (int)DataDefType.DD_DATETIME:
            validationResult = this.ValidateDate(data, mode, docMaskLine);
            break;
          case (int)DataDefType.DD_ALPHA:
          case (int)DataDefType.DD_ENUM:
          case (int)DataDefType.DD_EXPLICIT_ENUM:
          case (int)DataDefType.DD_IDXREFENUM:
          case (int)DataDefType.DD_REFKEY:
            validationResult = this.ValidateText(data, docMaskLine);
            break;
          case (int)DataDefType.DD_NUMBER:
          case (int)DataDefType.DD_NUM_PLACES_0:
          case (int)DataDefType.DD_NUM_PLACES_1:
          case (int)DataDefType.DD_NUM_PLACES_2:
          case (int)DataDefType.DD_NUM_PLACES_4:
          case (int)DataDefType.DD_NUM_PLACES_6:
            validationResult = this.ValidateNumericValue(data, docMaskLine);
            break;
          default:
            validationResult = this.ValidateText(data, docMaskLine);
            break;
        }
        return validationResult ?? new ValidationResult(docMaskLine.name, data);
      }
      // Only null data reaches here. An empty string counts as data and is judged by the
      // type-specific checks, which apply the required rule themselves.
      if (docMaskLine.required)
      {
        return MakeRequiredResult(docMaskLine, data);
      }
      return null;
    }

    private ValidationResult ValidateRegularExpression(string data, DocMaskLine docMaskLine)
    {
      if (data == null || docMaskLine == null)
      {
        return null;
      }
      try
      {
        // The pattern is compiled on each call with a one-second match timeout. An invalid pattern
        // or a timeout throws, is logged below, and lets the value pass this step.
        var regex = new Regex(docMaskLine.validateExpression, RegexOptions.None, TimeSpan.FromSeconds(1));
        if (!regex.IsMatch(data))
        {
          return new ValidationResult(docMaskLine.name, data, Messages.InputDoesntMatchRegex);
        }
      }
      catch (Exception ex)
      {
        this.LogDebug($@"The regular expression {docMaskLine.validateExpression} for field {docMaskLine.name} failed to evaluate.", ex);
      }
      return null;
    }

    /// <summary>
    /// Set only by the constructor; false for the parameterless one.
    /// </summary>
    private bool _validateKeywords;

    /// <summary>
    /// Validate calls this only with non-null data, so the null branches below are reached only by
    /// other callers. For non-null data the outcome depends solely on the runtime type and, for
    /// strings, on parsing.
    /// </summary>
    private ValidationResult ValidateDate(object data, IndexingDialogMode mode, DocMaskLine docMaskLine)
    {
      if (docMaskLine == null)
      {
        return null;
      }

      if (data is string)
      {
        var valueAsString = data as string;
        if (!string.IsNullOrEmpty(valueAsString))
        {
          DateTime parsedDateValue;
          // The first attempt uses the current culture's formats. The fallback accepts a compact
          // fourteen-digit form of year, month, day, hour, minute and second with no separators.
          var success = DateTime.TryParse(valueAsString, out parsedDateValue);
          if (!success)
          {
            success = DateTime.TryParseExact(valueAsString, "yyyyMMddHHmmss", CultureInfo.CurrentUICulture,
                                             DateTimeStyles.AssumeLocal,
                                             out parsedDateValue);
          }
          if (!success)
          {
            return new ValidationResult(docMaskLine.name, data,
                                        Messages.DateHasAnInvalidFormat);
          }
        }
        else
        {
          if (docMaskLine.required)
          {
            return MakeRequiredResult(docMaskLine, data);
          }
        }
      }
      else
      {
        if (data == null && docMaskLine.required)
        {
          return MakeRequiredResult(docMaskLine, data);
        }

        // A DateTime object passes unchanged. Any other non-string type, and null on a field that
        // is not required, is reported as an invalid format.
        if (!(data is DateTime))
        {
          return new ValidationResult(docMaskLine.name, data,
                                      Messages.DateHasAnInvalidFormat);
        }
      }

      return null;
    }

    /// <summary>
    /// Makes the Required result.
    /// </summary>
    /// <param name="docMaskLine">The doc mask line.</param>
    /// <param name="data">The data.</param>
    /// <returns></returns>
    private ValidationResult MakeRequiredResult(DocMaskLine docMaskLine, object data)
    {
      return new ValidationResult(docMaskLine.name, data,
        string.Format(Messages.FieldIsRequired, docMaskLine.name));
    }

    /// <summary>
    /// Validates the text.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <param name="docMaskLine">The doc mask line.</param>
    /// <returns></returns>
    private ValidationResult ValidateText(object data, DocMaskLine docMaskLine)
    {
      if (docMaskLine == null)
      {
        return null;
      }

      var valueAsString = data as string;
      if (!string.IsNullOrEmpty(valueAsString))
      {
        // The values of a multi-value field are joined with a pilcrow. Each piece is checked on
        // its own, and the first failing piece decides the result. Empty pieces are kept, so "ab¶"
        // yields a second piece of length zero, which fails whenever min is above zero.
        var multiEntries = valueAsString.Split('¶');
        foreach (var valueChunk in multiEntries)
        {
          if (this._validateKeywords)
          {

            var keywordValidationResult = this.ValidateKeywords(docMaskLine, valueChunk);
            if (keywordValidationResult != null)
            {
              return keywordValidationResult;
            }
          }


          // Example: with min 2 and max 5, "abc¶defghij" passes its first piece and fails on the
          // second, whose length is 7. The message still carries the whole original value as data.
          if (valueChunk.Length < docMaskLine.min || valueChunk.Length > docMaskLine.max)
          {
            var maxMinErrorMessage = string.Format(Messages.TextLengthCanBeMaximumNCharacters, docMaskLine.min,
                                                   docMaskLine.max);
            return new ValidationResult(docMaskLine.name, data, maxMinErrorMessage);
          }
        }
      }
      else if (docMaskLine.required)
      {
        return new ValidationResult(docMaskLine.name, data,
                                    string.Format(Messages.FieldIsRequired, docMaskLine.name));
      }
      return null;
    }

    /// <summary>
    /// Returns null (passes) when the field is not restricted to keywords, when a server script
    /// supplies its values, or when no keyword list can be found. Otherwise each non-empty piece
    /// must match the display text of an enabled keyword.
    /// </summary>
    private ValidationResult ValidateKeywords(DocMaskLine docMaskLine, string indexData)
    {
      ValidationResult result = null;
      bool isConnectionAvailable = _ixConnection != null;

      bool isKeywordBox = docMaskLine.onlyBuzzwords;

      if (!isKeywordBox)
      {
        return result;
      }

      // Without a connection the restriction cannot be checked, so the value is rejected rather
      // than passed.
      if (!isConnectionAvailable)
      {
        result = new ValidationResult(docMaskLine.name,
                                       indexData,
                                       Messages.ConnectionToIxServerIsNotAvailable);
      }
      else
      {
        if (!String.IsNullOrEmpty(docMaskLine.serverScriptName))
        {
          return result;
        }

        FWKeyword chain = null;
        FWKeywords keywordLists = _ixConnection.MasterData.Keywords;
        if (keywordLists != null)
        {
          // The list is looked up by the field's key. If none exists, the list stored under the
          // fixed key below is tried before giving up.
          bool foundKeywords = keywordLists.TryGetList(docMaskLine.key, out chain);
          if (!foundKeywords)
          {
            keywordLists.TryGetList("ELOSTDSWL", out chain);
          }
        }

        if (chain != null)
        {
          // ValidateText already splits on the pilcrow, so here the string normally holds one
          // piece. Splitting again also handles a whole multi-value string, and an empty piece
          // gives no keywords and therefore passes.
          string[] indexDataSelectedKeywords = indexData.Split(new[] { '¶' }, StringSplitOptions.RemoveEmptyEntries);

          foreach (string keywordToCheck in indexDataSelectedKeywords)
          {
            // The comparison is case-sensitive and uses invariant culture rules on DisplayText,
            // and disabled keywords do not count. The result carries the offending keyword, not
            // the whole value.
            bool containsInBuzzwords = chain.Contains(keyword => keyword != null
                                                                 && string.Equals(keyword.DisplayText, keywordToCheck, StringComparison.InvariantCulture)
                                                                 && keyword.Enabled);

            if (!containsInBuzzwords)
            {
              result = new ValidationResult(docMaskLine.name,
                                            keywordToCheck,
                                            Messages.IndexLineValidator_OnlyKeywordsAllowed);
              break;
            }
          }
        }
      }

      return result;
    }

    private bool IsContainedInKeyWordChildren(FWKeyword fwKeyword, string indexData)
    {
      bool contains = false;
      foreach (FWKeyword keyWordItem in fwKeyword.Children)
      {
        if (String.Equals(keyWordItem.Text, indexData, StringComparison.CurrentCulture))
        {
          contains = true;
          break;
        }
        else
        {
          IsContainedInKeyWordChildren(keyWordItem, indexData);
        }
      }
      return contains;
    }

    /// <summary>
    /// Only string data is inspected. For any other type the casts below give null, which produces
    /// no format errors and an empty normalized string, so only a positive min can reject it.
    /// </summary>
    private ValidationResult ValidateNumericValue(object data, DocMaskLine docMaskLine)
    {
      if (docMaskLine == null)
      {
        return null;
      }
      ValidationResult result = null;
      var hasData = data != null;
      // The validator follows the current culture's decimal separator. The switch only narrows how
      // many decimal places are allowed, leaving -1 (unlimited) for DD_NUMBER and any other type.
      var numberValidator = new NumberValidator(CultureInfo.CurrentCulture);

      if (hasData)
      {
        switch (docMaskLine.type)
        {
          case (int)DataDefType.DD_NUMBER:
            {
              numberValidator.DecimalPlaces = -1;
              break;
            }
          case (int)DataDefType.DD_NUM_PLACES_0:
            {
              numberValidator.DecimalPlaces = 0;
              break;
            }
          case (int)DataDefType.DD_NUM_PLACES_1:
            {
              numberValidator.DecimalPlaces = 1;
              break;
            }
          case (int)DataDefType.DD_NUM_PLACES_2:
            {
              numberValidator.DecimalPlaces = 2;
              break;
            }
          case (int)DataDefType.DD_NUM_PLACES_4:
            {
              numberValidator.DecimalPlaces = 4;
              break;
            }
          case (int)DataDefType.DD_NUM_PLACES_6:
            {
              numberValidator.DecimalPlaces = 6;
              break;
            }
        }
      }
      else
      {
        if (docMaskLine.required)
        {
          return MakeRequiredResult(docMaskLine, data);
        }
      }

      // Only the first format error is kept. The later length checks assign result again, so when
      // several apply the max error wins over the min error, which in turn wins over a format
      // error.
      var validationError = numberValidator.GetValidationErrors(data as string).FirstOrDefault();
      if (validationError != null)
      {
        result = new ValidationResult(docMaskLine.name, data, validationError);
      }

      // Lengths are measured on the normalized string, which includes any sign, the separator and
      // padding zeros. Example: for DD_NUM_PLACES_2 in a culture using '.', "12" becomes "12.00",
      // length 5, so a max of 4 rejects it.
      var numberString = numberValidator.NormalizeNumber(data as string);
      if (docMaskLine.min > 0 && numberString.Length < docMaskLine.min)
      {
        result =
          new ValidationResult(docMaskLine.name, data,
            string.Format(Messages.NumberMustContainMinimumNDigits, docMaskLine.min));
      }

      if (docMaskLine.max > 0 && numberString.Length > docMaskLine.max)
      {
        result = new ValidationResult(docMaskLine.name, data,
                                      string.Format(Messages.EnteredNumberMustHaveMinimumNDigitsAndCanHaveMaximumLengthOfNDigits,
                                                    docMaskLine.min, docMaskLine.max));
      }

      return result;
    }
  }

  /// <summary>
  /// Validator for a Number, this handles the localized separator and can auto insert the defined number of decimal places.
  /// If you define a decimal place, the validtor will accept a number without decimal places, but the normalized output is automatically filled with extra zero's.
  /// </summary>
  public class NumberValidator
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="NumberValidator"/> class.
    /// </summary>
    public NumberValidator()
    {
      // Without a culture the set is empty and ReplacementSeparator stays '\0', so no character
      // counts as a decimal separator; '.' and ',' are then skipped as punctuation.
      this.DecimalSeparators = new HashSet<char>();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="NumberValidator"/> class, with a specific <see cref="CultureInfo"/>.
    /// </summary>
    /// <param name="culture">The culture.</param>
    public NumberValidator([NotNull] CultureInfo culture)
    {
      if (culture == null)
      {
        throw new ArgumentNullException(nameof(culture));
      }

      // A culture's separator may be more than one character. Each of its characters is accepted
      // as a separator, and the first one is what NormalizeNumber writes.
      DecimalSeparators = culture.NumberFormat.NumberDecimalSeparator.ToCharArray();
      ReplacementSeparator = DecimalSeparators.FirstOrDefault();
    }

    /// <summary>
    /// Gets or sets the decimal places (-1 for infinite).
    /// </summary>
    /// <value>
    /// The decimal places.
    /// </value>
    public int DecimalPlaces { get; set; } = -1;

    /// <summary>
    /// Gets or sets the decimal separators.
    /// </summary>
    /// <value>
    /// The decimal separators.
    /// </value>
    public ICollection<char> DecimalSeparators { get; set; }

    /// <summary>
    /// Get or sets the replacement Separator.
    /// </summary>
    /// <value>
    /// The replacement separator.
    /// </value>
    public char ReplacementSeparator { get; set; }

    /// <summary>
    /// Determines whether the specified string is valid number.
    /// </summary>
    /// <param name="s">The s.</param>
    /// <returns>
    ///   <c>true</c> if the specified string is valid number; otherwise, <c>false</c>.
    /// </returns>
    public bool IsValidNumber(string s)
    {
      return !GetValidationErrors(s).Any();
    }

    /// <summary>
    /// Gets all validation errors that might occur.
    /// </summary>
    /// <param name="s">The s.</param>
    /// <returns>enumeration of validation errors</returns>
    [NotNull]
    public IEnumerable<string> GetValidationErrors(string s)
    {
      // The method is an iterator, so the checks run only as the caller enumerates. Null or empty
      // input yields no errors.
      if (s == null)
      {
        yield break;
      }
      bool hasSign = false;
      bool hasSeparator = false;

      // If no decimal places are defined, all are counted as decimal places
      int places = 0;
      int decimalPlaces = 0;

      // we seem to have a number :)
      for (int i = 0; i < s.Length; i++)
      {
        char c = s[i];

        // Sign
        if (c == '+' || c == '-')
        {
          // A sign is allowed only before any digit or separator, and only once; both errors can
          // be reported for the same character. '+' and '-' are caught here wherever they appear.
          if (places > 0 | hasSeparator)
          {
            yield return Messages.NumberSignMustBeAtBeginning;
          }
          if (hasSign)
          {
            yield return Messages.NumberCanOnlyHaveOneSigne;
          }
          hasSign = true;
        }
        // digit
        else if (char.IsDigit(c))
        {
          if (hasSeparator)
          {
            decimalPlaces++;
          }
          else
          {
            places++;
          }
          // Example: with DecimalPlaces 2, "3.456" reports the third decimal digit and stops, so
          // later characters are not checked.
          if (this.DecimalPlaces != -1 && decimalPlaces > this.DecimalPlaces)
          {
            yield return string.Format(Messages.NumberHasMoreThanXDecimalPlaces, this.DecimalPlaces);
            yield break;
          }
        }
        // separator
        else if (IsSeparator(c))
        {
          if (hasSeparator)
          {
            yield return Messages.NumberAlreadyHasADecimalSeparator;
          }

          hasSeparator = true;
        }
        // anders
        else if (IsIgnored(c))
        {
          // Spaces and any punctuation that is not the decimal separator, such as thousands
          // separators, are skipped without error.
          continue;
        }
        else
        {
          yield return string.Format(Messages.NumberContainsAnInvalidChar,
                                     $@"{c} - {char.GetUnicodeCategory(c)}");
        }
      }
      // Too few decimals is an error only when a separator was typed. With DecimalPlaces 2, "3"
      // passes because normalization pads it, while "3.5" fails. With -1 this test never fires.
      if (hasSeparator && decimalPlaces < this.DecimalPlaces)
      {
        yield return string.Format(Messages.NumberHasLessThanXDecimalPlaces, this.DecimalPlaces);
      }
    }

    /// <summary>
    /// Normalizes the number.
    /// </summary>
    /// <param name="s">The s.</param>
    /// <returns>Normalized number.</returns>
    public string NormalizeNumber(string s)
    {
      // Builds the canonical form: a leading sign is kept, digits are copied, the first separator
      // becomes ReplacementSeparator, and everything else is dropped.
      if (string.IsNullOrEmpty(s))
      {
        return "";
      }
      int decimalPlaces = 0;

      var sb = new StringBuilder(s.Length);
      var digitFound = false;
      var separatorFound = false;
      for (var j = 0; j < s.Length; j++)
      {
        char c = s[j];

        // A sign is kept only as the very first character; signs anywhere else are dropped.
        if (j == 0)
        {
          // Sign
          if (c == '+' || c == '-')
          {
            sb.Append(c);
            continue;
          }
        }
        // digit
        if (char.IsDigit(c))
        {
          // Decimal digits beyond DecimalPlaces are cut off, not rounded. With 2 places, "1
          // 234.5678" becomes "1234.56".
          if (this.DecimalPlaces == -1 || !separatorFound || decimalPlaces < this.DecimalPlaces)
          {
            sb.Append(c);
            digitFound = true;
            if (separatorFound)
            {
              decimalPlaces++;
            }
          }
        }
        // separator
        else if (IsSeparator(c))
        {
          // A separator with no digit before it gets a leading zero, so "-.5" with 2 places
          // becomes "-0.50". Separators after the first are not themselves written.
          if (!digitFound)
          {
            sb.Append('0');
          }
          if (!separatorFound)
          {
            sb.Append(this.ReplacementSeparator);
            separatorFound = true;
          }
        }
        else
        {
          // ignored
        }
      }

      // Pads to the fixed number of places, adding the separator first if none was typed. For
      // example, "7" with 4 places becomes "7.0000" in a culture using '.'.
      if (this.DecimalPlaces != -1 && decimalPlaces < this.DecimalPlaces)
      {
        if (!separatorFound)
        {
          sb.Append(this.ReplacementSeparator);
        }
        for (; decimalPlaces < this.DecimalPlaces; decimalPlaces++)
        {
          sb.Append('0');
        }
      }

      return sb.ToString();
    }

    /// <summary>
    /// Determines whether the specified character is ignored.
    /// </summary>
    /// <param name="c">The character</param>
    /// <returns>
    ///   <c>true</c> if [is ignored] [the specified character]; otherwise, <c>false</c>.
    /// </returns>
    private bool IsIgnored(char c)
    {
      // Unicode space separators and any punctuation count as ignorable. The decimal separator is
      // tested before this, so it is never ignored.
      return char.IsSeparator(c) || char.IsPunctuation(c);
    }

    /// <summary>
    /// Determines whether the specified character is a seprator.
    /// </summary>
    /// <param name="ch">The character</param>
    /// <returns>
    ///   <c>true</c> if the specified ch is separator; otherwise, <c>false</c>.
    /// </returns>
    private bool IsSeparator(char ch)
    {
      // Null separators fall back to the current culture at call time. An empty collection does
      // not fall back, and then matches nothing.
      if (this.DecimalSeparators != null)
      {
        return this.DecimalSeparators.Contains(ch);
      }

      return CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.Contains(ch);
    }
  }
}
