/*
 * Declares a navigator over validity-dated entities. It jumps to an entry by Stichtag or steps
 * forward and back, reports its ValidityEditingMode, and exposes enable flags for the insert,
 * edit, remove and navigation buttons along with validation errors. Navigation and creation calls
 * return bool. FindPersonenDaten returns IValidityStichtagZuordnung entries selected by GueltigAb
 * and an optional GueltigBis.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Vallalia.Core.UI.Validations.Entities;

namespace Vallalia.Core.UI.Entities
{
    public interface IValidityNavigationModel
    {
        DateTime? SelectedDateStichtag { get; set; }
        string EditText { get; }
        string ValidityText { get; }
        bool IsEnabledInsertButton { get; }
        bool IsEnabledEditButton { get; }
        bool IsEnabledRemoveButton { get; }
        bool IsEnabledPreviousButton { get; }
        bool IsEnabledNextButton { get; }
        bool IsReadOnly { get; }
        bool HasRefreshed { get; }
        bool HasErrors { get; }
        string Error { get; }

        ValidityEditingMode EditingMode { get; }

        IPresentationEntity GetCurrentItem();

        bool IsInReadModeAndHasPreviousItem { get; }

        bool IsInReadModeAndHasNextItem { get; }

        bool HasErrorsWithChildren { get; }

        bool HasValidItemAndParent { get; }

        /// <summary>
        /// AddItem and EditItem accept a null date, whereas GoToItem needs a concrete DateTime.
        /// </summary>
        void AddItem(DateTime? date);

        bool CreateItem();

        bool CreateItem(IPresentationEntity entity);

        void RemoveItem();

        void EditItem(DateTime? date);

        void Cancel();

        bool GoToItem(DateTime stichtag);

        bool GoToNextItem();

        bool GoToPreviousItem();

        bool HasNextItem();

        bool HasPreviousItem();

        DateTime? ValidityDate();

        bool Validate();

        void SetUseValidation(bool useValidation);

        IEnumerable<ValidationResult> GetErrors();

        /// <summary>
        /// TEntity must be both ICloneable and IPresentationEntity; the one-date overload below
        /// omits gueltigBis.
        /// </summary>
        IValidityStichtagZuordnung<TEntity> FindPersonenDaten<TEntity>(DateTime gueltigAb, DateTime gueltigBis) where TEntity : ICloneable, IPresentationEntity;
        IValidityStichtagZuordnung<TEntity> FindPersonenDaten<TEntity>(DateTime gueltigAb) where TEntity : ICloneable, IPresentationEntity;

        /// <summary>
        /// gotoGueltigAb is nullable, so a refresh need not target a date.
        /// </summary>
        void RefreshData(DateTime? gotoGueltigAb);

        void SetReadOnly(bool isReadOnly);
    }
}
