/*
 * Collects, selects, renames and fills Word form fields by delegating to three wrappers, one for
 * each field kind: content controls, legacy form fields and ActiveX fields. Reads gather the
 * fields from every wrapper into one list and sort it by start position, so callers see document
 * order whatever the kind. An operation on a single field goes to the first wrapper whose Type
 * equals the field's type; when no wrapper matches, it does nothing or returns null. The
 * constructor builds the wrapper list once, and its order decides which wrapper is asked first for
 * the selected field.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.OfficeDocument.FormFieldManagement.Common.Interfaces;
using Obsalin.NETClient.OfficeDocument.FormFieldManagement.Common.Wrapper;
using Microsoft.Office.Interop.Word;

namespace Obsalin.NETClient.OfficeDocument.FormFieldManagement.Common
{
	public class WordFormFieldManager : IWordFormFieldManager
	{
		private readonly List<IWordFormFieldWrapper> _wordFormFieldWrapperList;

		public WordFormFieldManager()
		{
			_wordFormFieldWrapperList = new List<IWordFormFieldWrapper>();
			_wordFormFieldWrapperList.Add(new ContentControlWrapper());
			_wordFormFieldWrapperList.Add(new FormFieldWrapper());
			_wordFormFieldWrapperList.Add(new ActiveXFieldWrapper());
		}

		/// <summary>
		/// The Document reference is released in finally after GetFormFields returns. This works
		/// because GetFormFields builds a complete List before it returns, so no field is read from
		/// the released object later.
		/// </summary>
		public IEnumerable<OfficeFormField> GetFormFieldsOfActiveDocument(_Application wordApplication)
		{
			if (wordApplication == null)
			{
				throw new ArgumentNullException("wordApplication");
			}

			Document document = null;
			try
			{
				document = wordApplication.ActiveDocument;
				return GetFormFields(document);
			}
			finally
			{
				if (document != null)
				{
					ComHelper.Release(document);
				}
			}
		}

		public IEnumerable<OfficeFormField> GetFormFields(Document document)
		{
			if (document == null)
			{
				throw new ArgumentNullException("document");
			}

			var formFieldList = new List<OfficeFormField>();
			foreach (var wordFormFieldWrapper in _wordFormFieldWrapperList)
			{
				formFieldList.AddRange(wordFormFieldWrapper.GetFormFields(document));
			}

			SortFormFields(formFieldList);

			return formFieldList;
		}
		/// <summary>
		/// Keys are field names, compared case-sensitively. Fields with a null name are skipped,
		/// and on a duplicate name the first field in document order wins: two fields named Date at
		/// positions 10 and 40 keep the one at 10.
		/// </summary>
		public Dictionary<string, OfficeFormField> GetFormFieldsAsDictionary(Document document)
		{
			if (document == null)
			{
				throw new ArgumentNullException("document");
			}

			var formFieldDictionary = new Dictionary<string, OfficeFormField>();
			foreach (var formField in GetFormFields(document))
			{
				if (formField != null && formField.Name != null && !formFieldDictionary.ContainsKey(formField.Name))
				{
					formFieldDictionary[formField.Name] = formField;
				}
			}

			return formFieldDictionary;
		}

		/// <summary>
		/// Uses the same keying as GetFormFieldsAsDictionary but maps each name to its Value.
		/// </summary>
		public Dictionary<string, string> GetFormFieldsValuesAsDictionary(Document document)
		{
			if (document == null)
			{
				throw new ArgumentNullException("document");
			}

			var formFieldDictionary = new Dictionary<string, string>();
			foreach (var formField in GetFormFields(document))
			{
				if (formField != null && formField.Name != null && !formFieldDictionary.ContainsKey(formField.Name))
				{
					formFieldDictionary[formField.Name] = formField.Value;
				}
			}

			return formFieldDictionary;
		}

		/// <summary>
		/// Asks the wrappers in list order and returns the first non-null answer. An exception from
		/// one wrapper is ignored and the next wrapper is asked, and null is returned when none
		/// reports a selection.
		/// </summary>
		public OfficeFormField GetSelectedFormField(_Application wordApplication)
		{
			if (wordApplication == null)
			{
				throw new ArgumentNullException("wordApplication");
			}

			OfficeFormField selectedFormField = null;
			foreach (var wordFormFieldWrapper in _wordFormFieldWrapperList)
			{
				try
				{
					selectedFormField = wordFormFieldWrapper.GetSelectedFormField(wordApplication);
					if (selectedFormField != null)
					{
						break;
					}
				}
				catch
				{
					// ignored
				}
			}

			return selectedFormField;
		}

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

			foreach (var wordFormFieldWrapper in _wordFormFieldWrapperList)
			{
				if (formFieldToSelect.Type == wordFormFieldWrapper.Type)
				{
					wordFormFieldWrapper.SelectFormField(wordApplication, formFieldToSelect);
					break;
				}
			}
		}

		/// <summary>
		/// Returns what the matching wrapper returns, or null when no wrapper handles the field's
		/// type.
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
			if (name == null)
			{
				throw new ArgumentNullException("name");
			}

			OfficeFormField officeFormField = null;
			foreach (var wordFormFieldWrapper in _wordFormFieldWrapperList)
			{
				if (wordFormFieldWrapper.Type == formFieldToChange.Type)
				{
					officeFormField = wordFormFieldWrapper.SetNameOfFormField(document, formFieldToChange, name);
					break;
				}
			}
			return officeFormField;
		}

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
			if (value == null)
			{
				value = string.Empty;
			}

			foreach (var wordFormFieldWrapper in _wordFormFieldWrapperList)
			{
				if (wordFormFieldWrapper.Type == formFieldToChange.Type)
				{
					// The old and new values are logged before the write, so the log shows the
					// attempt even if the wrapper then throws; the exception is not caught here.
					this.LogDebug($@" Trying to update word {formFieldToChange.Type} with old value {formFieldToChange.Value} to new value {value}", null);
					wordFormFieldWrapper.SetValueOfFormField(document, formFieldToChange, value);
					break;
				}
			}
		}

		public void SelectFormFieldByName(_Application wordApplication, OfficeFormFieldType fieldType, string name)
		{
			if (wordApplication == null)
			{
				throw new ArgumentNullException("wordApplication");
			}
			// Unlike the other name-taking method, this one rejects an empty name as well as null.
			if (string.IsNullOrEmpty(name))
			{
				throw new ArgumentException("name is null or empty");
			}

			foreach (var wordFormFieldWrapper in _wordFormFieldWrapperList)
			{
				if (wordFormFieldWrapper.Type == fieldType)
				{
					wordFormFieldWrapper.SelectFormFieldByName(wordApplication, name);
					break;
				}
			}
		}

		/// <summary>
		/// Orders by StartPositionInDoc ascending and puts null entries last. List.Sort is not
		/// stable, so fields with equal start positions may come out in any order.
		/// </summary>
		private static void SortFormFields(List<OfficeFormField> formFields)
		{
			formFields.Sort((a, b) =>
			{
				if (a != null && b != null)
				{
					return a.StartPositionInDoc.CompareTo(b.StartPositionInDoc);
				}
				if (a != null)
				{
					return -1;
				}
				// Let NULL go to the end
				return 1;
			});
		}
	}
}
