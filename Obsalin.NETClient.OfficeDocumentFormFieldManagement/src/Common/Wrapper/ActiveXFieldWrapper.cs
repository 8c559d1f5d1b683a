/*
 * Exposes the ActiveX controls placed inline in a Word document as OfficeFormField records, and
 * lets callers list, select, rename and set the value of them. Lookups walk the document's 1-based
 * InlineShapes collection and accept a shape only when its OLEFormat class type is in
 * _namesOfValidControlClassTypes. The position in that collection is stored as
 * IndexInFormFieldCollection, and later calls use it to find the control again, so a stored index
 * refers to whatever shape sits at that position when the next call runs. Names and values of the
 * returned records are read through GetNameAndValueFromActiveXControlInOLEFormat, which turns
 * checkbox-like values into "1" or "0". The COM objects the methods fetch are passed to
 * ComHelper.Release in finally blocks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.OfficeDocument.FormFieldManagement.Common.Exceptions;
using Obsalin.NETClient.OfficeDocument.FormFieldManagement.Common.Interfaces;
using Obsalin.NETClient.StaticData;
using Microsoft.Office.Interop.Word;

namespace Obsalin.NETClient.OfficeDocument.FormFieldManagement.Common.Wrapper
{
  /// <summary>
  /// Word form field wrapper for ActiveX controls; it holds no state besides the two class-type
  /// lists, so each call reads the document afresh.
  /// </summary>
  public class ActiveXFieldWrapper : IWordFormFieldWrapper
  {
    public OfficeFormFieldType Type
    {
      get { return OfficeFormFieldType.ActiveX; }
    }

    /// <summary>
    /// Lists the supported ActiveX controls in document order. Shapes without a listed class type
    /// are skipped. A failure on a single shape is logged and only that shape is dropped, and a
    /// failure on the collection itself is logged while the fields gathered so far are returned.
    /// Example: shapes [picture, TextBox, CheckBox] give two fields with indexes 2 and 3, not 1 and
    /// 2.
    /// </summary>
    public IEnumerable<OfficeFormField> GetFormFields(Document document)
    {
      if (document == null)
      {
        throw new ArgumentNullException("document");
      }

      var result = new List<OfficeFormField>();

      InlineShapes inlineShapes = null;

      try
      {
        inlineShapes = document.InlineShapes;

        // Word collections are 1-based, so the loop runs from 1 through Count inclusive; the raw
        // index is kept even when earlier shapes were skipped.
        for (int index = 1; index <= inlineShapes.Count; index++)
        {
          InlineShape inlineShape = null;
          OLEFormat oleFormat = null;
          Range range = null;
          dynamic activeXControl = null;

          try
          {
            inlineShape = inlineShapes[index];
            oleFormat = inlineShape.OLEFormat;

            if (oleFormat != null)
            {
              if (_namesOfValidControlClassTypes.Contains(oleFormat.ClassType))
              {
                activeXControl = oleFormat.Object;
                // If the reader fails it returns null, and the Item1 access below then throws. The
                // catch logs this and skips the shape.
                Tuple<string, string> nameAndValueInString = GetNameAndValueFromActiveXControlInOLEFormat(activeXControl, oleFormat.ClassType);
                range = inlineShape.Range;

                // Start is the character position of the shape's range in the document, recorded
                // next to the collection index.
                result.Add(new OfficeFormField(Type, nameAndValueInString.Item1, nameAndValueInString.Item2,
                  index, range.Start));
              }
            }
          }
          catch (Exception ex)
          {
            this.LogError("An error occured while getting shape name and value of an active x element in a word document: ", ex);
          }
          finally
          {
            // Objects are released in reverse of their acquisition: the range and control object
            // go before the OLEFormat and the shape they came from.
            if (range != null)
            {
              ComHelper.Release(range);
              range = null;
            }
            if (activeXControl != null)
            {
              ComHelper.Release(activeXControl);
              activeXControl = null;
            }
            if (oleFormat != null)
            {
              ComHelper.Release(oleFormat);
              oleFormat = null;
            }
            if (inlineShape != null)
            {
              ComHelper.Release(inlineShape);
              inlineShape = null;
            }
          }
        }
      }
      catch (Exception e)
      {
        this.LogError("An error occured while getting names and values of active x elements of word document: ", e);
      }
      finally
      {
        // The collection is released once, after the loop, rather than for each shape.
        if (inlineShapes != null)
        {
          ComHelper.Release(inlineShapes);
        }
      }

      return result;
    }

    /// <summary>
    /// Returns the field for the first supported ActiveX control inside the current selection, or
    /// null when there is none. The index comes from GetIndexOfSelectedActiveXFormField and is used
    /// against the active document's InlineShapes to read name, value and start. Unlike
    /// GetFormFields there is no catch, so COM errors reach the caller after the finally releases
    /// what was fetched.
    /// </summary>
    public OfficeFormField GetSelectedFormField(_Application wordApplication)
    {
      if (wordApplication == null)
      {
        throw new ArgumentNullException("wordApplication");
      }

      OfficeFormField result = null;

      int indexOfSelectedActiveXFormField = GetIndexOfSelectedActiveXFormField(wordApplication);

      // -1 is the not-found result of the index lookup; in that case no further COM objects are
      // fetched here.
      if (indexOfSelectedActiveXFormField != -1)
      {
        Document document = null;
        InlineShapes inlineShapes = null;
        InlineShape inlineShape = null;
        OLEFormat oleFormat = null;
        Range range = null;
        dynamic activeXControl = null;

        try
        {
          // The index was computed against the active document's collection, so reading the same
          // collection here gives the same shape.
          document = wordApplication.ActiveDocument;
          inlineShapes = document.InlineShapes;
          inlineShape = inlineShapes[indexOfSelectedActiveXFormField];
          oleFormat = inlineShape.OLEFormat;
          activeXControl = oleFormat.Object;
          range = inlineShape.Range;
          
          Tuple<string, string> selectedActiveXFormField = GetNameAndValueFromActiveXControlInOLEFormat(activeXControl, oleFormat.ClassType);
          result = new OfficeFormField(Type, selectedActiveXFormField.Item1, selectedActiveXFormField.Item2,
            indexOfSelectedActiveXFormField, range.Start);
        }
        finally
        {
          if (range != null)
          {
            ComHelper.Release(range);
          }
          if (activeXControl != null)
          {
            ComHelper.Release(activeXControl);
          }
          if (oleFormat != null)
          {
            ComHelper.Release(oleFormat);
          }
          if (inlineShape != null)
          {
            ComHelper.Release(inlineShape);
          }
          if (inlineShapes != null)
          {
            ComHelper.Release(inlineShapes);
          }
          if (document != null)
          {
            ComHelper.Release(document);
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Selects the control at formFieldToSelect.IndexInFormFieldCollection in the active document.
    /// Only the index is used, not the name. The position is checked against the current Count, and
    /// the shape there must still have a supported class type; otherwise InvalidOperationException
    /// is thrown.
    /// </summary>
    public void SelectFormField(_Application wordApplication, OfficeFormField formFieldToSelect)
    {
      if (wordApplication == null)
      {
        throw new ArgumentNullException("wordApplication");
      }

      if (formFieldToSelect == null)
      {
        throw new ArgumentNullException("formFieldToSelect");
      }

      Document document = null;
      InlineShapes inlineShapes = null;
      InlineShape inlineShape = null;
      OLEFormat oleFormat = null;

      try
      {
        document = wordApplication.ActiveDocument;
        inlineShapes = document.InlineShapes;
        // An out-of-range position raises InvalidOperationException here rather than reaching the
        // collection indexer. For example, with 3 inline shapes both 0 and 4 fail.
        if (formFieldToSelect.IndexInFormFieldCollection < 1 || formFieldToSelect.IndexInFormFieldCollection > inlineShapes.Count)
        {
          throw new InvalidOperationException("The specified active x control position is not valid.");
        }

        inlineShape = inlineShapes[formFieldToSelect.IndexInFormFieldCollection];
        oleFormat = inlineShape.OLEFormat;

        if (oleFormat != null && _namesOfValidControlClassTypes.Contains(oleFormat.ClassType))
        {
          inlineShape.Select();
        }
        else
        {
          throw new InvalidOperationException("There is no active x control at the specified position.");
        }
      }
      finally
      {
        if (oleFormat != null)
        {
          ComHelper.Release(oleFormat);
        }
        if (inlineShape != null)
        {
          ComHelper.Release(inlineShape);
        }
        if (inlineShapes != null)
        {
          ComHelper.Release(inlineShapes);
        }
        if (document != null)
        {
          ComHelper.Release(document);
        }
      }
    }

    /// <summary>
    /// Renames the control at the field's stored index and returns a new field built from what the
    /// control reports afterwards, with the stored index and the current range start. The name must
    /// be non-empty. COM errors raised during the rename are mapped to form field exceptions by the
    /// catch below.
    /// </summary>
    public OfficeFormField SetNameOfFormField(Document document, OfficeFormField formFieldToChange, string name)
    {
      if (document == null)
      {
        throw new ArgumentNullException("document");
      }

      if (formFieldToChange == null)
      {
        throw new ArgumentNullException("formFieldToChange");
      }

      if (string.IsNullOrEmpty(name))
      {
        throw new ArgumentException("name is either null or empty");
      }

      OfficeFormField result = null;
      InlineShapes inlineShapes = null;
      InlineShape inlineShape = null;
      OLEFormat oleFormat = null;
      Range range = null;

      dynamic activeXControl = null;

      try
      {
        inlineShapes = document.InlineShapes;
        if (formFieldToChange.IndexInFormFieldCollection < 1 || formFieldToChange.IndexInFormFieldCollection > inlineShapes.Count)
        {
          throw new InvalidOperationException("The specified active x control position is not valid.");
        }

        inlineShape = inlineShapes[formFieldToChange.IndexInFormFieldCollection];
        oleFormat = inlineShape.OLEFormat;

        if (oleFormat != null && _namesOfValidControlClassTypes.Contains(oleFormat.ClassType))
        {
          activeXControl = oleFormat.Object;
          range = inlineShape.Range;

          // The write is skipped when the name already matches, so renaming a control to its
          // current name makes no assignment.
          if(activeXControl.Name != name)
          {
            activeXControl.Name = name;
          }

          // The returned field carries the name read back from the control, not the argument.
          Tuple<string, string> idInCollectionAndModifiedFormField = GetNameAndValueFromActiveXControlInOLEFormat(activeXControl, oleFormat.ClassType);

          result = new OfficeFormField(Type, idInCollectionAndModifiedFormField.Item1, 
            idInCollectionAndModifiedFormField.Item2, formFieldToChange.IndexInFormFieldCollection, range.Start);
        }
        else
        {
          // This is not a COMException, so the catch below lets it pass unchanged.
          throw new InvalidOperationException("There is no active x control at the specified position.");
        }
      }
      catch (COMException comEx)
      {
        // For this error code the name is searched among the document's controls. A hit means
        // another shape already uses it; no hit gives the reserved-name messages. The search runs
        // before the finally releases this method's objects.
        if (comEx.ErrorCode == -2147319764)
        {
          if (GetIdOfActiveXComponentWithName(document, name) != -1)
          {
            throw new FormFieldNameAlreadyInUseException(this.Type, name);
          }
          else
          {
            throw new FormFieldNameCanNotBeSetException(Type, name,
              Messages.Office_FormFields_ActiveXNameIsReserved_Header,
              string.Format(Messages.Office_FormFields_ActiveXNameIsReserved_Message, name),
              comEx);
          }
        }
        else if (comEx.ErrorCode == -2146788244)
        {
          // This error code is reported with the special-characters messages, and the COMException
          // is kept as the inner exception.
          throw new FormFieldNameCanNotBeSetException(Type, name,
            Messages.Office_FormFields_NameContainsSpecialCharacters_Header,
            string.Format(Messages.Office_FormFields_NameContainsSpecialCharacters_Message, name),
            comEx);
        }
        else
        {
          // Any other COM error is rethrown as is, keeping its stack trace.
          throw;
        }
      }
      finally
      {
        if (range != null)
        {
          ComHelper.Release(range);
        }
        if (activeXControl != null)
        {
          ComHelper.Release(activeXControl);
        }
        if (oleFormat != null)
        {
          ComHelper.Release(oleFormat);
        }
        if (inlineShape != null)
        {
          ComHelper.Release(inlineShape);
        }
        if (inlineShapes != null)
        {
          ComHelper.Release(inlineShapes);
        }
      }

      return result;
    }

    /// <summary>
    /// Writes value into the control at the stored index, then reads it back. It throws
    /// FormFieldValueCanNotBeSetException unless the read-back string equals what was written, so a
    /// control that rejects or alters the value is reported rather than silently accepted.
    /// </summary>
    public void SetValueOfFormField(Document document, OfficeFormField formFieldToChange, string value)
    {
      if (document == null)
      {
        throw new ArgumentNullException("document");
      }

      if (formFieldToChange == null)
      {
        throw new ArgumentNullException("formFieldToChange");
      }

      InlineShapes inlineShapes = null;
      InlineShape inlineShape = null;
      OLEFormat oleFormat = null;
      Range range = null;

      dynamic activeXControl = null;

      try
      {
        inlineShapes = document.InlineShapes;
        if (formFieldToChange.IndexInFormFieldCollection < 1 || formFieldToChange.IndexInFormFieldCollection > inlineShapes.Count)
        {
          throw new InvalidOperationException("The specified active x control position is not valid.");
        }

        inlineShape = inlineShapes[formFieldToChange.IndexInFormFieldCollection];
        oleFormat = inlineShape.OLEFormat;

        if (oleFormat != null && _namesOfValidControlClassTypes.Contains(oleFormat.ClassType))
        {
          activeXControl = oleFormat.Object;
          range = inlineShape.Range;

          // CheckBox, OptionButton and ToggleButton take a boolean, so the text is converted
          // first.
          if (_namesOfValidControlBoolValueClassTypes.Contains(oleFormat.ClassType))
          {
            this.LogDebug(" Trying to set value in active x bool control (checkbox / toggle button / option control)");

            var valueAsBool = false;
            // "0" and "1" are accepted directly; otherwise bool.TryParse decides, which takes
            // "true" or "false" in any letter case. Example: "TRUE" gives true, while "yes"
            // throws.
            if(value == "0" || value == "1")
            {
              valueAsBool = value == "1";
            }
            else if (!bool.TryParse(value, out valueAsBool))
            {
              throw new FormFieldValueCanNotBeSetException(Type, formFieldToChange.Name, value, "Not a valid boolean", "Parsing value was not successful.");
            }

            activeXControl.Value = valueAsBool;
            // the control reads back "1" or "0", also when "true" or "false" was given
            value = valueAsBool ? "1" : "0";
          }
          else
          {
            this.LogDebug(" Trying to set value in active x control");

            // Other controls take the string as given.
            activeXControl.Value = value;
          }

          Tuple<string, string> idInCollectionAndModifiedFormField = GetNameAndValueFromActiveXControlInOLEFormat(activeXControl, oleFormat.ClassType);

          // Example: a checkbox set from "true" reads back True, which the reader turns into "1",
          // matching the rewritten value "1". For non-boolean controls an exact string match is
          // required.
          if (idInCollectionAndModifiedFormField.Item2 != value)
          {
            throw new FormFieldValueCanNotBeSetException(Type, idInCollectionAndModifiedFormField.Item1, value, "Error", "Value has not successfully been set.");
          }

          this.LogDebug(" Value successfully set on active x control");
        }
        else
        {
          throw new InvalidOperationException("There is no active x control at the specified position.");
        }
      }
      finally
      {
        if (range != null)
        {
          ComHelper.Release(range);
        }
        if (activeXControl != null)
        {
          ComHelper.Release(activeXControl);
        }
        if (oleFormat != null)
        {
          ComHelper.Release(oleFormat);
        }
        if (inlineShape != null)
        {
          ComHelper.Release(inlineShape);
        }
        if (inlineShapes != null)
        {
          ComHelper.Release(inlineShapes);
        }
      }
    }

    /// <summary>
    /// Selects the first inline shape in the active document whose control Name equals name. The
    /// name search does not consult the class type list, so any OLE object with a matching Name can
    /// be selected.
    /// </summary>
    public void SelectFormFieldByName(_Application wordApplication, string name)
    {
      if (wordApplication == null)
      {
        throw new ArgumentNullException("wordApplication");
      }

      if (string.IsNullOrEmpty(name))
      {
        throw new ArgumentException("name is either null or empty");
      }

      Document document = null;
      InlineShapes inlineShapes = null;
      InlineShape inlineShape = null;

      try
      {
        document = wordApplication.ActiveDocument;
        int id = GetIdOfActiveXComponentWithName(document, name);
        if (id == -1)
        {
          throw new InvalidOperationException("No active x control is having the given name " + name + " in the active word document.");
        }

        inlineShapes = document.InlineShapes;
        inlineShape = inlineShapes[id];
        inlineShape.Select();
      }
      finally
      {
        if (inlineShape != null)
        {
          ComHelper.Release(inlineShape);
        }
        if (inlineShapes != null)
        {
          ComHelper.Release(inlineShapes);
        }
        if (document != null)
        {
          ComHelper.Release(document);
        }
      }
    }

    /// <summary>
    /// Returns the 1-based InlineShapes index of the first shape whose OLE object has a Name equal
    /// to name, or -1. Errors are swallowed both per shape and for the whole collection, so a
    /// failure yields -1 just as no match does.
    /// </summary>
    private int GetIdOfActiveXComponentWithName(Document document, string name)
    {
      int result = -1;

      InlineShapes inlineShapes = null;

      try
      {
        inlineShapes = document.InlineShapes;

        for (int index = 1; index <= inlineShapes.Count; index++)
        {
          InlineShape inlineShape = null;
          OLEFormat oleFormat = null;

          dynamic activeXControl = null;

          try
          {
            inlineShape = inlineShapes[index];
            oleFormat = inlineShape.OLEFormat;

            if (oleFormat != null)
            {
              activeXControl = oleFormat.Object;

              // Objects without a Name member make the dynamic call throw, and the empty catch
              // below turns that into a skip.
              if (activeXControl != null && activeXControl.Name == name)
              {
                result = index;
                break;
              }
            }
          }
          catch
          {
            // we skip all elements we do not support      
          }
          finally
          {
            if (activeXControl != null)
            {
              ComHelper.Release(activeXControl);
              activeXControl = null;
            }
            if (oleFormat != null)
            {
              ComHelper.Release(oleFormat);
              oleFormat = null;
            }
            if (inlineShape != null)
            {
              ComHelper.Release(inlineShape);
              inlineShape = null;
            }
          }
        }
      }
      catch
      {
      }
      finally
      {
        if (inlineShapes != null)
        {
          ComHelper.Release(inlineShapes);
        }
      }

      return result;
    }
 
    /// <summary>
    /// Reads Name and Value from the control as strings, and a null Value becomes the empty string.
    /// For the boolean class types, Value text that parses as a bool becomes "1" or "0" (for
    /// example True becomes "1"), while other text such as "" is left unchanged. Any exception is
    /// logged and null is returned.
    /// </summary>
    private Tuple<string,string> GetNameAndValueFromActiveXControlInOLEFormat(dynamic activeXControl, string classTypeName)
    {
      Tuple<string, string> result = null;

      try
      {
        string name = activeXControl.Name;
        object value = activeXControl.Value;
        string valueInString = value != null ? value.ToString() : string.Empty;

        if (_namesOfValidControlBoolValueClassTypes.Contains(classTypeName))
        {
          var valueBool = false;
          if(bool.TryParse(valueInString, out valueBool))
          {
            valueInString = valueBool ? "1" : "0";
          }
        }

        result = new Tuple<string, string>(name, valueInString);
      }
      catch (Exception e)
      {
        this.LogError("An error occured when getting name and value of activeXControl: ", e);
      }

      return result;
    }

    /// <summary>
    /// Maps the selection to a document-wide index. It walks the selection's own InlineShapes and
    /// takes the first shape with a supported class type. It then finds the document shape whose
    /// range has the same Start and End, because the selection's collection numbers shapes only
    /// within the selection. Example: document shapes at 40–41 and 120–121, with a selection
    /// holding the second, give 2; no match gives -1.
    /// </summary>
    private int GetIndexOfSelectedActiveXFormField(_Application wordApplication)
    {
      int result = -1;
      Selection selection = null;
      Document document = null;
      InlineShapes inlineShapes = null;
      InlineShapes inlineShapesDocument = null;
      InlineShape inlineShape = null;
      InlineShape inlineShapeDocument = null;
      Range range = null;
      Range rangeDocument = null;
      OLEFormat oleFormat = null;

      try
      {
        selection = wordApplication.Selection;
        inlineShapes = selection.InlineShapes;

        for (int index = 1; index <= inlineShapes.Count; index++)
        {
          try
          {
            inlineShape = inlineShapes[index];
            oleFormat = inlineShape.OLEFormat;

            if (oleFormat != null)
            {
              if (_namesOfValidControlClassTypes.Contains(oleFormat.ClassType))
              {
                range = inlineShape.Range;
                document = wordApplication.ActiveDocument;
                inlineShapesDocument = document.InlineShapes;

                for (int indexDocument = 1; indexDocument <= inlineShapesDocument.Count; indexDocument++)
                {
                  try
                  {
                    inlineShapeDocument = inlineShapesDocument[indexDocument];

                    rangeDocument = inlineShapeDocument.Range;
                    // Start and End must both match for the document shape to count as the
                    // selected one.
                    if (range.Start == rangeDocument.Start && range.End == rangeDocument.End)
                    {
                      result = indexDocument;
                      break;
                    }
                  }
                  finally
                  {
                    if (rangeDocument != null)
                    {
                      ComHelper.Release(rangeDocument);
                      rangeDocument = null;
                    }
                    if (inlineShapeDocument != null)
                    {
                      ComHelper.Release(inlineShapeDocument);
                      inlineShapeDocument = null;
                    }
                  }
                }

                // The outer loop stops after the first supported shape whether or not a document
                // match was found, so a later control in the selection is never tried.
                break;
              }
            }
          }
          finally
          {
            // The document and its collection are fetched only for a supported shape, so they are
            // released here on each outer pass and reset to null for the next one.
            if (inlineShapesDocument != null)
            {
              ComHelper.Release(inlineShapesDocument);
              inlineShapesDocument = null;
            }
            if (document != null)
            {
              ComHelper.Release(document);
              document = null;
            }
            if (range != null)
            {
              ComHelper.Release(range);
              range = null;
            }
            if (oleFormat != null)
            {
              ComHelper.Release(oleFormat);
              oleFormat = null;
            }
            if (inlineShape != null)
            {
              ComHelper.Release(inlineShape);
              inlineShape = null;
            }
          }
        }
      }
      finally
      {
        if (inlineShapes != null)
        {
          ComHelper.Release(inlineShapes);
        }

        if (selection != null)
        {
          ComHelper.Release(selection);
        }
      }

      return result;
    }

    /// <summary>
    /// ProgIDs of the Forms controls this wrapper handles; shapes of other class types are ignored
    /// by the listing, index-based selection and the setters.
    /// </summary>
    private readonly string[] _namesOfValidControlClassTypes =
    {
      "Forms.CheckBox.1",
      "Forms.TextBox.1",
      "Forms.OptionButton.1",
      "Forms.ComboBox.1",
      "Forms.ListBox.1",
      "Forms.ToggleButton.1"
    };

    /// <summary>
    /// The subset whose Value is boolean; their values are exchanged as "1" or "0" strings in both
    /// directions.
    /// </summary>
    private readonly string[] _namesOfValidControlBoolValueClassTypes =
    {
      "Forms.CheckBox.1",
      "Forms.OptionButton.1",
      "Forms.ToggleButton.1"
    };
  }
}
