/*
 * Tests IndexLineValidator on single mask lines. In indexing mode it checks required values,
 * maximum text length, date and number formats, keyword-only lines without a connection, and a
 * regular expression. In view mode it reports no error. Error returns the message of the result,
 * or null when the validator gives no result or a result without a message.
 */
using System.Globalization;
using System.Threading;
using EloixClient.IndexServer;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Validator;
using Obsalin.NETClient.StaticData;
using Xunit;

namespace Obsalin.Tests.Common
{
    public class IndexLineValidatorTests
    {
        readonly IndexLineValidator validator = new IndexLineValidator();

        public IndexLineValidatorTests()
        {
            // Fixes the thread culture to the invariant one, so "1.234" and "5.00" use a dot as
            // the decimal separator whatever the machine's settings.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        }

        /// <summary>
        /// Builds a line named Field with key FIELD, limited to 0 to 10 characters and optional
        /// unless the arguments say otherwise.
        /// </summary>
        static DocMaskLine Line(DataDefType type, int min = 0, int max = 10, bool required = false) =>
            new DocMaskLine { name = "Field", key = "FIELD", type = (int)type, min = min, max = max, required = required };

        string Error(object data, DocMaskLine line) => validator.Validate(data, IndexingDialogMode.IndexingMode, line)?.ErrorMessage;

        [Fact]
        public void ValidTextPassesAndViewModeSkipsChecks()
        {
            Assert.Null(Error("abc", Line(DataDefType.DD_ALPHA)));
            // The text exceeds max 3, but ViewMode still returns a result with no error message.
            Assert.Null(validator.Validate("far too long text", IndexingDialogMode.ViewMode, Line(DataDefType.DD_ALPHA, max: 3)).ErrorMessage);
        }

        [Fact]
        public void RequiredLineWithoutValueFails()
        {
            // An empty string counts as no value, and the message names the line by its name,
            // Field.
            Assert.Equal(string.Format(Messages.FieldIsRequired, "Field"), Error("", Line(DataDefType.DD_ALPHA, required: true)));
        }

        [Fact]
        public void TextLongerThanMaxFails()
        {
            // The expected message is formatted with the line's min, 0, and its max, 3.
            Assert.Equal(string.Format(Messages.TextLengthCanBeMaximumNCharacters, 0, 3), Error("abcd", Line(DataDefType.DD_ALPHA, max: 3)));
        }

        [Fact]
        public void UnparsableDateFails()
        {
            Assert.Equal(Messages.DateHasAnInvalidFormat, Error("no date", Line(DataDefType.DD_DATE)));
        }

        [Fact]
        public void NumberWithTooManyDecimalPlacesFails()
        {
            // DD_NUM_PLACES_2 allows two decimal places, so the three in 1.234 fail.
            Assert.Equal(string.Format(Messages.NumberHasMoreThanXDecimalPlaces, 2), Error("1.234", Line(DataDefType.DD_NUM_PLACES_2)));
        }

        [Fact]
        public void WholeNumberPassesAndIsPaddedToTheDecimalPlaces()
        {
            Assert.Null(Error("5", Line(DataDefType.DD_NUM_PLACES_2)));
            var numbers = new NumberValidator(CultureInfo.InvariantCulture) { DecimalPlaces = 2 };
            // NormalizeNumber pads "5" to two places as "5.00" and shortens "1.234" to "1.23".
            Assert.Equal("5.00", numbers.NormalizeNumber("5"));
            Assert.Equal("1.23", numbers.NormalizeNumber("1.234"));
        }

        [Fact]
        public void KeywordLineWithoutConnectionFails()
        {
            var line = Line(DataDefType.DD_ALPHA);
            line.onlyBuzzwords = true;
            // With onlyBuzzwords set and no connection given, validation fails with the connection
            // message instead of accepting the value.
            var result = new IndexLineValidator(null, true).Validate("red", IndexingDialogMode.IndexingMode, line);
            Assert.Equal(Messages.ConnectionToIxServerIsNotAvailable, result.ErrorMessage);
        }

        [Fact]
        public void ValueNotMatchingRegexFails()
        {
            var line = Line(DataDefType.DD_ALPHA);
            line.validateExpression = "^[0-9]+$";
            // The expression allows only digits, so "12a" fails.
            Assert.Equal(Messages.InputDoesntMatchRegex, Error("12a", line));
        }
    }
}
