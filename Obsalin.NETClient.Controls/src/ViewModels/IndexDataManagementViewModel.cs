using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using EloixClient.IndexServer;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.IndexServerFW.MasterData;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Controls.ViewModels
{
    /// <summary>
    /// Edits the index data of an archive entry: its name, the index fields of its mask, its document date and,
    /// for new documents, the encryption set. <see cref="GetSordWithNewIndexData"/> writes the input into the entry.
    /// </summary>
    public class IndexDataManagementViewModel : INotifyPropertyChanged
    {
        private string _name;
        private DateTime? _documentDate;
        private EncryptionCycle _selectedEncryptionCycle;

        public IndexDataManagementViewModel()
        {
            IndexFields = new ObservableCollection<IndexFieldValue>();
            EncryptionCycles = new ObservableCollection<EncryptionCycle>();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #region properties

        /// <summary>
        /// Whether the view model stores the entry itself when the input is accepted (else the caller does).
        /// </summary>
        public bool SaveIndexDataByViewModel { get; set; }

        /// <summary>
        /// The option "warn if an expiry date is set", handed through to the callers that store it.
        /// </summary>
        public bool WarningIfExpiryDateIsSet { get; set; }

        public bool IsSelectionOfEncryptionCycleAllowed { get; set; }

        public IndexingDialogMode Mode { get; private set; }

        public IBusinessLayer BusinessLayer { get; private set; }

        /// <summary>
        /// The archive entry whose index data is edited.
        /// </summary>
        public FWSord ActSelectedSord { get; private set; }

        public string MaskName { get; private set; }

        public string Name
        {
            get { return _name; }
            set { SetField(ref _name, value, nameof(Name)); }
        }

        /// <summary>
        /// The date of the document (XDate).
        /// </summary>
        public DateTime? DocumentDate
        {
            get { return _documentDate; }
            set { SetField(ref _documentDate, value, nameof(DocumentDate)); }
        }

        public ObservableCollection<IndexFieldValue> IndexFields { get; private set; }

        public ObservableCollection<EncryptionCycle> EncryptionCycles { get; private set; }

        public EncryptionCycle SelectedEncryptionCycle
        {
            get { return _selectedEncryptionCycle; }
            set { SetField(ref _selectedEncryptionCycle, value, nameof(SelectedEncryptionCycle)); }
        }

        public bool IsReadOnly
        {
            get { return Mode == IndexingDialogMode.ViewMode; }
        }

        #endregion

        #region methods

        /// <summary>
        /// Loads the index data of the entry; initial values (keyed by index field key) fill the fields they name.
        /// </summary>
        public void Initialize(IndexingDialogMode mode, IBusinessLayer businessLayer, FWSord sord, Dictionary<string, string> initialIndexData = null)
        {
            if (sord == null)
            {
                throw new ArgumentNullException(nameof(sord));
            }

            Mode = mode;
            BusinessLayer = businessLayer;
            ActSelectedSord = sord;
            Name = sord.Name;
            DocumentDate = sord.XDate > DateTime.MinValue ? sord.XDate : (DateTime?)null;

            DocMask mask = null;
            try
            {
                FWDocMask fwMask = sord.Conn != null ? sord.Conn.MasterData.DocMasks.GetMask(sord.MaskId) : null;
                mask = fwMask != null ? fwMask.Core : null;
            }
            catch (Exception)
            {
                // Without its mask the entry shows its name and its stored index fields only.
            }

            MaskName = mask != null ? mask.name : (sord.Core != null ? sord.Core.maskName : string.Empty);

            IndexFields.Clear();
            ObjKey[] objKeys = sord.ObjKeys.Items ?? new ObjKey[0];
            IEnumerable<DocMaskLine> lines = mask != null && mask.lines != null
                ? mask.lines.Where(l => !l.hidden)
                : objKeys.Select(k => new DocMaskLine { id = k.id, key = k.name, name = k.name });

            foreach (DocMaskLine line in lines)
            {
                ObjKey objKey = objKeys.FirstOrDefault(k => k.id == line.id);
                string value = objKey != null && objKey.data != null ? string.Join(Environment.NewLine, objKey.data) : string.Empty;

                string initialValue;
                if (initialIndexData != null && line.key != null && initialIndexData.TryGetValue(line.key, out initialValue) && !string.IsNullOrEmpty(initialValue))
                {
                    value = initialValue;
                }

                IndexFields.Add(new IndexFieldValue(line, value));
            }

            EncryptionCycles.Clear();
            SelectedEncryptionCycle = null;
            if (IsSelectionOfEncryptionCycleAllowed)
            {
                EncryptionCycles.Add(new EncryptionCycle(0, Messages.NoEncryption));
                var knownSets = new List<int>();
                if (sord.Conn != null && sord.Conn.Session != null && sord.Conn.Session.EncrPasswords != null)
                {
                    foreach (string key in sord.Conn.Session.EncrPasswords.Keys)
                    {
                        int set;
                        if (int.TryParse(key, NumberStyles.Integer, CultureInfo.InvariantCulture, out set) && set > 0)
                        {
                            knownSets.Add(set);
                        }
                    }
                }
                foreach (int set in knownSets.Distinct().OrderBy(s => s))
                {
                    EncryptionCycles.Add(new EncryptionCycle(set, set.ToString(CultureInfo.CurrentCulture)));
                }
                SelectedEncryptionCycle = EncryptionCycles[0];
            }
        }

        /// <summary>
        /// Whether the input can be stored: a name, every required field filled and no value out of the lengths the mask allows.
        /// </summary>
        public bool IsIndexDataValid()
        {
            return string.IsNullOrEmpty(GetFirstValidationError());
        }

        /// <summary>
        /// The first fault of the input, or null.
        /// </summary>
        public string GetFirstValidationError()
        {
            if (string.IsNullOrWhiteSpace(Name))
            {
                return Messages.Name;
            }

            IndexFieldValue invalidField = IndexFields.FirstOrDefault(f => !f.IsValid);
            return invalidField != null ? invalidField.Name : null;
        }

        /// <summary>
        /// Writes name, index fields and document date into the entry and returns it.
        /// </summary>
        public FWSord GetSordWithNewIndexData()
        {
            if (ActSelectedSord == null)
            {
                return null;
            }

            ActSelectedSord.Name = Name != null ? Name.Trim() : string.Empty;
            if (DocumentDate.HasValue)
            {
                ActSelectedSord.XDate = DocumentDate.Value;
            }
            else if (ActSelectedSord.Core != null)
            {
                ActSelectedSord.Core.XDateIso = string.Empty;
            }

            var objKeys = new List<ObjKey>(ActSelectedSord.ObjKeys.Items ?? new ObjKey[0]);
            foreach (IndexFieldValue field in IndexFields)
            {
                ObjKey objKey = objKeys.FirstOrDefault(k => k.id == field.Id);
                if (objKey == null)
                {
                    objKey = new ObjKey { id = field.Id, name = field.Key };
                    objKeys.Add(objKey);
                }

                objKey.data = string.IsNullOrEmpty(field.Value)
                    ? new string[0]
                    : field.Value.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            }
            ActSelectedSord.ObjKeys.Items = objKeys.ToArray();

            return ActSelectedSord;
        }

        /// <summary>
        /// Accepts the input: writes it into the entry and, if <see cref="SaveIndexDataByViewModel"/> is set, stores the entry.
        /// </summary>
        public void ApplyIndexData()
        {
            FWSord sord = GetSordWithNewIndexData();
            if (SaveIndexDataByViewModel && sord != null)
            {
                sord.Checkin();
            }
        }

        private void SetField<T>(ref T field, T value, string propertyName)
        {
            if (!EqualityComparer<T>.Default.Equals(field, value))
            {
                field = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        /// <summary>
        /// One index field of the mask with the value entered.
        /// </summary>
        public class IndexFieldValue : INotifyPropertyChanged
        {
            private string _value;

            public IndexFieldValue(DocMaskLine line, string value)
            {
                Line = line;
                _value = value;
            }

            public event PropertyChangedEventHandler PropertyChanged;

            public DocMaskLine Line { get; private set; }

            public int Id
            {
                get { return Line.id; }
            }

            public string Key
            {
                get { return Line.key; }
            }

            public string Name
            {
                get { return string.IsNullOrEmpty(Line.name) ? Line.key : Line.name; }
            }

            public bool IsRequired
            {
                get { return Line.required; }
            }

            public bool IsEditable
            {
                get { return Line.canEdit; }
            }

            public string Value
            {
                get { return _value; }
                set
                {
                    if (_value != value)
                    {
                        _value = value;
                        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value)));
                    }
                }
            }

            /// <summary>
            /// Filled if required; its length within the minimum and maximum of the mask line (0 means no limit).
            /// </summary>
            public bool IsValid
            {
                get
                {
                    int length = string.IsNullOrEmpty(Value) ? 0 : Value.Length;
                    if (length == 0)
                    {
                        return !IsRequired;
                    }

                    return (Line.min <= 0 || length >= Line.min) && (Line.max <= 0 || length <= Line.max);
                }
            }
        }
    }
}
