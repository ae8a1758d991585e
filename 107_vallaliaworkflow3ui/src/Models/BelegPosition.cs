using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Vallalia.Common.Ui;
using Vallalia.Rechnungswesen;
using Vallalia.Workflow;
using vallalia.workflow3.ui.Models.Bausteine;

namespace vallalia.workflow3.ui.Models
{
    /// <summary>
    /// A position of the voucher: its stored position with the client's account, tax key and cost
    /// objects it refers to.
    /// </summary>
    internal sealed class BelegPosition
    {
        private readonly WorkflowItemModel _item;

        public BelegPosition(WorkflowItemModel item, WorkflowPosition position)
        {
            _item = item ?? throw new ArgumentNullException(nameof(item));
            Position = position ?? throw new ArgumentNullException(nameof(position));
        }

        public WorkflowPosition Position { get; }

        public decimal? Betrag
        {
            get => Position.Betrag;
            set => Position.Betrag = value ?? 0;
        }

        /// <summary>
        /// The booking text of the position.
        /// </summary>
        public string BuchungsText
        {
            get => Position.ErfassungsText;
            set => Position.ErfassungsText = value;
        }

        /// <summary>
        /// The entry text of the position (the booking data export, 108 DataModel.Datevven).
        /// </summary>
        public string ErfassungsText => Position.ErfassungsText;

        public string GegenkontoNummer => Gegenkonto?.Nummer;

        public KontoModel Gegenkonto =>
            Position.GegenkontoId != 0 && _item.SelectedMandant != null && _item.SelectedMandant.Sachkonten.TryGetValue(Position.GegenkontoId, out var konto) ? konto : null;

        public SteuerschluesselModel Steuerschluessel =>
            Position.SteuerschluesselId == 0 || _item.SelectedMandant == null ? null : _item.DataModel.GetSteuerschluessel(_item.SelectedMandant.KontenplanId, Position.SteuerschluesselId);

        public Kostenstelle Kostenstelle =>
            Position.Kostenstelle ?? (Position.KostenstelleId == 0 ? null : _item.SelectedMandant?.GetKostenstelleById(Position.KostenstelleId));

        public Kostenstelle Kostentraeger =>
            Position.Kostentraeger ?? (Position.KostentraegerId == 0 ? null : _item.SelectedMandant?.GetKostentraegerById(Position.KostentraegerId));

        /// <summary>
        /// Builds the booking text from the text blocks; a cancelled input keeps the text it has.
        /// </summary>
        public string EvalBricks(List<ITextbaustein> bricks, Func<ITextbaustein, Window, string> input, WindowBase parent)
        {
            var errors = new List<string>();
            return _item.EvalBricks(bricks, ref errors, out var result, input) ? result : BuchungsText;
        }
    }
}
