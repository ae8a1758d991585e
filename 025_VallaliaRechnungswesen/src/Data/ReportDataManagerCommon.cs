using System;
using Vallalia.Anlag.Lib;
using Vallalia.Anlag.Lib.DataAccessObjects;
using Vallalia.BusinessObjects.Collections;
using Vallalia.BusinessObjects.ConfigurationSettings;
using Vallalia.Common;
using Vallalia.ComponentModel;
using Vallalia.ComponentModel.Attributes;
using Vallalia.DALC;
using Vallalia.DALC.ManagedTransactions;
using Vallalia.Rechnungswesen.Design;
namespace Vallalia.Rechnungswesen.Data;
public partial class ReportDataManager : IDisposable, INotifyStatusChanged
{
}
