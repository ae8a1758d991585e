/*
 * Holds an error or warning whose display text is formatted from a message and a payload,
 * optionally prefixed with a position. Text is cached until UpdatePayload clears it and raises
 * PropertyChanged.
 */
using System;
using System.ComponentModel;

namespace Vallalia.Workflow
{

    public sealed class ErrorMessage : IEquatable<ErrorMessage>, INotifyPropertyChanged
    {
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public ErrorMessage(Guid guid, string payload, string message, int positionsIndex, bool payloadMakesUnique = true, bool isWarning = false)
        {
            Guid = guid;
            _message = message;
            Payload = payload ?? throw new ArgumentNullException(nameof(payload));
            PayloadMakesUnique = payloadMakesUnique;
            IsWarning = isWarning;
            PositionsIndex = positionsIndex;
        }

        public Guid Guid { get; }

        public string Payload { get; private set; }

        public bool PayloadMakesUnique { get; }

        public bool IsWarning { get; }

        public int PositionsIndex { get; }

        /// <summary>
        /// Formatted once and cached; PositionsIndex 3, message "Bad {0}" and payload "x" give
        /// "Position 3:Bad x", while an index of 0 or below omits the prefix.
        /// </summary>
        public string Text => _text ?? (_text = PositionsIndex > 0 ? string.Format("Position {0}:", PositionsIndex) + string.Format(_message, Payload) : string.Format(_message, Payload));

        private readonly string _message;

        private string _text;

        public bool Equals(ErrorMessage other)
        {
            // A null other returns false here, since a null nullable Guid compares unequal.
            if (!Guid.Equals(other?.Guid))
            {
                return false;
            }

            if (!PositionsIndex.Equals(other?.PositionsIndex))
            {
                return false;
            }

            // Without payload uniqueness, a matching Guid and position are enough for equality.
            if (PayloadMakesUnique)
            {
                return Payload.Equals(other?.Payload);
            }
            return true;
        }

        public void UpdatePayload(string newPayload)
        {
            Payload = newPayload;
            // Clearing the cache makes the next Text read reformat with the new payload.
            _text = null;
            OnPropertyChanged(nameof(Text));
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

    }


}
