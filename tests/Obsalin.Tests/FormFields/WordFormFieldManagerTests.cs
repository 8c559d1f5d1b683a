/*
 * Writes minimal .docx packages by hand as zip files, opens them in a live Word instance through
 * interop, and tests WordFormFieldManager on them. The tests cover listing legacy, ActiveX and
 * content-control fields in text order with their values, writing values and reading them back
 * after save and reopen, drop-down, check-box and date controls, and refusing a rename to a name
 * already in use. Each test instance has its own folder and its own Word instance, and Dispose
 * closes Word and then deletes the folder.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Microsoft.Office.Interop.Word;
using Obsalin.NETClient.OfficeDocument.FormFieldManagement.Common;
using Obsalin.NETClient.OfficeDocument.FormFieldManagement.Common.Exceptions;
using Xunit;

namespace Obsalin.Tests.FormFields
{
    public class WordFormFieldManagerTests : IDisposable
    {
        /// <summary>
        /// The WordprocessingML and relationships namespaces are bound to the w: and r: prefixes on
        /// the document root built in Open.
        /// </summary>
        const string W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        const string R = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";

        // A legacy text field, an ActiveX check box and a text content control, in this order in the text.
        const string OneOfEachKind =
            "<w:p><w:r><w:t>Amount: </w:t></w:r>" +
            "<w:r><w:fldChar w:fldCharType=\"begin\"><w:ffData><w:name w:val=\"Amount\"/><w:enabled/><w:textInput/></w:ffData></w:fldChar></w:r>" +
            "<w:r><w:instrText> FORMTEXT </w:instrText></w:r><w:r><w:fldChar w:fldCharType=\"separate\"/></w:r>" +
            "<w:r><w:t>42</w:t></w:r><w:r><w:fldChar w:fldCharType=\"end\"/></w:r></w:p>" +
            "<w:p><w:r><w:object><w:control r:id=\"rIdAx1\" w:name=\"Approved\"/></w:object></w:r></w:p>" +
            "<w:p><w:r><w:t>Customer: </w:t></w:r><w:sdt><w:sdtPr><w:tag w:val=\"Customer\"/><w:text/></w:sdtPr>" +
            "<w:sdtContent><w:r><w:t>ACME</w:t></w:r></w:sdtContent></w:sdt></w:p>";

        /// <summary>
        /// Each test instance gets its own folder, so documents from parallel tests do not collide.
        /// </summary>
        readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "obsalin-tests-" + Guid.NewGuid())).FullName;
        readonly Application word = new Application();

        public void Dispose()
        {
            // Word quits without saving, so it does not prompt. This comes before the delete
            // because documents still open in Word would keep their files in use.
            word.Quit(false);
            Directory.Delete(dir, true);
        }

        Document Open(string body)
        {
            // A GUID file name keeps several documents within one test apart.
            var path = Path.Combine(dir, Guid.NewGuid() + ".docx");
            using (var zip = ZipFile.Open(path, ZipArchiveMode.Create))
            {
                // The using block disposes the writer, which flushes the entry before the next one
                // is created.
                void Part(string name, string xml)
                {
                    using (var writer = new StreamWriter(zip.CreateEntry(name).Open())) writer.Write(xml);
                }
                Part("word/document.xml", $"<w:document xmlns:w=\"{W}\" xmlns:r=\"{R}\"><w:body>{body}</w:body></w:document>");
                // The relationship id rIdAx1 matches the r:id of the w:control in OneOfEachKind,
                // which links the ActiveX check box to its part.
                Part("word/_rels/document.xml.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">" +
                    "<Relationship Id=\"rIdAx1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/control\" Target=\"activeX/activeX1.xml\"/></Relationships>");
                Part("word/activeX/activeX1.xml", "<ax:ocx xmlns:ax=\"http://schemas.microsoft.com/office/2006/activeX\" ax:classid=\"{8BD21D40-EC42-11CE-9E0D-00AA006002F3}\"/>");
            }
            // Word makes the document it opens the active one, which GetFormFieldsOfActiveDocument
            // relies on in the first test.
            return word.Documents.Open(path);
        }

        [Fact]
        public void ListsTheFieldsOfEachKindInPositionOrderWithTheirValues()
        {
            Open(OneOfEachKind);
            var fields = new WordFormFieldManager().GetFormFieldsOfActiveDocument(word).ToList();

            // The fields come back in their order in the text, not grouped by kind.
            Assert.Equal(new[] { OfficeFormFieldType.FormField, OfficeFormFieldType.ActiveX, OfficeFormFieldType.ContentControl }, fields.Select(f => f.Type).ToArray());
            Assert.Equal(new[] { "Amount", "Approved", "Customer" }, fields.Select(f => f.Name));
            // The ActiveX check box has no stored state, so it reads as unchecked, "0".
            Assert.Equal(new[] { "42", "0", "ACME" }, fields.Select(f => f.Value));
        }

        [Fact]
        public void WritesIndexValuesIntoTheFieldsOfTheirNamesAndTheSavedDocumentKeepsThem()
        {
            var document = Open(OneOfEachKind);
            var manager = new WordFormFieldManager();
            var fields = manager.GetFormFieldsAsDictionary(document);

            manager.SetValueOfFormField(document, fields["Amount"], "1234");
            manager.SetValueOfFormField(document, fields["Approved"], "true");
            manager.SetValueOfFormField(document, fields["Customer"], "Contoso Ltd");

            Assert.Equal("1", manager.GetFormFieldsValuesAsDictionary(document)["Approved"]);
            document.Save();
            var path = document.FullName;
            // The document is saved, closed and opened again from its path, which shows the values
            // were stored in the file and not only in the open document.
            document.Close();

            var values = manager.GetFormFieldsValuesAsDictionary(word.Documents.Open(path));
            Assert.Equal("1234", values["Amount"]);
            Assert.Equal("Contoso Ltd", values["Customer"]);
            Assert.Equal("1", values["Approved"]);
        }

        [Fact]
        public void DropDownTakesTheEntryOfTheTextAndReadsItsValue_CheckBoxRefusesWhatIsNoBoolean()
        {
            var document = Open(
                "<w:p><w:sdt><w:sdtPr><w:tag w:val=\"Country\"/><w:dropDownList><w:listItem w:displayText=\"Germany\" w:value=\"DE\"/>" +
                "<w:listItem w:displayText=\"France\" w:value=\"FR\"/></w:dropDownList></w:sdtPr><w:sdtContent><w:r><w:t>Germany</w:t></w:r></w:sdtContent></w:sdt></w:p>" +
                "<w:p><w:sdt><w:sdtPr><w:tag w:val=\"Paid\"/><w14:checkbox xmlns:w14=\"http://schemas.microsoft.com/office/word/2010/wordml\"/></w:sdtPr>" +
                "<w:sdtContent><w:r><w:t>\u2610</w:t></w:r></w:sdtContent></w:sdt></w:p>");
            var manager = new WordFormFieldManager();
            var fields = manager.GetFormFieldsAsDictionary(document);
            // The drop-down shows Germany, and its value is that entry's value, DE.
            Assert.Equal("DE", fields["Country"].Value);

            // The value is given as a display text; the entry France is selected and its value FR
            // is read back.
            manager.SetValueOfFormField(document, fields["Country"], "France");
            Assert.Equal("FR", manager.GetFormFieldsValuesAsDictionary(document)["Country"]);

            // "maybe" is not a boolean, so the exception names the field, and the box keeps its
            // unchecked value "0".
            var refused = Assert.Throws<FormFieldValueCanNotBeSetException>(() => manager.SetValueOfFormField(document, fields["Paid"], "maybe"));
            Assert.Equal("Paid", refused.FormFieldName);
            Assert.Equal("0", manager.GetFormFieldsValuesAsDictionary(document)["Paid"]);
        }

        [Fact]
        public void DateControlTakesADateInItsOwnDisplayFormat()
        {
            var culture = CultureInfo.CurrentCulture;
            var uiCulture = CultureInfo.CurrentUICulture;
            // Both cultures are set to the invariant culture so the date read back has a fixed
            // format; the finally block restores them for the other tests.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
            try
            {
                var document = Open(
                    "<w:p><w:sdt><w:sdtPr><w:tag w:val=\"Due\"/><w:date><w:dateFormat w:val=\"dd.MM.yyyy\"/></w:date></w:sdtPr>" +
                    "<w:sdtContent><w:r><w:t>01.02.2023</w:t></w:r></w:sdtContent></w:sdt></w:p>");
                var manager = new WordFormFieldManager();
                var fields = manager.GetFormFieldsAsDictionary(document);

                manager.SetValueOfFormField(document, fields["Due"], "2024-03-05");

                // 2024-03-05 is 5 March 2024, read back in the invariant short form MM/dd/yyyy and
                // not in the control's dd.MM.yyyy display format.
                Assert.Equal("03/05/2024", manager.GetFormFieldsValuesAsDictionary(document)["Due"]);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
                CultureInfo.CurrentUICulture = uiCulture;
            }
        }

        [Fact]
        public void RenamingALegacyFieldToANameInUseIsRefused()
        {
            // A legacy check box named Total is inserted before the Customer content control.
            var document = Open(OneOfEachKind.Replace("Customer: </w:t></w:r><w:sdt>",
                "Customer: </w:t></w:r><w:r><w:fldChar w:fldCharType=\"begin\"><w:ffData><w:name w:val=\"Total\"/><w:checkBox/></w:ffData></w:fldChar></w:r>" +
                "<w:r><w:fldChar w:fldCharType=\"end\"/></w:r><w:sdt>"));
            var manager = new WordFormFieldManager();
            var fields = manager.GetFormFieldsAsDictionary(document);

            // Amount already belongs to the legacy text field, so the rename is refused, while the
            // unused name Sum is accepted.
            Assert.Throws<FormFieldNameAlreadyInUseException>(() => manager.SetNameOfFormField(document, fields["Total"], "Amount"));
            var renamed = manager.SetNameOfFormField(document, fields["Total"], "Sum");
            Assert.Equal("Sum", renamed.Name);
            Assert.Contains("Sum", manager.GetFormFieldsValuesAsDictionary(document).Keys);
        }
    }
}
