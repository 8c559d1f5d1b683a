// TEMPORARY: placeholders for types of part 007 that are being brought into the build
// in other trees. This file is deleted, and the parts referenced, as soon as they land in main.
using System;
using System.Collections.Generic;
using Obsalin.NETClient.Common.Helpers.EventArgs;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Business.Services;
using Obsalin.NETClient.Common.Interfaces.Options;

namespace Obsalin.NETClient.Options.Service
{
    public class OptionsManagementService : IOptionsManagementService, IDisposable
    {
        public event EventHandler<OptionEventArgs> OptionValueChanged;
        public bool IsDisposed { get; private set; }
        public bool IsInitialized => false;
        public IBusinessLayer BusinessLayer { get; set; }
        public IOptionsValueProvider OptionValue => null;
        public IOptionValuesDataBase OptionValuesDataBase => null;
        public IOptionsMetaDataBase OptionsMetaDataBase => null;
        public void Dispose() => IsDisposed = true;
    }
}
